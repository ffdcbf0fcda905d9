using UnityEngine;

public class CameraController : MonoBehaviour
{

    public Transform root_trans;
    public Transform target;
    public float speed = 1;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        var moveSpeed = speed * Time.deltaTime;


        // Eases only X and Z toward root_trans and keeps its own height. With speed 1 and a 0.02 s
        // step it closes 2% of the gap per step.
        transform.position = new Vector3(Mathf.Lerp(gameObject.transform.position.x, root_trans.position.x, moveSpeed),
                gameObject.transform.position.y, Mathf.Lerp(gameObject.transform.position.z, root_trans.position.z, moveSpeed));
        transform.LookAt(target);
    }
}
