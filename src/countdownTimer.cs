using UnityEngine;
using UnityEngine.UI;

public class countdownTimer : MonoBehaviour {

	private  Text textCountdown;

	// Use this for initialization
	void Start () {
		textCountdown = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//start tween timer for player continue before game over
	public void startCountdown(int continueTimer) {
		// The time equals the start value, so the display drops by one every second.
		// ignoreTimeScale keeps the countdown running while the game is paused.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from",					continueTimer,
			"to",					0,
			"time",					continueTimer,
			"onupdatetarget",		gameObject,
			"onupdate",				"tweenContinueCountdown",
			"onComplete",			"completeContinueCountdown",
			"ignoreTimeScale",		true,
			"easetype", 			iTween.EaseType.linear
			));
	}
	
	private void tweenContinueCountdown(float value) {
		// The cast truncates, so 2.7 shows as 2.
		textCountdown.text = ((int)value).ToString();
	}

	//after completion of tween hide the countdown
	private void completeContinueCountdown() {
		textCountdown.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

} //end class
