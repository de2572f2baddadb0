/*
 * Holds a static registry of target GameObjects, shared by every caller and lasting across scene
 * loads. Update points an inspector field at it so the live list is visible. GetClosestTargets and
 * GetClosestTarget filter entries by distance, health and, for the single query, facing, then sort
 * them nearest first. Destroyed objects compare equal to null in Unity, so entries linger as null
 * until RemoveNullTargets prunes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetsManager : MonoBehaviour
{
    public List<GameObject> activeTargets;
    public static List<GameObject> targets = new List<GameObject>();
    
    void Update()
    {
        // This assigns the same list reference, so the inspector field shows the live static list.
        activeTargets = targets;
    }

    /**
     * Returns List of Alive Targets
     */
    public static List<GameObject> GetTargets()
    {
        return targets;
    }

    /**
     * Adds Target to List of Targets
     */
    public static void AddTarget(GameObject target)
    {
        // There is no duplicate check, so a target added twice appears twice in the results.
        targets.Add(target);
    }

    /**
     * Removes Null Targets from List
     */
    public static void RemoveNullTargets()
    {
        // The loop runs backwards so that RemoveAt does not shift entries it has yet to visit.
        for (int i = targets.Count - 1; i > -1; i--)
        {
            if (targets[i] == null)
            {
                targets.RemoveAt(i);
            }
        }
    }

    /**
     * Returns (Transform) List of Targets 
     * Closest First
     */
    public static List<Transform> GetClosestTargets(Transform currentObject, float distanceOverride = 50.0f)
    {
        // Keeps targets strictly closer than distanceOverride, with a Target component and
        // positive health. Example: distances 5, 60 and 30 with the default 50 return [5, 30].
        List<TargetsToSort> _targets = new List<TargetsToSort>();
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] != null)
            {
                float dist = Vector3.Distance(targets[i].transform.position, currentObject.position);
                TargetsToSort target = new TargetsToSort();
                target.target = targets[i].transform;
                target.distance = dist;

                Target t = target.target.GetComponent<Target>();
                if(t != null)
                {
                    float health = t.GetHealth();
                    if (dist < distanceOverride && health > 0)
                    {
                        _targets.Add(target);
                    }
                }
            }
        }

        //Sort _targets from closest to farthest
        _targets.Sort((t1, t2) => t1.distance.CompareTo(t2.distance));

        List<Transform> _retargets = new List<Transform>();
        for (int i = 0; i < _targets.Count; i++)
        {
            _retargets.Add(_targets[i].target);
        }

        return _retargets;
    }

    /**
     * Returns a single Target
     * Closest
     */
    public static Transform GetClosestTarget(Transform currentObject)
    {
        // Keeps only targets strictly in front (dot product above 0), at a distance strictly
        // between 10 and 20, with positive health.
        List<TargetsToSort> _targets = new List<TargetsToSort>();
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] != null)
            {
                Vector3 dirToTarget = (targets[i].transform.position - currentObject.position).normalized;
                float dot = Vector3.Dot(dirToTarget, currentObject.forward);
                if (dot > 0)
                {
                    float dist = Vector3.Distance(targets[i].transform.position, currentObject.position);
                    TargetsToSort target = new TargetsToSort();
                    target.target = targets[i].transform;
                    target.distance = dist;

                    Target t = target.target.GetComponent<Target>();
                    if (t != null)
                    {
                        float health = t.GetHealth();
                        if (dist > 10.0f && dist < 20.0f && health > 0)
                        {
                            _targets.Add(target);
                        }
                    }
                }
            }
        }

        //Sort _targets from closest to farthest
        _targets.Sort((t1, t2) => t1.distance.CompareTo(t2.distance));

        // The loop returns on its first pass, which gives the nearest target. An empty list
        // returns null.
        for (int i = 0; i < _targets.Count; i++)
        {
            return _targets[i].target;
        }

        return null;
    }

    /// <summary>
    /// Pairs a target's transform with its distance so the two can be sorted together.
    /// </summary>
    class TargetsToSort
    {
        public Transform target;
        public float distance;
    }
}
