using UnityEngine;
using System.Collections;

public class MapGen : MonoBehaviour {

	public int MapSize;                       // Size of map
	public int InitialMaps;                   // How many maps to spawn on start
	/// <summary>
	/// MapsSpawnTrigger is how many maps before the last spawned one the next batch gets created.
	/// </summary>
	public int MapsSpawnCount;                // How many maps to spawn every time the player travels
	public int MapsSpawnTrigger;              // When to spawn new maps when player traveles at current map
	public GameObject player;                 //player
	public GameObject[] MapPrefab;            //normal maps
	public GameObject[] MapSeas;              //sea maps
	public GameObject MapNormalToSea;         //sea map transition 1
	public GameObject MapSeaToNormal;         //sea map transition 2
	public int totalMapCount;                 //total normal map count before sea map transition 1
	public int totalSeaCount;                 //sea map count, before sea map transition 2
	private MapType currentMapType;           //current map
	private int traveledMapCount;             //how much player has travelled
	private int spawnMapIndex;                //the index to spawn new map
	private int lastSpawnIndex;               //where is the last map spawn number
	private int createdMaps;                  //number of maps created 
	private int seaStartCount;
	private int seaEndCount;

	private int NormalToSea;
	private int SeaToNormal;


	private System.Collections.ArrayList myMaps;  //holds instantiated variables
	private bool traveledOneBlock = true;     //detect if player has traveled one block for the if statement

	// Use this for initialization
	void Start () {
		// Only the initial maps are stored in this list. Maps spawned later are not added to it.
		myMaps = new System.Collections.ArrayList ();                                             //create the map array to hold the instantiated map objects

		for (int i = 0; i < InitialMaps; i++) {                                                   //instantiate maps
			GameObject childGO = Instantiate (MapPrefab[Random.Range(0,MapPrefab.Length)], new Vector3 (0, 0, i * MapSize), Quaternion.identity) as GameObject;   //instantiate map
			childGO.transform.FindChild ("MapLabel").GetComponent<TextMesh>().text = createdMaps.ToString();
			myMaps.Add (childGO);                                                                 //add it to the array
			createdMaps++;
		}

		lastSpawnIndex = InitialMaps;     
		// Example: with 10 initial maps and a trigger of 3, the next batch spawns when the player
		// enters map 7.
		spawnMapIndex = InitialMaps - MapsSpawnTrigger;
		// The initial maps are all normal, so the normal-to-sea piece comes after them at the earliest.
		NormalToSea = Mathf.Max(totalMapCount, InitialMaps);
		// Example: totalMapCount 10 and totalSeaCount 5 give map 10 as the normal-to-sea piece,
		// maps 11 to 15 as sea, and map 16 as the sea-to-normal piece.
		SeaToNormal = NormalToSea + 1 + totalSeaCount;
		seaStartCount = NormalToSea+1;
		seaEndCount = NormalToSea+1+totalSeaCount;
	}
	
	// Update is called once per frame
	void Update () {
		// A negative z gives a negative remainder, so nothing triggers behind the origin.
		float z = player.transform.position.z % MapSize;   
		
		// The 0 to 2 window near the start of each map fires once per map. The flag blocks repeats
		// until z passes 3 again.
		if ((int)z >= 0 && (int)z <= 2 && traveledOneBlock) {
			
			if (traveledMapCount == 0) {
				Debug.Log ("Map " + traveledMapCount + " start");
			} else if (traveledMapCount > 0) {
				Debug.Log ("Map " + traveledMapCount + " start");
			}
			if (traveledMapCount == spawnMapIndex) {

				for (int j = 0; j < MapsSpawnCount; j++) {
					if (createdMaps == NormalToSea) {
						currentMapType = MapType.NORMAL_SEA;
					} else if (createdMaps == SeaToNormal) {
						currentMapType = MapType.SEA_NORMAL;
					} else if (createdMaps >= (seaStartCount) && createdMaps < seaEndCount) {
						currentMapType = MapType.SEA;
					}else {
						currentMapType = MapType.NORMAL;
					}

					GameObject childGO = null;
					switch (currentMapType) {
					case MapType.SEA:
						// Every piece sits at index times MapSize along z, continuing from the
						// last spawned index.
						childGO = Instantiate (MapSeas[Random.Range(0,MapSeas.Length)], new Vector3 (0, 0, (lastSpawnIndex + j) * MapSize), Quaternion.identity) as GameObject;
						break;
					case MapType.NORMAL:
						childGO = Instantiate (MapPrefab[Random.Range(0,MapPrefab.Length)], new Vector3 (0, 0, (lastSpawnIndex + j) * MapSize), Quaternion.identity) as GameObject;
						break;
					case MapType.NORMAL_SEA:
						childGO = Instantiate (MapNormalToSea, new Vector3 (0, 0, (lastSpawnIndex + j) * MapSize), Quaternion.identity) as GameObject;
						break;
					case MapType.SEA_NORMAL:
						childGO = Instantiate (MapSeaToNormal, new Vector3 (0, 0, (lastSpawnIndex + j) * MapSize), Quaternion.identity) as GameObject;
						break;
					}
					childGO.transform.FindChild ("MapLabel").GetComponent<TextMesh>().text = createdMaps.ToString();
					createdMaps++;
				}//end for
				lastSpawnIndex += MapsSpawnCount;
				// The next trigger is again MapsSpawnTrigger maps before the new end.
				spawnMapIndex = lastSpawnIndex - MapsSpawnTrigger;
			}
			traveledOneBlock = false;                                //only run one time
			traveledMapCount++;
		}
		if ((int)z >= 3) {                                           //reset traveledOneBlock conditions
			traveledOneBlock = true;
		}
	}
}
