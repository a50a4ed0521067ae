/*
 * An ML-Agents agent that moves a player body toward a launched shuttle. At each episode start the
 * racket and shuttle are reset, the shuttle is fired through the launcher's shootMethod delegate,
 * and the onEpisodeBegin callback runs. Each action step sets targets for two joints, slides the
 * base, and, until the racket has hit, gives a small shaping reward depending on whether the base
 * is closing on the shuttle in the x–z plane. When the shuttle drops below its parent's origin,
 * the rewardOnShuttleLand delegate scores the landing and the episode ends. The Joint wrapper maps
 * normalized actions onto a ConfigurableJoint's angular limits and drive force.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.MLAgents;
using Unity.MLAgents.Sensors;
using Unity.MLAgents.Actuators;

using UnityEngine.InputSystem;

namespace Badminton_Evolutionary
{
    public class Agent_Evolutionary : Agent
    {
        // Delegate
        public delegate void InitializeEpisode();
        public delegate float RewardOnShuttleLand(ShuttleBehavior shuttle);

        [SerializeField] private float runTimeScale;

        [SerializeField] private List<Joint> joints;
        [SerializeField] private ConfigurableJoint[] configurableJoints;
        [SerializeField] private Rigidbody[] rigids;
        [SerializeField] PlayerController controller;
        [SerializeField] private Transform originTransform;

        [SerializeField] private ShuttleBehavior shuttleBehavior;
        [SerializeField] private ShuttleLauncher shuttleLauncher;
        [SerializeField] private Racket racket;
        [SerializeField] private Transform targetPositionTransform;
        private bool controllerConnected;

        private Vector3 targetPosition;
        public Vector3 TargetPosition
        {
            get { return targetPosition; }
        }



        /// <summary>
        /// Squared planar distance from the base to the shuttle on the previous step. It starts at
        /// infinity so the first comparison always counts as closing in.
        /// </summary>
        float old_dist = float.PositiveInfinity;

        /// <summary>
        /// Invoked in OnEpisodeEnd without a null check, so it must be assigned before the first
        /// landing.
        /// </summary>
        public RewardOnShuttleLand rewardOnShuttleLand;

        public InitializeEpisode onEpisodeBegin;
        private void Start()
        {

            if (Gamepad.current != null)
            {
                controllerConnected = true;
                Debug.Log("Controller Connected");
            }

            // Time.timeScale is global, so this changes the speed of the whole scene, not only
            // this agent.
            Time.timeScale = runTimeScale;
        }

        private void Update()
        {

        }

        /// <summary>
        /// Order matters here: ShuttleBehavior.Initialize zeroes the shuttle's velocity, so the
        /// launch has to come after it. The launcher's shootMethod must already be set.
        /// </summary>
        public override void OnEpisodeBegin()
        {
            old_dist = float.PositiveInfinity;
            racket.Initialize();
            shuttleBehavior.Initialize();
            shuttleLauncher.ShootShuttle(shuttleBehavior);
            onEpisodeBegin?.Invoke();
        }

        public void SetRandomTargetPosition()
        {
            // The target lies on the ground plane with x in [-3, 3] and z in [1, 6]. It is stored
            // in world coordinates.
            float xPos = UnityEngine.Random.Range(-3f, 3f);
            float zPos = UnityEngine.Random.Range(1f, 6f);
            targetPosition = new Vector3(xPos, 0f, zPos);
            targetPositionTransform.position = targetPosition;
        }

        /// <summary>
        /// Observation layout is base position (3), one quaternion per joint (4 each), shuttle
        /// position (3), shuttle velocity (3) and target (3), giving 12 + 4n floats for n joints.
        /// The target is added raw, while the other vectors are in originTransform's frame.
        /// </summary>
        public override void CollectObservations(VectorSensor sensor)
        {
            sensor.AddObservation(originTransform.InverseTransformPoint(controller.BaseTransform.position));
            controller.SetJointRotationObs(sensor);
            sensor.AddObservation(originTransform.InverseTransformPoint(shuttleBehavior.transform.position));
            sensor.AddObservation(originTransform.InverseTransformDirection(shuttleBehavior.Rigid.velocity));
            sensor.AddObservation(targetPosition);
        }


        /// <summary>
        /// Action layout: [0] joint 0 z-rotation, [1] joint 1 z-rotation, [2] and [3] base movement
        /// in x and z. Starting id at -1 makes each ++id yield 0, 1, 2, 3 in turn.
        /// </summary>
        public override void OnActionReceived(ActionBuffers actions)
        {

            int id = -1;
            ActionSegment<float> actionSegment = actions.ContinuousActions;
            controller.GetJoint(0).SetJointRotation(0, 0, actionSegment[++id]);
            controller.GetJoint(1).SetJointRotation(0, 0, actionSegment[++id]);
            controller.TranslateMove(actionSegment[++id], actionSegment[++id]);

            Vector3 racketLocalPos = originTransform.InverseTransformPoint(controller.BaseTransform.position);
            float racket_X = racketLocalPos.x;
            float racket_Z = racketLocalPos.z;

            Vector3 shuttleLocalPos = originTransform.InverseTransformPoint(shuttleBehavior.transform.position);
            float shuttle_X = shuttleLocalPos.x;
            float shuttle_Z = shuttleLocalPos.z;

            Vector2 racketPos = new Vector2(racket_X, racket_Z);
            Vector2 shuttlePos = new Vector2(shuttle_X, shuttle_Z);

            // Squared distance in the x–z plane. For example, a base at (0,0) and a shuttle at
            // (3,4) give 25.
            var dist = Vector2.SqrMagnitude(racketPos - shuttlePos);

            // reward for encourage to move
            if (!racket.Hit)
            {
                // The bonus is paid only when a movement action is nonzero and the gap shrank. Any
                // other case, including standing still, costs 0.0005 per step. After a hit no
                // shaping reward is given.
                if ((actionSegment[2] != 0 || actionSegment[3] != 0) && dist < old_dist)
                {
                    AddReward(0.001f);
                }
                else
                {
                    AddReward(-0.0005f);
                }
            }
            // old_dist is reset to infinity at episode start, so the first step of each episode
            // counts as approaching.
            old_dist = dist;
        }


        // control by joystick
        public override void Heuristic(in ActionBuffers actionsOut)
        {
            // The left stick drives the two joints with both axes negated. Right-stick y, negated,
            // becomes x movement, and right-stick x becomes z movement. The keyboard fallback
            // fills only the movement entries.
            var contActions = actionsOut.ContinuousActions;
            if (controllerConnected)
            {
                var inputRight = Gamepad.current.rightStick.ReadValue();
                var inputLeft = Gamepad.current.leftStick.ReadValue();
                contActions[0] = -inputLeft.x;
                contActions[1] = -inputLeft.y;
                contActions[2] = -inputRight.y;
                contActions[3] = inputRight.x;
            }
            else
            {
                contActions[2] = Input.GetAxis("Horizontal");
                contActions[3] = Input.GetAxis("Vertical");
            }
        }

        private void FixedUpdate()
        {
            // Checked every physics step against the shuttle's local height. The landing reward is
            // added before EndEpisode so that it counts toward the episode that is ending.
            if (shuttleBehavior.transform.localPosition.y < 0f)
            {
                OnEpisodeEnd();
                EndEpisode();
            }
        }

        private void OnEpisodeEnd()
        {

            var reward = rewardOnShuttleLand(shuttleBehavior);
            AddReward(reward);
        }

    }

    [System.Serializable]
    public class Joint
    {
        [SerializeField] private ConfigurableJoint joint;

        const float spring = 10000;
        const float damp = 0;
        const float maxJointForce = 15f;

        public Joint(ConfigurableJoint joint)
        {
            this.joint = joint;
        }

        /// <summary>
        /// Each input is mapped from [-1, 1] to [0, 1] and then lerped between the joint's limits.
        /// For example, z = 0 gives the midpoint and z = 1 gives +angularZLimit. Mathf.Lerp clamps
        /// its t, so inputs outside [-1, 1] saturate at the limits. X uses the low and high limits,
        /// while Y and Z use symmetric ones.
        /// </summary>
        public void SetJointRotation(float x, float y, float z)
        {
            x = (x + 1f) * 0.5f;
            y = (y + 1f) * 0.5f;
            z = (z + 1f) * 0.5f;
            var xRot = Mathf.Lerp(joint.lowAngularXLimit.limit, joint.highAngularXLimit.limit, x);
            var yRot = Mathf.Lerp(-joint.angularYLimit.limit, joint.angularYLimit.limit, y);
            var zRot = Mathf.Lerp(-joint.angularZLimit.limit, joint.angularZLimit.limit, z);

            joint.targetRotation = Quaternion.Euler(xRot, yRot, zRot);
        }

        /// <summary>
        /// Maps v in [-1, 1] to a maximum force between 0 and 15. For example, v = 0 gives 7.5. The
        /// spring is fixed at 10000 and the damper at 0.
        /// </summary>
        public void SetJointForce(float v)
        {
            v = Mathf.Clamp(v, -1f, 1f);
            var mf = (v + 1f) * 0.5f * maxJointForce;
            var slerpDrive = new JointDrive
            {
                positionSpring = spring,
                positionDamper = damp,
                maximumForce = mf,
            };
            joint.slerpDrive = slerpDrive;
        }
    }
}
