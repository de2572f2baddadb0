using UnityEngine;

public class UIManagerAlerts : MonoBehaviour {

	public GameObject	gameOverDialog;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//show game over on the hud after death
	public void showGameOver() {
		// The dialog is activated first so that its component exists in an active state before its
		// stats are filled.
		gameOverDialog.SetActive(true);

		//get the view component to update the stats for the game over hud
		GameOverDialog dialogBoxComponent = gameOverDialog.GetComponent<GameOverDialog>();
		dialogBoxComponent.doGameOverStats();
	}

	//go to main menu
	public void gotoMenu() {
		Application.LoadLevel("MainMenu");
	}

} //end class
