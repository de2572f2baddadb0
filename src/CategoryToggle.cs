/*
 * Drives a five-tab category menu. togglePanel first dims every tab button and hides every panel.
 * It then highlights the clicked button and shows the panel picked by that button's GameObject
 * name.
 */
using UnityEngine;
using UnityEngine.UI;


public class CategoryToggle : MonoBehaviour {

	public ButtonToggle buttonJets;
	public ButtonToggle buttonWeapons;
	public ButtonToggle buttonArmor;
	public ButtonToggle buttonShield;
	public ButtonToggle buttonSkin;
	public GameObject panelJets;
	public GameObject panelWeapons;
	public GameObject panelArmor;
	public GameObject panelShield;
	public GameObject panelSkin;

	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void togglePanel(ButtonToggle _button)
	{
		// Resetting all buttons and panels before enabling one leaves at most one tab lit and one
		// panel shown, even when the same button is clicked again.
		buttonJets.setButtonState(false);
		buttonWeapons.setButtonState(false);
		buttonArmor.setButtonState(false);
		buttonShield.setButtonState(false);
		buttonSkin.setButtonState(false);

		panelJets.gameObject.SetActive(false);
		panelWeapons.gameObject.SetActive(false);
		panelArmor.gameObject.SetActive(false);
		panelShield.gameObject.SetActive(false);
		panelSkin.gameObject.SetActive(false);

		_button.setButtonState(true);

		// Matching is on the exact GameObject name, and the weapons tab must be named
		// "ButtonWeapon". A button whose name matches no case stays highlighted with every panel
		// hidden.
		switch(_button.name)
		{
		case "ButtonJets":
			panelJets.gameObject.SetActive(true);
			break;
		case "ButtonWeapon":
			panelWeapons.gameObject.SetActive(true);
			break;
		case "ButtonArmor":
			panelArmor.gameObject.SetActive(true);
			break;
		case "ButtonShield":
			panelShield.gameObject.SetActive(true);
			break;
		case "ButtonSkin":
			panelSkin.gameObject.SetActive(true);
			break;
		}
	}
}
