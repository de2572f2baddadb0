using System.Collections;
using UnityEngine;

public class listTest : MonoBehaviour {

	Hashtable ht;

	// Use this for initialization
	void Start () {

		ht	= new Hashtable();
		ht.Add("ARMOR_A_8", "ARMOR_A_8");
		ht.Add("ARMOR_A_9", "ARMOR_A_9");
		ht.Add("ARMOR_A_10", "ARMOR_A_10");

		// Hashtable enumeration order is not insertion order, which these log lines show.
		foreach(DictionaryEntry e in ht) {
			Debug.Log (e.Key);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
