/*
 * Controls one floor tile whose Animation plays when an object tagged Car enters its trigger;
 * AiController reads isPlaying to treat the tile as dropping. ShowTween ignores repeat triggers
 * while the animation plays, and ResetItem stops it and samples the hide clip at time zero to
 * restore the starting pose.
 */
using UnityEngine;


public class MapItem : MonoBehaviour
{

    //表演动画
    Animation anim;
    //初始位置
    Vector3 planePos;
    Vector3 bodyPos;
    public Transform body;
    public Transform plane;
    Renderer bodyRender;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
        planePos = plane.localPosition;
        bodyPos = body.localPosition;
        bodyRender = body.GetComponent<Renderer>();
    }

    public void ResetItem()
    {
        if (anim.isPlaying)
            anim.Stop();

        anim["MapItemHide"].clip.SampleAnimation(this.gameObject, 0);
    }

    public void ShowTween()
    {
        if (this.isPlaying())
            return;
        anim.Play();
    }

    public bool isPlaying()
    {
        return anim.isPlaying;
    }


    // Update is called once per frame
    void Update()
    {

    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            ShowTween();
        }


    }
}
