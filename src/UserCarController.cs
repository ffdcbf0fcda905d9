/*
 * Turns mouse or touch input into drive and jump commands each frame while GameManager reports
 * play. Dragging steers by the pointer's horizontal offset from the press point, and a press
 * released within 0.4 seconds is treated as a jump.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

[RequireComponent(typeof (CarController))]
public class UserCarController : MonoBehaviour
{
    private CarController m_Car; // the car controller we want to use
    private MusicController music;
    private Vector3 m_v3MousePosition;
    private float MouseDownTime;

    private void Awake()
    {
        // get the car controller
        m_Car = GetComponent<CarController>();
    }


    private void Update()
    {
		if(!GameManager.instance ||  !GameManager.instance.IsPlaying ){
			return;
		}
        float h = 0;
        float handbrake =0;
        float v =0.7f;
        
        // Skipping the press frame keeps h at 0 until the start position below is recorded.
        if(Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)){

            h = (Input.mousePosition.x - m_v3MousePosition.x);
            // Scales by a third of the screen width; a 180 pixel drag on a 1080 pixel wide screen
            // gives 0.5.
            h = h / (Screen.width / 3);
            v = 0.7f;
            handbrake = 0;
        }
        

        // Beyond 0.3 either way, v rises to 1 and the handbrake input is 0.5, as with the 0.5 drag
        // above.
        if(h>0.3 ||h<-0.3){
            handbrake = 0.5f;
            v = 1;
        }
        
		m_Car.Move(h, v, handbrake, 0);
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = Time.time;
            m_v3MousePosition = Input.mousePosition;
        }
        if(Input.GetMouseButtonUp(0)){
            if((Time.time - MouseDownTime)< 0.4f){
                m_Car.Jump();
            }
        }

    }
}
