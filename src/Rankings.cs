using UnityEngine;

public class Rankings : MonoBehaviour
{

	Online _online;

	public GameObject _rankingPrefab;
	public UIGrid _rankingsGrid;
	public UIScrollBar _rankingsScrollbar;

	void Awake ()
	{
		this._online = GetComponent<Online> ();
		_online.PointsLoaded += HandlePointsLoaded;

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			this._online.GetPoints ();
		}
	}

	void HandlePointsLoaded (object sender, PointsLoadedEventArgs e)
	{
		// GetInt with no default returns 0 when no id is saved, so only a row whose IdPlayer is 0
		// is highlighted then.
		int userId = PlayerPrefs.GetInt ("UserId");

		foreach (Point point in e.Points) {
			GameObject goRanking = NGUITools.AddChild (this._rankingsGrid.gameObject, this._rankingPrefab);

			// Label order matters: the first label found gets the name and the second gets the
			// score, so the prefab needs at least two.
			UILabel[] labels = goRanking.GetComponentsInChildren<UILabel> ();
						
			if (point.IdPlayer == userId) {
				foreach (UILabel label in labels) {
					label.color = Color.red;
				}
			}
			
			labels [0].text = point.Name;
			labels [1].text = point.Points.ToString ();
			goRanking.name = point.Points.ToString ();

			// The layout refresh runs after every row rather than once after the loop, each time
			// scrolling back to 0 and resizing the grid collider.
			this._rankingsGrid.Reposition ();
			this._rankingsScrollbar.value = 0;
			this._rankingsScrollbar.ForceUpdate ();
			NGUITools.UpdateWidgetCollider (this._rankingsGrid.gameObject);
		}
	}

	/// <summary>
	/// Performs the same layout refresh as the load handler, for calls made outside it.
	/// </summary>
	public void UpdateGrid ()
	{
		this._rankingsGrid.Reposition ();
		this._rankingsScrollbar.value = 0;
		this._rankingsScrollbar.ForceUpdate ();
		NGUITools.UpdateWidgetCollider (this._rankingsGrid.gameObject);
	}

}
