using Example;
using Unity.MLAgents.Actuators;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RallyTests
    {
        [Fact]
        public void LandingRewardsBothPlayersWithTheHitCountAndStartsAgain()
        {
            var scene = new RallyScene(new Options(new string[0]));
            var shuttleCollider = scene.shuttle.GetComponent<Collider>();
            scene.rackets[0].gameObject.SendMessage("OnTriggerEnter", shuttleCollider);
            scene.rackets[1].gameObject.SendMessage("OnTriggerEnter", shuttleCollider);
            scene.rackets[0].gameObject.SendMessage("OnTriggerEnter", shuttleCollider);
            scene.rackets[1].gameObject.SendMessage("OnTriggerEnter", Host.Make("Other", null, 0f, 0f, 0f).AddComponent<Collider>());

            foreach (var expected in new[] { 3f, 0f })
            {
                scene.shuttle.position = new Vector3(0f, -0.1f, 2f);
                scene.Step();
                foreach (var agent in scene.agents)
                {
                    Assert.Equal(expected, agent.LastEpisodeReward);
                    Assert.Equal(0f, agent.GetCumulativeReward());
                }
                Assert.True(scene.shuttle.position.y > 0f && scene.shuttle.position.z < 0f);
                Assert.InRange(scene.shuttle.position.x, -3f, 3f);
            }
            Assert.Equal(2, scene.agents[1].CompletedEpisodes);
        }

        [Fact]
        public void SidewaysMoveStaysWithinTheCourt()
        {
            var agent = new RallyScene(new Options(new string[0])).agents[0];
            foreach (var action in new[] { 1f, -1f })
            {
                for (int i = 0; i < 100; i++)
                {
                    agent.OnActionReceived(new ActionBuffers(new[] { action }));
                }
                Assert.Equal(new Vector3(3f * action, 0f, -4f), agent.transform.position);
            }
        }
    }
}
