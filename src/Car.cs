using System;
using UnityEngine;

public class Car : MonoBehaviour
{
    public float speed = 1;

    public GameObject carModel;
    public Rigidbody body;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    public void setCarSkin(float skinId)
    {

    }

    /// <summary>
    /// Sets velocity to exactly speed along dir. A zero dir leaves the body stopped.
    /// </summary>
    public void setDir(Vector3 dir)
    {
        dir.Normalize();
        dir *= speed;
        body.velocity = dir;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
