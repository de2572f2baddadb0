using UnityEngine;

/// <summary>
/// One theme of the track: how many normal and sea pieces its stretch has, the pieces themselves,
/// whether enemies and the boss may appear, and where the player is clamped.
/// </summary>
[System.Serializable]
public class MapClass
{
    public int MapCountNormal;
    public int MapCountSea;
    public GameObject[] MapNormal;
    public GameObject[] MapNormalToSea;
    public GameObject[] MapSeaToNormal;
    public MapSea[] MapSeas;
    public float MapSeaYOffset;
    public bool allowEnemies;
    public bool allowBoss;
    public Clamp playerClamp;
}
