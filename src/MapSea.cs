using UnityEngine;

/// <summary>
/// A sea piece; a singleSpawn piece is laid at most once per stretch.
/// </summary>
[System.Serializable]
public class MapSea
{
    public GameObject map;
    public bool singleSpawn;
}
