using Example;
using Unity.MLAgents.Actuators;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RoverTests
    {
        [Fact]
        public void PushedTowardTheTargetTheRoverReachesItAndStartsAgain()
        {
            var scene = new RoverScene(new Options(new[] { "policy=toward", "seed=3" }));
            while (scene.agent.CompletedEpisodes == 0 && scene.agent.StepCount < 200)
            {
                // The scene's step, stopped where the agent ends the episode.
                scene.agent.Step();
                scene.agent.gameObject.SendMessage("FixedUpdate");
                if (scene.agent.CompletedEpisodes == 0)
                {
                    Physics.Simulate(0.02f);
                }
            }
            Assert.Equal(1f, scene.agent.LastEpisodeReward);
            // Each part is back in its starting pose, which the new episode turns with the hips.
            var hips = scene.agent.hips;
            var start = scene.jointDriveController.bodyPartsDict[hips].startingPos;
            Assert.Equal(start, hips.position);
            foreach (var part in scene.jointDriveController.bodyPartsDict.Values)
            {
                var fromHips = Quaternion.Inverse(hips.rotation) * (part.rb.transform.position - hips.position);
                Assert.InRange(Vector3.Distance(part.startingPos - start, fromHips), 0f, 1e-4f);
                Assert.Equal(0f, part.rb.velocity.magnitude);
            }
            Assert.Equal(8f, scene.agent.chest.GetComponent<Rigidbody>().mass);
        }

        [Fact]
        public void LeavingTheAreaEndsTheEpisodeWithoutReward()
        {
            var scene = new RoverScene(new Options(new string[0]));
            scene.agent.policy = observations =>
            {
                var away = new Vector3(observations[3] - observations[0], 0f, observations[5] - observations[2]).normalized;
                return new[] { away.x, away.z, 0f, 0f, 0f, 0f };
            };
            while (scene.agent.CompletedEpisodes == 0 && scene.agent.StepCount < 200)
            {
                scene.Step();
            }
            Assert.Equal(1, scene.agent.CompletedEpisodes);
            Assert.Equal(0f, scene.agent.LastEpisodeReward);
        }

        [Fact]
        public void ActionsPushTheHipsAndTurnTheRightArm()
        {
            var scene = new RoverScene(new Options(new string[0]));
            scene.agent.OnActionReceived(new ActionBuffers(new[] { 1f, -1f, 1f, 0f, -1f, 0.5f }));
            Physics.Simulate(0.02f);
            Assert.Equal(new Vector3(1f, 0f, -1f).ToString(), scene.agent.hips.GetComponent<Rigidbody>().velocity.ToString());
            Assert.Equal(Quaternion.Euler(60f, 0f, -45f).ToString(), scene.agent.armR.localRotation.ToString());
            Assert.Equal(Quaternion.Euler(30f, 0f, 0f).ToString(), scene.agent.forearmR.localRotation.ToString());
        }
    }
}
