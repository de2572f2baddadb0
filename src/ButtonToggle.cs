/*
 * Dims or restores a UI button. setButtonState(false) lowers the child Text's RGB below full and
 * reduces the button image's alpha, and true sets both back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggle : MonoBehaviour {

	private Text buttonText;
	private Button button;

	void Awake()
	{
		// Awake caches the child named "Text" and this object's Button, and setButtonState depends
		// on both being found.
		buttonText = transform.FindChild("Text").GetComponent<Text>();
		button = GetComponent<Button>();
	}

	public void setButtonState(bool _buttonState)
	{
		Color colorText = buttonText.color;
		colorText.r = colorText.g = colorText.b = _buttonState ? 1.0f : 0.8627451f;
		buttonText.color = colorText;

		Color colorButton = button.image.color;
		colorButton.a = _buttonState ? 1.0f : 0.5019608f;
		button.image.color = colorButton;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
