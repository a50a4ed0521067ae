/*
 * Runs rally episodes for two agents. Start hooks both rackets' OnHit events to count hits, gives
 * each agent the other's transform as opponent and sets the global time scale. Update ends the
 * episode once the shuttle falls below y = 0.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Low_Level_Training.Lateral_Move_version12
{
    public class RallyManager : MonoBehaviour
    {
        [SerializeField] Transform shuttleTransform;
        [SerializeField] Transform agentTransform1;
        [SerializeField] Transform agentTransform2;
        [SerializeField] BadmintonAgent agent1;
        [SerializeField] BadmintonAgent agent2;
        [SerializeField] Racket racket1;
        [SerializeField] Racket racket2;
        [SerializeField] float runTimeScale;
        /// <summary>
        /// Hits since the last shuttle reset; three hits give each agent a reward of +3.
        /// </summary>
        float rallyLength = 0;
        int episodeCount = 0;
        // Start is called before the first frame update
        void Start()
        {
            racket1.OnHit.AddListener(() => { rallyLength++; });
            racket2.OnHit.AddListener(() => { rallyLength++; });
            agent1.SetOpponent(agentTransform2);
            agent2.SetOpponent(agentTransform1);
            Time.timeScale = runTimeScale;
            Debug.Log(string.Format("Time Scale : {0}", Time.timeScale));
        }
        void Update()
        {
            // Checked every frame, so a shuttle under the ground plane closes the rally.
            if (shuttleTransform.position.y < 0)
            {
                agent1.AddReward(rallyLength);
                agent2.AddReward(rallyLength);

                if (episodeCount % 10 == 0)
                {
                    Debug.Log(string.Format("RallyLength : {0}", rallyLength));
                }
                if (agent1.GetCumulativeReward() > 10)
                {
                    Debug.Log(string.Format("agent 1 got big reward of {0}", agent1.GetCumulativeReward()));
                    Debug.Log(string.Format("rally length is {0}", rallyLength));
                }

                // Rewards are added before EndEpisode so they count toward the finished episode.
                // The counter is zeroed before agent1 respawns the shuttle.
                agent1.EndEpisode();
                agent2.EndEpisode();
                rallyLength = 0;
                agent1.InitializeShuttleWithRandomPosition();
                episodeCount++;
            }
        }
    }
}
