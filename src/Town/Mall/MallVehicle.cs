/*
 * Moves a vehicle along world x. While driving, its speed ramps toward maxSpeed at acceleration
 * units per second squared, and after StopDrive it ramps back to zero. Each frame the signed speed
 * moves the transform and is passed to every tyre, so they spin to match. The direction is kept
 * after stopping, so braking carries on the same way.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallVehicle : MonoBehaviour
    {
        [SerializeField]
        private float maxSpeed;
        [SerializeField]
        private float acceleration; //speed added per second
        [SerializeField]
        private MallVehicleTyre[] tyres;

        private bool driving;
        private float currentSpeed;
        private float direction;
        private Vector3 velocity;


        public bool Driving
        {
            get { return driving; }
        }


        public void StartDrive(bool left)
        {
            driving = true;
            direction = left ? -1f : 1f;
        }


        public void StopDrive()
        {
            driving = false;
        }


        private void Update()
        {
            if (driving)
            {
                Drive();
            }
            else
            {
                // Once stopped, braking slows the vehicle in its last direction until currentSpeed
                // is exactly zero, since MoveTowards never overshoots.
                if (currentSpeed > 0f)
                {
                    Brake();
                }
            }
        }


        /// <summary>
        /// This is the distance covered while braking from the current speed to rest, v²/2a: at
        /// speed 4 and acceleration 2 it is 16 / 2 / 2 = 4 units.
        /// </summary>
        public float StoppingDistance()
        {
            return currentSpeed * currentSpeed / acceleration / 2f;
        }


        private void Drive()
        {
            currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed, acceleration * Time.deltaTime);
            ApplyMovement(direction * currentSpeed);
        }


        private void Brake()
        {
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0f, acceleration * Time.deltaTime);
            ApplyMovement(direction * currentSpeed);
        }


        private void ApplyMovement(float speed)
        {
            velocity.x = speed;
            transform.position += velocity * Time.deltaTime;

            ApplySpeedForTyres(speed);
        }


        private void ApplySpeedForTyres(float speed)
        {
            for (int i = 0; i < tyres.Length; i++)
            {
                tyres[i].Roll(speed);
            }
        }
    }
}
