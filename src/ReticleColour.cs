/*
 * Tints this object's material toward toColor when a tracked target sits near the 3D reticle on
 * screen, and back to initColor otherwise, always with alpha 0.6. Each frame it fetches the target
 * list from TargetsManager; when that list is empty, the colour is left as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReticleColour : MonoBehaviour
{
    public Color toColor;
    public Color initColor;

    private Transform _reticle3D;

    private List<GameObject> targetsList;

    void Start()
    {
        _reticle3D = GameObject.Find("Reticle3D").transform;

        Color col = GetComponent<MeshRenderer>().material.color;

        col = initColor;
        col.a = 0.6f;
        GetComponent<MeshRenderer>().material.color = col;
    }

    void Update()
    {
        targetsList = TargetsManager.GetTargets();

        if (targetsList.Count > 0)
        {
            if (WithinReticle())
            {
                Color col = GetComponent<MeshRenderer>().material.color;

                col = toColor;
                col.a = 0.6f;
                GetComponent<MeshRenderer>().material.color = col;
            }
            else
            {
                Color col = GetComponent<MeshRenderer>().material.color;

                col = initColor;
                col.a = 0.6f;
                GetComponent<MeshRenderer>().material.color = col;
            }
        }
    }

    private bool WithinReticle()
    {
        Vector3 targetPos = Camera.main.WorldToScreenPoint(_reticle3D.position);

        // A screen-space search radius of 50 pixels; the closest target inside it is kept.
        float nearestAngle = 50;
        Transform nearestTarget = null;

        foreach (GameObject go in targetsList)
        {
            if (go != null)
            {
                Vector3 enemyPos = Camera.main.WorldToScreenPoint(go.transform.position);
                float distance = Vector3.Distance(enemyPos, targetPos);

                if (distance < nearestAngle)
                {
                    nearestAngle = distance;
                    nearestTarget = go.transform;
                }
            }
        }

        if (nearestTarget != null)
        {
            // Only the world z difference counts: the target must be 0 to 75 units ahead, so one
            // 80 units ahead does not change the colour.
            float distance = nearestTarget.position.z - this.transform.position.z;

            if (nearestAngle <= 90 && distance >= 0 && distance <= 75)
            {
                return true;
            }
        }

        return false;
    }
}
