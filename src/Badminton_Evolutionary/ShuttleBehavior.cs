/*
 * Moves the shuttle and records where and how it lands. ShootOnStart sets the velocity and initial
 * speed. For the first 0.6 s of flight, Update overrides the speed with a linear decay while
 * keeping the direction. Trigger contacts set the opponent-court and net flags, which Initialize
 * clears along with the velocity at the start of each episode.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Badminton_Evolutionary
{
    public class ShuttleBehavior : MonoBehaviour, IShuttleBehavior
    {
        [SerializeField] Rigidbody rigid;

        const float ratio = 0.4f;
        const float slowTime = 0.6f;

        public float FlyTime { get; set; }
        public float InitialSpeed { get; set; }

        public UnityEvent OnShuttleLand = new UnityEvent();
        public UnityEvent OnPassNet = new UnityEvent();

        public bool ReachOpponentCourt { get; set; }
        public bool PassNet { get; set; }

        public Vector3 LandPosition { get; set; }

        public Rigidbody Rigid
        {
            get { return rigid; }
        }

        public float GetSpeed(float t, float initialSpeed)
        {
            // Linear in t: speed is v0 at t = 0 and 0.4·v0 at t = 0.6. For example, v0 = 10 at t =
            // 0.3 gives 7.
            return -((initialSpeed - ratio * initialSpeed) / slowTime) * t + initialSpeed;
        }

        public void ShootOnStart(Vector3 startVelocity)
        {
            // Resetting FlyTime restarts the slowdown window for each launch.
            FlyTime = 0;
            rigid.velocity = startVelocity;
            InitialSpeed = startVelocity.magnitude;
        }

        public void Initialize()
        {
            ReachOpponentCourt = false;
            LandPosition = Vector3.zero;
            PassNet = false;
            InitialSpeed = 0;
            // Initialize does not reset FlyTime or the position, so a launch is expected to
            // follow.
            rigid.velocity = Vector3.zero;
        }


        // Start is called before the first frame update
        void Start()
        {
            FlyTime = 0;
            rigid = GetComponent<Rigidbody>();
        }

        // Update is called once per frame
        void Update()
        {
            FlyTime += Time.deltaTime;

            if (FlyTime < slowTime)
            {
                // A zero velocity normalizes to zero and stays zero, so an unlaunched shuttle is
                // not set moving.
                rigid.velocity = GetSpeed(FlyTime, InitialSpeed) * rigid.velocity.normalized;
            }

            // Uses world height. A landing already recorded by the opponent-court trigger is kept,
            // and OnShuttleLand fires every frame while the shuttle stays below zero.
            if (transform.position.y < 0)
            {
                if (!ReachOpponentCourt)
                {
                    LandPosition = transform.position;
                }
                OnShuttleLand.Invoke();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("OpponentCourt"))
            {
                ReachOpponentCourt = true;
                // The landing point is taken at the moment the shuttle enters the opponent-court
                // trigger.
                LandPosition = transform.position;
            }


            if (other.CompareTag("CourtNet"))
            {
                PassNet = true;
                OnPassNet.Invoke();
            }
        }



    }
}
