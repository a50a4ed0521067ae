/*
 * An ML-Agents ragdoll agent that pushes its hips toward a random floor target while driving its
 * right arm. Initialize registers ten body parts with the JointDriveController and sets the torso
 * masses. Each episode resets the parts, randomizes the heading and target, and zeroes the hip
 * velocity. Reaching within 1 unit of the target gives reward 1 and ends the episode, while
 * leaving a ±5.5 square ends it with no reward.
 */
using UnityEngine;
using Unity.MLAgents;
using Unity.MLAgents.Sensors;
using Unity.MLAgents.Actuators;
using Unity.MLAgentsExamples;


namespace Experiment_Rover
{
    public class BadmintonAgent : Agent
    {

        /// <summary>
        /// Used as the scale of the horizontal force on the hips, so an action of 1 applies 50.
        /// </summary>
        const float maxTorque = 50;

        public Transform target;

        [Header("Body Parts")]
        public Transform hips;
        public Transform chest;
        public Transform spine;
        public Transform head;
        public Transform armL;
        public Transform forearmL;
        public Transform handL;
        public Transform armR;
        public Transform forearmR;
        public Transform handR;

        [SerializeField] Rigidbody hipRigid;
        /// <summary>
        /// Recomputed in UpdateOrientationObjects as the offset from the hips to the target.
        /// </summary>
        Vector3 m_WorldDirToWalk = Vector3.right;

        OrientationCubeController m_OrientationCube;

        JointDriveController m_JdController;
        //This will be used as a stabilized model space reference point for observations
        //Because ragdolls can move erratically during training, using a stabilized reference transform improves learning

        // Start is called before the first frame update
        void Start()
        {

        }

        void Update()
        {

        }

        public override void Initialize()
        {
            // Requires an OrientationCubeController on a child and a JointDriveController on this
            // object.
            m_OrientationCube = GetComponentInChildren<OrientationCubeController>();
            //Setup each body part
            m_JdController = GetComponent<JointDriveController>();
            m_JdController.SetupBodyPart(hips);
            m_JdController.SetupBodyPart(chest);
            m_JdController.SetupBodyPart(spine);
            m_JdController.SetupBodyPart(head);
            m_JdController.SetupBodyPart(armL);
            m_JdController.SetupBodyPart(forearmL);
            m_JdController.SetupBodyPart(handL);
            m_JdController.SetupBodyPart(armR);
            m_JdController.SetupBodyPart(forearmR);
            m_JdController.SetupBodyPart(handR);
            SetResetParameters();
        }

        public override void OnEpisodeBegin()
        {
            foreach (var bodyPart in m_JdController.bodyPartsDict.Values)
            {
                bodyPart.Reset(bodyPart);
            }

            //Random start rotation to help generalize
            hips.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);

            UpdateOrientationObjects();
            SetResetParameters();
            // The target's x and z lie in [-4, 4) at height 0.5.
            target.localPosition = new Vector3(Random.value * 8 - 4, 0.5f, Random.value * 8 - 4);
            hipRigid.velocity = Vector3.zero;
            transform.localPosition = new Vector3(0, 0.5f, 0);
        }

        /// <summary>
        /// Adds velocity, angular velocity and position relative to the hips, all in the
        /// orientation cube's frame (9 floats). For parts other than the hips and hands it also
        /// adds local rotation (4) and relative strength (1).
        /// </summary>
        public void CollectObservationBodyPart(BodyPart bp, VectorSensor sensor)
        {
            //Get velocities in the context of our orientation cube's space
            //Note: You can get these velocities in world space as well but it may not train as well.
            sensor.AddObservation(m_OrientationCube.transform.InverseTransformDirection(bp.rb.velocity));
            sensor.AddObservation(m_OrientationCube.transform.InverseTransformDirection(bp.rb.angularVelocity));

            //Get position relative to hips in the context of our orientation cube's space
            sensor.AddObservation(m_OrientationCube.transform.InverseTransformDirection(bp.rb.position - hips.position));

            if (bp.rb.transform != hips && bp.rb.transform != handL && bp.rb.transform != handR)
            {
                sensor.AddObservation(bp.rb.transform.localRotation);
                sensor.AddObservation(bp.currentStrength / m_JdController.maxJointForceLimit);
            }
        }

        public override void CollectObservations(VectorSensor sensor)
        {
            // Eight floats in total: target position (3), hip position (3), and hip velocity x and
            // z (2).
            sensor.AddObservation(target.localPosition);
            sensor.AddObservation(hips.localPosition);
            sensor.AddObservation(hipRigid.velocity.x);
            sensor.AddObservation(hipRigid.velocity.z);
            Debug.Log("collect obs");
        }

        public override void OnActionReceived(ActionBuffers actionBuffers)
        {
            var bpDict = m_JdController.bodyPartsDict;

            int id = -1;
            var continuousActions = actionBuffers.ContinuousActions;
            // Action layout: [0] and [1] are the hip force in x and z, [2] to [4] are the
            // right-arm rotation, and [5] is the forearm's x rotation, six values in all.
            hipRigid.AddForce(new Vector3(continuousActions[++id] * maxTorque, 0, continuousActions[++id] * maxTorque));

            bpDict[armR].SetJointTargetRotation(continuousActions[++id], continuousActions[++id], continuousActions[++id]);
            bpDict[forearmR].SetJointTargetRotation(continuousActions[++id], 0, 0);
        }

        public override void Heuristic(in ActionBuffers actionsOut)
        {
            var continuousActionsOut = actionsOut.ContinuousActions;
            // Only entries 4 and 5 are written, and they are scaled beyond the [-1, 1] action
            // range.
            continuousActionsOut[5] = Input.GetAxis("Horizontal") * 30;
            continuousActionsOut[4] = Input.GetAxis("Vertical") * 45;
        }

        void UpdateOrientationObjects()
        {
            m_WorldDirToWalk = target.localPosition - hips.localPosition;
            m_OrientationCube.UpdateOrientation(hips, target);
        }


        void FixedUpdate()
        {
            // Compares local positions, each measured relative to its own parent.
            if (Vector3.Distance(target.transform.localPosition, hips.transform.localPosition) < 1f)
            {
                AddReward(1f);
                EndEpisode();
            }


            //End the episode if the ragdoll moves out of the area
            if (hips.localPosition.x > 5.5f || hips.localPosition.x < -5.5f || hips.localPosition.z > 5.5f || hips.localPosition.z < -5.5f)
            {
                EndEpisode();
            }
        }

        //Set the torso mass
        public void SetTorsoMass()
        {
            // Sets the chest and spine rigidbodies to mass 8 each.
            m_JdController.bodyPartsDict[chest].rb.mass = 8;
            m_JdController.bodyPartsDict[spine].rb.mass = 8;
        }

        public void SetResetParameters()
        {
            SetTorsoMass();
        }
    }
}
