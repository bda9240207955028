/*
 * Runs the main menu: on wake it reads stored preferences to decide which windows open, name
 * submission goes through the Online component whose UserAdded event either reports a duplicate or
 * saves the new id, and buttons load scene 2 or quit after one second.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{

	public TweenAlpha _facebookWindow;
	public TweenAlpha _internetWindow;
	public TweenAlpha _userInputWindow;
	public TweenAlpha _errorWindow;
	public UILabel _errorLabel;
	public UIInput _userInput;


	Online _online;

	void Awake ()
	{
		// Time.timeScale is global and persists across scene loads, so it is set back to normal
		// speed here.
		Time.timeScale = 1f;
		this._online = GetComponent<Online> ();
		_online.UserAdded += HandleUserAdded;

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// FirstRun stays 0 until the player answers the publish prompt, so the prompt opens on
			// every online launch until then.
			if (PlayerPrefs.GetInt ("FirstRun", 0) == 0) {
				_facebookWindow.PlayForward ();
			}

			// -1 means no id is saved; this window can open in the same launch as the publish
			// prompt.
			if (PlayerPrefs.GetInt ("UserId", -1) == -1) {
				_userInputWindow.PlayForward ();
			}
		} else {
			_internetWindow.PlayForward ();
		}
	}

	void HandleUserAdded (object sender, AddUserEventArgs e)
	{
		if (e.Result == AddUserResult.Duplicated) {
			this._errorLabel.text = "THIS USER ALREADY EXISTS. TRY ANOTHER ONE.";
			this._errorWindow.PlayForward ();
		} else {
			this._userInputWindow.PlayReverse ();			
			// Once the id is saved, later launches skip the name window.
			PlayerPrefs.SetInt ("UserId", e.UserId);
		}
	}

	public void AllowFacebookPublish ()
	{
		PlayerPrefs.SetInt ("FirstRun", 1);
		PlayerPrefs.SetInt ("Facebook", 1);
		this._facebookWindow.PlayReverse ();
	}

	public void DenyFacebookPublish ()
	{
		PlayerPrefs.SetInt ("FirstRun", 1);
		PlayerPrefs.SetInt ("Facebook", 0);
		this._facebookWindow.PlayReverse ();
	}

	public void AddUser ()
	{
		string name = this._userInput.value;
		if (!string.IsNullOrEmpty (name)) {
			// Online URL-escapes the name; an empty field never reaches Online.
			this._online.AddUser (name);
		} else {
			this._errorLabel.text = "NAME INPUT FIELD MUST BE FILLED.";
			this._errorWindow.PlayForward ();
		}
	}

	public void NewGame ()
	{
		Invoke ("NewGameInternal", 1f);
	}

	public void Exit ()
	{
		Invoke ("ExitInternal", 1f);
	}

	public void ExitInternal ()
	{
		Application.Quit ();
	}

	public void NewGameInternal ()
	{
		Application.LoadLevel (2);
	}

}
