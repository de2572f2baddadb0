/*
 * Builds an endless track of map pieces laid end to end along the z axis, each MapSize long, and
 * clears them away behind the player. Pieces come in themed stretches taken from one MapClass: a
 * sea-to-normal piece, a run of normal pieces, a normal-to-sea piece, then sea pieces, after which
 * a new theme is picked. Awake must gather the enemy spawners before Start runs setMapParams,
 * which toggles them and lays the opening pieces. Update counts each block the player enters,
 * destroys the piece left behind, and lays MapsSpawnCount more pieces whenever the count reaches
 * spawnMapIndex. Pieces are found again by their index through mapHashtable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour
{
    public GameObject enemyManager;
    /// <summary>
    /// Every EnemySpawner component on enemyManager; all are switched on or off together by the
    /// current theme's allowEnemies.
    /// </summary>
    private EnemySpawner[] enemySpawners;
    public BossController bossSpawner;
    public int MapSize;
    public GameObject player;
    public MapClass[] MapClasses;
    public int InitialMaps;
    public int MapsSpawnCount;
    public int MapsSpawnTrigger;
    /// <summary>
    /// Count of pieces laid so far, which is also the index of the next piece; that piece sits at z
    /// = createdMaps * MapSize.
    /// </summary>
    private int createdMaps;
    private int spawnMapIndex;
    /// <summary>
    /// After each batch this equals createdMaps, so spawnMapIndex stays MapsSpawnTrigger blocks
    /// short of the last laid piece.
    /// </summary>
    private int lastSpawnIndex;
    /// <summary>
    /// Number of block starts the player has crossed.
    /// </summary>
    private int traveledMapCount;
    private int indexChosenMapClass;
    /// <summary>
    /// These five piece indices mark where the current stretch changes piece type, and where it
    /// ends.
    /// </summary>
    private int indexSeaToNormal;
    private int indexNormal;
    private int indexNormalToSea;
    private int indexSea;
    private int indexMapEnd;
    private MapType currentMapType;
    private MapClass currentMapClass;
    private MapSea[] MapSeas;
    /// <summary>
    /// Index of the last sea piece laid, so the same sea piece is not picked twice in a row.
    /// </summary>
    private int prevSeaMapIdx;
    private Hashtable mapHashtable;
    private float traveledMap;
    /// <summary>
    /// Latch that makes each block count once; Update clears it on counting and sets it again once
    /// the player is 6 or more units into the block.
    /// </summary>
    private bool traveledOneBlock = true;
    /// <summary>
    /// Starts at -1 so the first theme pick is never rerolled.
    /// </summary>
    private int prevMapClassIndex = -1;

    public MapClass GetMapClass {
        get { return currentMapClass; }
    }

    void Awake()
    {
        enemySpawners = enemyManager.GetComponents<EnemySpawner>();
    }

    void Start()
    {
        mapHashtable = new Hashtable();
        setMapParams();
        lastSpawnIndex = InitialMaps;
        spawnMapIndex = InitialMaps - MapsSpawnTrigger;
    }

    /// <summary>
    /// With prevCount 0 this sets up the opening stretch and also lays its first pieces; Update
    /// passes createdMaps instead, which only recomputes the indices and leaves the laying to
    /// Update.
    /// </summary>
    private void setMapParams(int prevCount = 0)
    {
        indexChosenMapClass = Random.Range(0, MapClasses.Length);
        currentMapClass = MapClasses [indexChosenMapClass];

        // Rerolls so a theme does not follow itself, unless there is only one theme.
        if (prevMapClassIndex == indexChosenMapClass) {
            while (MapClasses.Length > 1 && prevMapClassIndex == indexChosenMapClass)
                indexChosenMapClass = Random.Range(0, MapClasses.Length);
        }
            
        currentMapClass = MapClasses [indexChosenMapClass];

        // if boss is spawned we need only boss allowed maps
        if (
            bossSpawner != null &&
            bossSpawner.GetSpawnedBoss != null
        ) {
            // While a boss is present, keeps rerolling until the theme allows a boss.
            while (!currentMapClass.allowBoss) {
                indexChosenMapClass = Random.Range(0, MapClasses.Length);
                currentMapClass = MapClasses [indexChosenMapClass];
            }
        }

        prevMapClassIndex = indexChosenMapClass;

        for (int i = 0; i < enemySpawners.Length; i++)
            enemySpawners [i].enabled = currentMapClass.allowEnemies;

        // Example with createdMaps 0, MapCountNormal 3, MapCountSea 2: sea-to-normal 0, normal 1
        // to 3, normal-to-sea 4, sea 5 and 6, next theme at 7.
        // The opening stretch holds at least the InitialMaps - 1 normal pieces laid below.
        int countNormal = prevCount <= 0 ? Mathf.Max(currentMapClass.MapCountNormal, InitialMaps - 1) : currentMapClass.MapCountNormal;
        indexSeaToNormal = createdMaps;
        indexNormal = createdMaps + 1;
        indexNormalToSea = createdMaps + 1 + countNormal;
        indexSea = createdMaps + 1 + countNormal + 1;
        indexMapEnd = createdMaps + 1 + countNormal + 1 + currentMapClass.MapCountSea;

        // Copied so that removing single-spawn sea pieces in Update shrinks only this stretch's
        // list and leaves the theme's own array whole for later stretches.
        MapSeas = (MapSea[])currentMapClass.MapSeas.Clone();

        Debug.Log(
            "Chosen map class: " + indexChosenMapClass + "\n" +
            "indexSeaToNormal: " + indexSeaToNormal + "\n" +
            "indexNormal: " + indexNormal + "\n" +
            "indexNormalToSea: " + indexNormalToSea + "\n" +
            "indexSea: " + indexSea + "\n" +
            "indexMapEnd: " + indexMapEnd
        );

        // The opening stretch lays its sea-to-normal piece at index 0 and then InitialMaps - 1
        // normal pieces, so createdMaps ends at InitialMaps, the value Start gives lastSpawnIndex.
        if (prevCount <= 0) {
            instantiateMap(
                currentMapClass.MapSeaToNormal [Random.Range(0, currentMapClass.MapSeaToNormal.Length)],
                createdMaps,
                currentMapClass.MapSeaYOffset
            );
            createdMaps++;

            for (int i = 0; i < InitialMaps - 1; i++) {
                instantiateMap(
                    currentMapClass.MapNormal [Random.Range(0, currentMapClass.MapNormal.Length)],
                    createdMaps);
                createdMaps++;
            }
        }

        currentMapType = MapType.NORMAL;
        // Applies the theme's movement clamp to the player.
        PlayerManager.GetPlayerManager().GetComponent<PlayerMovement> ().playerClamp = currentMapClass.playerClamp;
    }

    /// <summary>
    /// Places the piece at z = index * MapSize, raised by mapYOffset for sea-level pieces. It names
    /// the piece and any MapLabel text after the index and stores it under that index string.
    /// Hashtable.Add throws if that key is already present.
    /// </summary>
    private GameObject instantiateMap(GameObject map, int createdMaps, float mapYOffset = 0f)
    {
        GameObject mapInstance = Instantiate(map, new Vector3(0, mapYOffset, createdMaps * MapSize), Quaternion.identity) as GameObject;

        if (mapInstance.transform.Find("MapLabel") != null)
            mapInstance.transform.FindChild("MapLabel").GetComponent<TextMesh>().text = createdMaps.ToString();

        mapInstance.name = createdMaps.ToString();
        mapHashtable.Add(createdMaps.ToString(), mapInstance);

        return mapInstance;
    }

    public float GetTraveledMap {
        get { return traveledMap; }
    }

    void Update()
    {
        // Distance into the current block; C# % keeps the sign of z, so a negative z gives a
        // negative value that never passes the 0 to 5 window.
        traveledMap = player.transform.position.z % MapSize;

        // Counts a block once, when the player is in its first 0 to 5 units. For example, with
        // MapSize 50, z 103 gives 3. On that count the piece at index traveledMapCount - 1 is
        // destroyed, so the first entry destroys nothing and the second destroys piece 0.
        if (
            (int)(traveledMap) >= 0 && (int)(traveledMap) <= 5 && traveledOneBlock
        ) {

            // destroy
            if (traveledMapCount == 0)
                { }
            else if (traveledMapCount > 0)
                Destroy((GameObject)mapHashtable[(traveledMapCount - 1).ToString()]);

            // spawn
            if (traveledMapCount == spawnMapIndex) {
                // Each step checks the stretch boundaries before laying. For example, at
                // indexMapEnd 7 the step with createdMaps 7 calls setMapParams(7), which sets
                // indexSeaToNormal to 7, so this same step lays a SEA_NORMAL piece.
                for (int i = 0; i < MapsSpawnCount; i++) {
                    // A stretch that ends here picks the next theme, whose sea-to-normal piece
                    // this step lays.
                    if (createdMaps == indexMapEnd)
                        setMapParams(createdMaps);
                    // The type changes only at these boundaries and holds for the pieces between
                    // them.
                    if (createdMaps == indexSeaToNormal)
                        currentMapType = MapType.SEA_NORMAL;
                    if (createdMaps == indexNormal)
                        currentMapType = MapType.NORMAL;
                    if (createdMaps == indexNormalToSea)
                        currentMapType = MapType.NORMAL_SEA;
                    if (createdMaps == indexSea)
                        currentMapType = MapType.SEA;

                    switch (currentMapType) {
                        case MapType.SEA:
                            int randIdx = Random.Range(0, MapSeas.Length);
                            // Rerolls to avoid repeating the last sea piece, unless only one
                            // remains.
                            while (MapSeas.Length > 1 && randIdx == prevSeaMapIdx)
                                randIdx = Random.Range(0, MapSeas.Length);

                            prevSeaMapIdx = randIdx;
                            MapSea mapSea = MapSeas[randIdx];

                            instantiateMap(
                                mapSea.map,
                                createdMaps,
                                currentMapClass.MapSeaYOffset
                            );

                            // remove single spawned map from seas array
                            // and use only those maps left
                            if (mapSea.singleSpawn) {
                                List<MapSea> maps = new List<MapSea>(MapSeas);
                                maps.Remove(mapSea);
                                MapSeas = maps.ToArray();
                            }

                            break;
                        case MapType.NORMAL:
                            instantiateMap(
                                currentMapClass.MapNormal [Random.Range(0, currentMapClass.MapNormal.Length)],
                                createdMaps
                            );
                            break;
                        case MapType.NORMAL_SEA:
                            instantiateMap(
                                currentMapClass.MapNormalToSea [Random.Range(0, currentMapClass.MapNormalToSea.Length)],
                                createdMaps,
                                currentMapClass.MapSeaYOffset
                            );
                            break;
                        case MapType.SEA_NORMAL:
                            instantiateMap(
                                currentMapClass.MapSeaToNormal [Random.Range(0, currentMapClass.MapSeaToNormal.Length)],
                                createdMaps,
                                currentMapClass.MapSeaYOffset
                            );
                            break;
                    }

                    createdMaps++;
                }

                // For example, with InitialMaps 5, MapsSpawnTrigger 2 and MapsSpawnCount 3, the
                // first batch comes at count 3 and lays pieces 5 to 7, and the next batch comes at
                // count 6.
                lastSpawnIndex += MapsSpawnCount;
                spawnMapIndex = lastSpawnIndex - MapsSpawnTrigger;
            }

            traveledOneBlock = false;
            traveledMapCount++;
        }

        if ((int)(traveledMap) >= 6)
            traveledOneBlock = true;
    }
}
