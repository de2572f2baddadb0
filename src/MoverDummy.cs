/*
 * Moves this object forward each frame at a speed that eases toward speedBoost while boosted and
 * back toward speedInitial otherwise.
 */
using UnityEngine;

public class MoverDummy : MonoBehaviour
{
    private float speed;
    public float speedInitial;
    public float speedBoost;
    private bool boostOn = false;

    void Start()
    {
        speed = speedInitial;
    }

    public void boost()
    {
        boostOn = true;
    }

    public void deboost()
    {
        boostOn = false;
    }

    void Update()
    {
        // Lerp clamps t at 1, so once Time.time passes 5 seconds a boost gives exactly speedBoost,
        // and after 4 seconds turning boost off snaps speed back to speedInitial.
        if (boostOn)
            speed = Mathf.Lerp(speedInitial, speedBoost, Time.time * 0.1f * 2);
        else
            speed = Mathf.Lerp(speed, speedInitial, Time.time * 0.25f);

        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }
}
