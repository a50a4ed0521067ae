using UnityEngine;
using UnityEngine.Events;

namespace Low_Level_Training.Lateral_Move_version12
{
    /// <summary>
    /// Tells of each shuttle that enters the racket's trigger.
    /// </summary>
    public class Racket : MonoBehaviour
    {
        public UnityEvent OnHit = new UnityEvent();

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Shuttle"))
            {
                OnHit.Invoke();
            }
        }
    }
}
