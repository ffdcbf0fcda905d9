/*
 * Tracks which colliders named hexagon currently overlap this trigger, each at most once, so
 * IsInMap reports true while at least one is still inside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapItemCollider : MonoBehaviour
{
    private List<Transform> transforms = new List<Transform>();
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool IsInMap()
    {
        return transforms.Count > 0;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "hexagon")
        {
            if (transforms.IndexOf(other.transform) == -1)
            {
                transforms.Add(other.transform);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        // Removal needs no name check, because only hexagon colliders were ever added.
        if (transforms.IndexOf(other.transform) != -1)
        {
            transforms.Remove(other.transform);
        }
    }
}
