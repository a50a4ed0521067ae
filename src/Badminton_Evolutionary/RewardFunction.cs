/*
 * Static reward functions that score a shuttle's flight or landing. They suit the agent's reward
 * delegates.
 */
using UnityEngine;

namespace Badminton_Evolutionary
{
    public static class RewardFunction
    {
        public static float GetCourtReward(ShuttleBehavior shuttle)
        {
            // Returns 1 only when the shuttle reached the opponent court without touching the net
            // trigger, and 0 otherwise.
            if (shuttle.ReachOpponentCourt && !shuttle.PassNet)
            {
                Debug.Log("reach opponent court");
                return 1f;
            }
            return 0f;
        }

        public static float GetRewardFromDistance(ShuttleBehavior shuttle, Vector3 targetPosition)
        {
            // Reward decays exponentially with distance from the target and always lies in (0, 1].
            // For example, 0 gives 1, 2 gives about 0.37, and 4 gives about 0.14.
            float dist = Vector3.Distance(shuttle.LandPosition, targetPosition);
            float reward = Mathf.Exp(-0.5f * dist);
            Debug.Log($"Reward : {reward}");
            return reward;
        }

        /// <summary>
        /// Give reward if shuttle race to the opponent court
        /// </summary>
        public static float GetRewardFromHitVel(Vector3 hitVel)
        {
            // Adds 0.5 each for an upward and a forward (+z) hit. For example, (0,3,-1) scores
            // 0.5, and the maximum is 1.
            float reward = 0f;
            if (hitVel.y > 0f)
            {
                reward += 0.5f;
            }

            if (hitVel.z > 0f)
            {
                reward += 0.5f;
            }
            return reward;
        }
    }
}
