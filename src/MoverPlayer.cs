/*
 * Moves the object in its own right and up directions from the Horizontal and Vertical axes, up to
 * 0.5 units a frame, then clamps its local x to limitLeft and limitRight and its local y to 1 to
 * 10.
 */
using UnityEngine;

public class MoverPlayer : MonoBehaviour
{
    public float limitLeft;
    public float limitRight;
    
    void Start()
    {
    
    }
    
    void Update()
    {
        gameObject.transform.Translate(Input.GetAxis("Horizontal") * Vector3.right * 0.5f, Space.Self);
        gameObject.transform.Translate(Input.GetAxis("Vertical") * Vector3.up * 0.5f, Space.Self);

        Vector3 position = gameObject.transform.localPosition;
        position.x = Mathf.Clamp(position.x, limitLeft, limitRight);
        position.y = Mathf.Clamp(position.y, 1f, 10f);
        gameObject.transform.localPosition = position;
    }
}
