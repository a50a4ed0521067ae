using UnityEngine;

namespace Unity.MLAgentsExamples
{
    /// <summary>
    /// A steady reference frame at the root that faces the target on the ground plane.
    /// </summary>
    public class OrientationCubeController : MonoBehaviour
    {
        public void UpdateOrientation(Transform rootBP, Transform target)
        {
            var dirVector = target.position - rootBP.position;
            transform.position = rootBP.position;
            transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(dirVector.x, dirVector.z) * Mathf.Rad2Deg, 0f);
        }
    }
}
