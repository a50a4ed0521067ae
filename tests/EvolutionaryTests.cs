using Badminton_Evolutionary;
using Example;
using Unity.MLAgents.Actuators;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    public class EvolutionaryTests
    {
        static EvolutionaryScene Scene(params string[] args) => new EvolutionaryScene(new Options(args));

        [Fact]
        public void LandingRewardEndsTheEpisodeAndTheNextServeFollows()
        {
            var scene = Scene("reward=distance", "v=-1");
            float before = 0f;
            float landingReward = 0f;
            while (scene.agent.CompletedEpisodes == 0)
            {
                before = scene.agent.GetCumulativeReward();
                landingReward = Mathf.Exp(-0.5f * Vector3.Distance(scene.shuttle.LandPosition, scene.agent.TargetPosition));
                scene.Step();
            }
            Assert.Equal(before + landingReward, scene.agent.LastEpisodeReward, 5);

            // The next serve is in flight, and its first step is an approach again.
            Assert.False(scene.racket.Hit);
            Assert.True(scene.shuttle.Rigid.velocity.z < 0f && scene.shuttle.transform.position.y > 0f);
            scene.Step();
            Assert.Equal(0.001f, scene.agent.GetCumulativeReward(), 6);
        }

        [Fact]
        public void RewardFunctionsFollowCourtDistanceAndHitDirection()
        {
            var shuttle = Scene().shuttle;
            shuttle.ReachOpponentCourt = true;
            Assert.Equal(1f, RewardFunction.GetCourtReward(shuttle));
            shuttle.PassNet = true;
            Assert.Equal(0f, RewardFunction.GetCourtReward(shuttle));
            shuttle.ReachOpponentCourt = false;
            shuttle.PassNet = false;
            Assert.Equal(0f, RewardFunction.GetCourtReward(shuttle));

            shuttle.LandPosition = new Vector3(1f, 0f, 2f);
            Assert.Equal(1f, RewardFunction.GetRewardFromDistance(shuttle, new Vector3(1f, 0f, 2f)), 5);
            Assert.Equal(Mathf.Exp(-1f), RewardFunction.GetRewardFromDistance(shuttle, new Vector3(1f, 0f, 4f)), 5);

            Assert.Equal(1f, RewardFunction.GetRewardFromHitVel(new Vector3(0f, 1f, 1f)));
            Assert.Equal(0.5f, RewardFunction.GetRewardFromHitVel(new Vector3(0f, 1f, -1f)));
            Assert.Equal(0.5f, RewardFunction.GetRewardFromHitVel(new Vector3(0f, -1f, 1f)));
            Assert.Equal(0f, RewardFunction.GetRewardFromHitVel(new Vector3(5f, 0f, -1f)));
        }

        [Fact]
        public void EachFlightSlowsDownAndTheCourtKeepsItsLanding()
        {
            var shuttle = Scene().shuttle;
            // The second flight renders two frames per fixed step, and slows down just as much.
            for (int frames = 1; frames <= 2; frames++)
            {
                shuttle.ShootOnStart(new Vector3(0f, 10f, -10f));
                Time.deltaTime = 0.02f / frames;
                for (int i = 0; i < frames; i++)
                {
                    shuttle.gameObject.SendMessage("Update");
                }
                Time.deltaTime = 0.02f;
                Assert.Equal(shuttle.GetSpeed(0.02f, 14.142136f), shuttle.Rigid.velocity.magnitude, 3);
                for (int i = 0; i < 40; i++)
                {
                    shuttle.gameObject.SendMessage("Update");
                }
            }

            shuttle.transform.position = new Vector3(1f, 0f, 4f);
            shuttle.gameObject.SendMessage("OnTriggerEnter", Host.Make("Court", null, 0f, 0f, 0f, "OpponentCourt").AddComponent<Collider>());
            shuttle.transform.position = new Vector3(1f, -0.2f, 4.5f);
            shuttle.gameObject.SendMessage("Update");
            Assert.Equal(new Vector3(1f, 0f, 4f), shuttle.LandPosition);
            Assert.False(shuttle.PassNet);

            shuttle.Initialize();
            shuttle.gameObject.SendMessage("OnTriggerEnter", Host.Make("Net", null, 0f, 0f, 0f, "CourtNet").AddComponent<Collider>());
            shuttle.gameObject.SendMessage("Update");
            Assert.True(shuttle.PassNet);
            Assert.Equal(new Vector3(1f, -0.2f, 4.5f), shuttle.LandPosition);
        }

        [Fact]
        public void RacketHitsOncePerEpisodeWithItsCappedVelocity()
        {
            var scene = Scene();
            var racket = scene.racket;
            var shuttleCollider = scene.shuttle.GetComponent<Collider>();
            int hits = 0;
            var handedOn = Vector3.zero;
            racket.OnHit.AddListener(velocity =>
            {
                hits++;
                handedOn = velocity;
            });

            racket.gameObject.SendMessage("OnTriggerEnter", Host.Make("Other", null, 0f, 0f, 0f).AddComponent<Collider>());
            Assert.Equal(0, hits);

            foreach (var move in new[] { new Vector3(0f, 0.02f, 0.04f), new Vector3(0f, 1f, 0f) })
            {
                racket.Initialize();
                Physics.Simulate(0.02f);
                racket.transform.position += move;
                Physics.Simulate(0.02f);
                racket.gameObject.SendMessage("OnTriggerEnter", shuttleCollider);
                racket.gameObject.SendMessage("OnTriggerEnter", shuttleCollider);
                Assert.True(racket.Hit);
                Assert.Equal(Vector3.ClampMagnitude(move / 0.02f * 2f, 20f).ToString(), handedOn.ToString());
                Assert.Equal(handedOn.ToString(), scene.shuttle.Rigid.velocity.ToString());
            }
            Assert.Equal(2, hits);
            Assert.Equal(20f, handedOn.magnitude, 3);
        }

        [Fact]
        public void TranslateMoveStaysInItsRange()
        {
            var controller = Scene().controller;
            for (int i = 0; i < 200; i++)
            {
                controller.TranslateMove(1f, 1f);
            }
            Assert.Equal(new Vector3(3f, 0f, -0.5f), controller.BaseTransform.localPosition);
            for (int i = 0; i < 200; i++)
            {
                controller.TranslateMove(-1f, -1f);
            }
            Assert.Equal(new Vector3(-3f, 0f, -6f), controller.BaseTransform.localPosition);
        }

        [Fact]
        public void JointMapsInputsOntoLimitsAndForce()
        {
            var configurableJoint = Host.Make("Joint", null, 0f, 0f, 0f).AddComponent<ConfigurableJoint>();
            configurableJoint.lowAngularXLimit.limit = -30f;
            configurableJoint.highAngularXLimit.limit = 60f;
            configurableJoint.angularYLimit.limit = 20f;
            configurableJoint.angularZLimit.limit = 90f;
            var joint = new Badminton_Evolutionary.Joint(configurableJoint);

            joint.SetJointRotation(-1f, 1f, 0f);
            Assert.Equal(Quaternion.Euler(-30f, 20f, 0f).ToString(), configurableJoint.targetRotation.ToString());

            joint.SetJointForce(0f);
            Assert.Equal(7.5f, configurableJoint.slerpDrive.maximumForce);
            joint.SetJointForce(3f);
            Assert.Equal(15f, configurableJoint.slerpDrive.maximumForce);
            Assert.Equal(10000f, configurableJoint.slerpDrive.positionSpring);
        }

        [Fact]
        public void HeuristicReadsTheGamepadWhenConnectedElseTheKeyboard()
        {
            var actions = new ActionBuffers(new[] { 9f, 9f, 9f, 9f });
            Scene("pad=0.1,0.2,0.3,0.4", "h=1", "v=-1").agent.Heuristic(in actions);
            Assert.Equal(new[] { -0.1f, -0.2f, -0.4f, 0.3f }, actions.ContinuousActions.Array);

            actions = new ActionBuffers(new[] { 9f, 9f, 9f, 9f });
            Scene("h=1", "v=-1").agent.Heuristic(in actions);
            Assert.Equal(new[] { 9f, 9f, 1f, -1f }, actions.ContinuousActions.Array);
        }
    }
}
