/*
 * Wraps the player's ConfigurableJoints and a movable base. Start builds one Joint per configured
 * joint, so GetJoint only works after Start has run. The class provides per-body rotation
 * observations and base movement that is clamped to a rectangle in local space.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.MLAgents.Sensors;

namespace Badminton_Evolutionary
{
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private ConfigurableJoint[] configurableJoints;
        [SerializeField] private Rigidbody[] rigids;
        [SerializeField] private Transform baseTransform;

        public Transform BaseTransform
        {
            get { return baseTransform; }
        }

        /// <summary>
        /// Filled in Start in the same order as configurableJoints, so index i matches in both
        /// lists.
        /// </summary>
        private List<Joint> joints = new List<Joint>();

        [SerializeField] private float maxSpeed = 4f;
        [SerializeField] private float z_range_rear;
        [SerializeField] private float z_range_front;
        [SerializeField] private float x_range;

        void Start()
        {
            for (int i = 0; i < configurableJoints.Length; i++)
            {
                joints.Add(new Joint(configurableJoints[i]));
            }
        }

        public ConfigurableJoint GetConfigurableJoint(int index)
        {
            return configurableJoints[index];
        }

        public Joint GetJoint(int index)
        {
            return joints[index];
        }

        public void SetJointRotationObs(VectorSensor sensor)
        {
            // The loop bound comes from configurableJoints but indexes rigids, so rigids needs at
            // least as many entries. Each rotation adds a 4-float quaternion.
            for (int i = 0; i < configurableJoints.Length; i++)
            {
                sensor.AddObservation(rigids[i].rotation);
            }
        }

        public void TranslateMove(float x, float z)
        {
            // Translate works in the base's own space. For example, x = 1 with maxSpeed 4 and
            // deltaTime 0.02 moves 0.08 units.
            baseTransform.Translate(maxSpeed * x * Time.deltaTime, 0, maxSpeed * z * Time.deltaTime);
            var localPosX = baseTransform.localPosition.x;
            var localPosZ = baseTransform.localPosition.z;

            // After moving, x is clamped to [-x_range, x_range] and z to [z_range_rear,
            // z_range_front]. Height is left unchanged.
            localPosX = Mathf.Clamp(localPosX, -x_range, x_range);
            localPosZ = Mathf.Clamp(localPosZ, z_range_rear, z_range_front);
            baseTransform.transform.localPosition = new Vector3
            (
            localPosX,
            baseTransform.localPosition.y,
            localPosZ
            );
        }
    }
}
