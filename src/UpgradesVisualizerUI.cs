using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This only holds a reference to a buy button and has no behaviour of its own.
/// </summary>
public class UpgradesVisualizerUI : MonoBehaviour {

	//buy panel
	public GameObject	buttonBuy;	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

} //end class
