/*
 * Launches the shuttle in the y–z plane from either half of the court. positive starts it at +z
 * flying toward -z; otherwise the mirror image is used, so it always heads back across z = 0. The
 * random variant draws height, distance, elevation and speed with the same ranges as the
 * evolutionary launcher, and the fixed variant uses constants.
 */
using UnityEngine;

namespace Badminton_Shrink
{
    public class ShuttleShooter : MonoBehaviour
    {
        [SerializeField] private Badminton_Evolutionary.ShuttleBehavior shuttle;

        //shoot random
        private const float max_z_max_range = 5.5f;
        private const float min_z_max_range = 4f;

        private const float max_z_min_range = 3f;
        private const float min_z_min_range = 2f;

        private const float phi_th_hi = 45;
        private const float phi_th_low = 15;

        private float multiplier = 5f;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


        /// <summary>
        /// Clears the shuttle's flags and velocity before placing and launching it.
        /// </summary>
        public void ShootShuttle_2d_Random(bool positive)
        {
            shuttle.Initialize();
            float zPosition = Random.Range(1f, 6f);
            float yPosition = Random.Range(1f, 1.5f);

            // lerp is 0 at distance 1 and 1 at distance 6. It narrows elevation toward [15, 60]
            // and raises the speed range toward [4, 5.5] as the distance grows.
            float lerp = Mathf.InverseLerp(1, 6, zPosition);
            float phi = Random.Range(Mathf.Lerp(phi_th_hi, phi_th_low, lerp), 60f);
            float z_max_range = Mathf.Lerp(max_z_min_range, max_z_max_range, lerp);
            float randomVel = Random.Range(Mathf.Lerp(min_z_min_range, min_z_max_range, lerp), z_max_range);

            if (positive)
            {
                shuttle.transform.position = new Vector3(0f, yPosition, zPosition);
            }
            else
            {
                shuttle.transform.position = new Vector3(0f, yPosition, -zPosition);
            }

            var velY = randomVel * Mathf.Sin(phi * Mathf.Deg2Rad);
            var velZ = randomVel * Mathf.Cos(phi * Mathf.Deg2Rad);


            Vector3 startVelocity;

            // phi is always between 15° and 60°, so velY is positive and every shot rises.
            if (positive)
            {
                startVelocity = new Vector3(0f, velY, -velZ) * multiplier;
                shuttle.ShootOnStart(startVelocity);
            }
            else
            {
                startVelocity = new Vector3(0f, velY, velZ) * multiplier;
                shuttle.ShootOnStart(startVelocity);
            }
        }

        /// <summary>
        /// Unlike the random variant, this does not call shuttle.Initialize, so existing flags and
        /// landing position carry over.
        /// </summary>
        public void ShootShuttle_2d_Fixed(bool positive)
        {

            float zPosition = 4;
            float yPosition = 1.25f;

            if (positive)
            {
                shuttle.transform.position = new Vector3(0f, yPosition, zPosition);
            }
            else
            {
                shuttle.transform.position = new Vector3(0f, yPosition, -zPosition);
            }

            // Speed 4 at 50° gives about (0, 3.06, ∓2.57), which becomes about (0, 15.3, ∓12.9)
            // after multiplying by 5.
            float phi = 50;
            int speed = 4;

            var velY = speed * Mathf.Sin(phi * Mathf.Deg2Rad);
            var velZ = speed * Mathf.Cos(phi * Mathf.Deg2Rad);

            Vector3 startVelocity;

            if (positive)
            {
                startVelocity = new Vector3(0f, velY, -velZ) * multiplier;
                shuttle.ShootOnStart(startVelocity);
            }
            else
            {
                startVelocity = new Vector3(0f, velY, velZ) * multiplier;
                shuttle.ShootOnStart(startVelocity);
            }
        }
    }
}
