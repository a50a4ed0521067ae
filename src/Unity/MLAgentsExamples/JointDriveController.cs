using System.Collections.Generic;
using UnityEngine;

namespace Unity.MLAgentsExamples
{
    /// <summary>
    /// A body part's rigidbody and joint, with the pose that it starts from.
    /// </summary>
    public class BodyPart
    {
        public Rigidbody rb;
        public ConfigurableJoint joint;
        public Vector3 startingPos;
        public Quaternion startingRot;
        public float currentStrength;

        /// <summary>
        /// Puts the part back at its starting position and rotation and stops it.
        /// </summary>
        public void Reset(BodyPart bp)
        {
            bp.rb.transform.position = bp.startingPos;
            bp.rb.transform.rotation = bp.startingRot;
            bp.rb.velocity = Vector3.zero;
            bp.rb.angularVelocity = Vector3.zero;
        }

        /// <summary>
        /// Inputs in -1..1 are mapped across the joint's limits into its target rotation.
        /// </summary>
        public void SetJointTargetRotation(float x, float y, float z)
        {
            new Badminton_Evolutionary.Joint(joint).SetJointRotation(x, y, z);
        }
    }

    public class JointDriveController : MonoBehaviour
    {
        public float maxJointForceLimit;
        public Dictionary<Transform, BodyPart> bodyPartsDict = new Dictionary<Transform, BodyPart>();

        public void SetupBodyPart(Transform t)
        {
            bodyPartsDict.Add(t, new BodyPart
            {
                rb = t.GetComponent<Rigidbody>(),
                joint = t.GetComponent<ConfigurableJoint>(),
                startingPos = t.position,
                startingRot = t.rotation
            });
        }
    }
}
