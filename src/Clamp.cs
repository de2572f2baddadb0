/*
 * Holds serializable minimum and maximum bounds for the X and Y axes.
 */
using UnityEngine;

[System.Serializable]
public class Clamp  
{
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
}
