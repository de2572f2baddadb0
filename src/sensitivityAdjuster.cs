/*
 * Every frame, copies this object's slider into both sensitivity axes and the roll slider into
 * roll sensitivity, then shows both values as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class sensitivityAdjuster : MonoBehaviour {
	public PlayerMovement 	_playerMovement;
	public Text 			_text;
	public Text				_textRoll;

	Slider _sliderSensitivity;
	public Slider 			_sliderRoll;

	// Use this for initialization
	void Start () {
		// Requires a Slider on this same object.
		_sliderSensitivity = GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
		_playerMovement.sensitivity.x 	= _sliderSensitivity.value;
		_playerMovement.sensitivity.y 	= _sliderSensitivity.value;
		_playerMovement.sensitivityRoll = _sliderRoll.value;
		_text.text						= _sliderSensitivity.value.ToString();
		_textRoll.text					= _sliderRoll.value.ToString();
	}
}
