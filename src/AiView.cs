using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Lists the tiles inside this trigger. The IndexOf check keeps a tile from being listed twice.
/// </summary>
public class AiView : MonoBehaviour
{
    // Start is called before the first frame update


    public List<Transform> views = new List<Transform>();
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<MapItem>())
        {
            if (views.IndexOf(other.transform) == -1)
            {
                views.Add(other.transform);
            }
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (views.IndexOf(other.transform) != -1)
        {
            views.Remove(other.transform);
        }
    }
}
