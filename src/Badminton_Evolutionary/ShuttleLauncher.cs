/*
 * Chooses a launch position and velocity for the shuttle. ShootShuttle calls whatever method is
 * stored in shootMethod, so that must be assigned first. ShootStraight uses a fixed spot and
 * velocity. ShootRandom draws the position, elevation, sideways angle and speed, with ranges tied
 * to where the shuttle starts.
 */
using UnityEngine;

namespace Badminton_Evolutionary
{
    public class ShuttleLauncher : MonoBehaviour, IShuttleLauncher
    {
        //shoot random
        const float max_z_max_range = 5.5f;
        const float min_z_max_range = 4f;

        const float max_z_min_range = 3f;
        const float min_z_min_range = 2f;

        const float phi_th_hi = 45;
        const float phi_th_low = 15;

        private const float multiplier = 5f;

        // Start is called before the first frame update
        void Start()
        {

        }

        public delegate void ShuttleShootMethod(IShuttleBehavior shuttle);
        public ShuttleShootMethod shootMethod;

        public void ShootShuttle(IShuttleBehavior shuttleBehavior)
        {
            shootMethod(shuttleBehavior);
        }

        public void ShootStraight(IShuttleBehavior shuttleBehavior)
        {
            ((ShuttleBehavior)shuttleBehavior).transform.position = new Vector3(0f, 1f, 3f);
            // (0,2,-2)·5 = (0,10,-10), which is 45° upward toward -z at about 14.1.
            shuttleBehavior.ShootOnStart(new Vector3(0f, 2f, -2f) * multiplier);
        }

        public void ShootRandom(ShuttleBehavior shuttle)
        {
            float zPosition = UnityEngine.Random.Range(1f, 6f);
            float yPosition = UnityEngine.Random.Range(1f, 1.5f);
            float xPosition = UnityEngine.Random.Range(-3f, 3f);

            // zLerp runs from 0 at z = 1 to 1 at z = 6. The lower bound of the elevation drops
            // from 45° to 15° as it rises, and the upper bound stays 60°. For example, z = 3.5
            // gives phi in [30, 60].
            float zLerp = Mathf.InverseLerp(1, 6, zPosition);
            float phi = UnityEngine.Random.Range(Mathf.Lerp(phi_th_hi, phi_th_low, zLerp), 60f);

            // The sideways angle range narrows toward +x. At x = -3 it is [-30, 30], at x = 0 it
            // is [-15, 15], and at x = 3 it is exactly 0.
            float maxAngleTheta = Mathf.Lerp(30f, 0, Mathf.InverseLerp(-3f, 3f, xPosition));
            float angleTheta = UnityEngine.Random.Range(Mathf.Lerp(-30f, 0f, Mathf.InverseLerp(-3f, 3f, xPosition)), maxAngleTheta);

            float z_max_range = Mathf.Lerp(max_z_min_range, max_z_max_range, zLerp);
            // Before the multiplier, speed is drawn from [2, 3] at z = 1 up to [4, 5.5] at z = 6.
            float randomVel = UnityEngine.Random.Range(Mathf.Lerp(min_z_min_range, min_z_max_range, zLerp), z_max_range);


            shuttle.transform.position = new Vector3(xPosition, yPosition, zPosition);
            // For example, randomVel 4 at phi 30 gives velY 2 and velZ of about 3.46, both later
            // multiplied by 5.
            var velY = randomVel * Mathf.Sin(phi * Mathf.Deg2Rad);
            var velZ = randomVel * Mathf.Cos(phi * Mathf.Deg2Rad);

            // The x component is velZ·tan(theta), so horizontal speed grows with theta while the
            // forward part stays velZ. It is then scaled by multiplier.
            Vector3 startVelocity = new Vector3(velZ * Mathf.Tan(angleTheta * Mathf.Deg2Rad), velY, -velZ) * multiplier;
            shuttle.ShootOnStart(startVelocity);
        }

    }
}
