/*
 * Draws a two-point line from a start transform to the player's 3D reticle. It adds its own
 * LineRenderer on start, then reapplies width, material, colors and both endpoints every frame, so
 * inspector changes show at once.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerMovement))]
public class LaserSight : MonoBehaviour 
{
    public Transform startingPos;
    public float startWidth;
    public float endWidth;
    public Material material;
    public Color startColor;
    public Color endColor;
   
    private LineRenderer laser;
    private Transform reticle3D;
	
	void Start () 
    {
        laser = gameObject.AddComponent<LineRenderer>();
        // Cached once from the PlayerMovement that RequireComponent puts on this object, so a
        // reticle assigned there later is not followed.
        reticle3D = gameObject.GetComponent<PlayerMovement>().reticle3D;
	}
	
	void Update () 
    {
        laser.SetWidth(startWidth, endWidth);
        laser.material = material;
        laser.SetColors(startColor, endColor);
        laser.SetPosition(0, startingPos.position);        
        laser.SetPosition(1, reticle3D.position);      
	}
}
