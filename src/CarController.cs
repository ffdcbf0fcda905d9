using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Drives a car through its four wheels, the front pair first: the front pair steers, every wheel
    /// gets motor torque and the rear pair brakes. It also jumps and swaps the car's model.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        public WheelCollider[] m_WheelColliders = new WheelCollider[4];
        public float m_MaximumSteerAngle = 25;
        public float m_FullTorqueOverAllWheels = 2500;
        public float m_MaxHandbrakeTorque = 100000;
        public float m_JumpSpeed = 8;

        private GameObject m_Model;

        /// <summary>
        /// steering from -1 to 1, accel from 0 to 1; handbrake from 0 to 1 brakes the rear pair. No
        /// caller brakes with the foot, so footbrake is taken and not used.
        /// </summary>
        public void Move(float steering, float accel, float handbrake, float footbrake)
        {
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            handbrake = Mathf.Clamp(handbrake, 0, 1);

            m_WheelColliders[0].steerAngle = steering * m_MaximumSteerAngle;
            m_WheelColliders[1].steerAngle = steering * m_MaximumSteerAngle;
            for (int i = 0; i < 4; i++)
            {
                m_WheelColliders[i].motorTorque = accel * m_FullTorqueOverAllWheels / 4;
            }
            m_WheelColliders[2].brakeTorque = handbrake * m_MaxHandbrakeTorque;
            m_WheelColliders[3].brakeTorque = handbrake * m_MaxHandbrakeTorque;
        }

        /// <summary>
        /// True while any wheel touches the ground.
        /// </summary>
        public bool GetGroundHit()
        {
            foreach (var wheel in m_WheelColliders)
            {
                if (wheel.isGrounded)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only from the ground: an upward change of velocity of m_JumpSpeed.
        /// </summary>
        public void Jump()
        {
            if (!GetGroundHit())
                return;

            GetComponent<Rigidbody>().velocity += Vector3.up * m_JumpSpeed;
        }

        /// <summary>
        /// Destroys the previous model and puts the given one under the car at its origin.
        /// </summary>
        public void UpdateModel(GameObject model)
        {
            if (m_Model)
            {
                Destroy(m_Model);
            }
            m_Model = model;
            model.transform.SetParent(transform, false);
            model.transform.localPosition = Vector3.zero;
        }
    }
}
