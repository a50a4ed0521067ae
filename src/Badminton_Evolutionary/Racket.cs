/*
 * A trigger-based racket that returns the shuttle at most once per episode. On first contact with
 * a "Shuttle"-tagged collider it relaunches the shuttle, raises OnHit with the launch velocity and
 * sets Hit. Initialize clears Hit.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Badminton_Evolutionary
{
    public class Racket : MonoBehaviour
    {
        Rigidbody rigid;

        Vector3 hitVelocity;
        const float maxPower = 20f;
        const float powerMultiplier = 2f;

        public bool Hit;

        public Rigidbody Rigid
        {
            get { return rigid; }
        }

        public UnityEvent<Vector3> OnHit = new UnityEvent<Vector3>();

        private void Start()
        {
            rigid = GetComponent<Rigidbody>();
        }


        public void Initialize()
        {
            Hit = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            // The Hit guard stops a second return if the trigger fires again in the same episode.
            if (other.CompareTag("Shuttle") && !Hit)
            {
                Debug.Log("hit");
                // Launch velocity is twice the racket's velocity, capped at magnitude 20. For
                // example, a velocity of (0,9,12) (magnitude 15) doubles to magnitude 30 and is
                // scaled to (0,12,16).
                hitVelocity = Vector3.ClampMagnitude(rigid.velocity * powerMultiplier, maxPower);
                other.GetComponent<ShuttleBehavior>().ShootOnStart(hitVelocity);
                OnHit.Invoke(hitVelocity);
                Hit = true;
            }
        }


    }
}
