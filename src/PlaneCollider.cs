using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Trigger below the map: any car collider that enters it ends that car's run.
/// </summary>
public class PlaneCollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car")
        {
			Debug.Log("死了");
            // The collider may sit on a child of the car, so the search goes up to the
            // CarController's object.
            var carController = other.GetComponent<Collider>().gameObject.GetComponentInParent<CarController>();
            if (carController)
            {
                GameManager.instance.RemoveCar(carController.gameObject);
            }

        }
    }


}
