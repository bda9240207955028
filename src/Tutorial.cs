/*
 * Three one-time hints stored in PlayerPrefs: the first call of each step freezes time and slides
 * its panel in, and later calls do nothing. Any stored value counts as done, since the default is
 * -1. ContinueGame restores time.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public TweenPosition _step1Tween;
	
	public TweenPosition _step2Tween;
	
	public TweenPosition _step3Tween;
	
	private bool _step1Done;
	
	private bool _step2Done;
	
	private bool _step3Done;
	
	private void Awake() {
		_step1Done = PlayerPrefs.GetInt("Tutorial_Step_1", -1) != -1;
		_step2Done = PlayerPrefs.GetInt("Tutorial_Step_2", -1) != -1;
		_step3Done = PlayerPrefs.GetInt("Tutorial_Step_3", -1) != -1;
	}
	
	public void DoStep1() {
		if(!_step1Done) {
			PlayerPrefs.SetInt("Tutorial_Step_1", 0);
			Time.timeScale = 0;
			_step1Done = true;
			_step1Tween.PlayForward();
		}
	}
	
	public void DoStep2() {
		if(!_step2Done) {
			PlayerPrefs.SetInt("Tutorial_Step_2", 0);
			Time.timeScale = 0;
			_step2Done = true;
			_step2Tween.PlayForward();
		}
	}
	
	
	public void DoStep3() {
		if(!_step3Done) {
			PlayerPrefs.SetInt("Tutorial_Step_3", 0);
			Time.timeScale = 0;
			_step3Done = true;
			_step3Tween.PlayForward();
		}
	}
	
	public void ContinueGame() {
		Time.timeScale = 1;
	}
}
