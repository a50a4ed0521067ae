/*
 * Chooses, once in Awake, which serve the launcher uses and which landing reward the agent
 * receives. It also adds the racket's hit reward to the agent on every hit.
 */
using UnityEngine;

namespace Badminton_Evolutionary
{
    /// <summary>
    /// Wires the agent's serve, landing reward and hit reward, as chosen in the inspector.
    /// </summary>
    public class TrainingSetup : MonoBehaviour
    {
        [SerializeField] private Agent_Evolutionary agent;
        [SerializeField] private ShuttleLauncher shuttleLauncher;
        [SerializeField] private Racket racket;
        [SerializeField] private bool shootRandom;
        [SerializeField] private bool rewardFromDistance;

        private void Awake()
        {
            if (shootRandom)
            {
                // The random serve goes through a lambda that casts the launcher's argument to
                // ShuttleBehavior; the straight serve is passed as the method itself.
                shuttleLauncher.shootMethod = shuttle => shuttleLauncher.ShootRandom((ShuttleBehavior)shuttle);
            }
            else
            {
                shuttleLauncher.shootMethod = shuttleLauncher.ShootStraight;
            }

            if (rewardFromDistance)
            {
                // The target is read when the shuttle lands, and a new random target is chosen as
                // each episode begins. So the reward compares the landing with that episode's
                // target.
                agent.rewardOnShuttleLand = shuttle => RewardFunction.GetRewardFromDistance(shuttle, agent.TargetPosition);
                agent.onEpisodeBegin = agent.SetRandomTargetPosition;
            }
            else
            {
                // The court reward leaves onEpisodeBegin unset.
                agent.rewardOnShuttleLand = RewardFunction.GetCourtReward;
            }

            racket.OnHit.AddListener(hitVelocity => agent.AddReward(RewardFunction.GetRewardFromHitVel(hitVelocity)));
        }
    }
}
