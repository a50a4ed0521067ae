/*
 * Builds a ten-part jointed rover with its agent, joint-drive controller, orientation cube and
 * target, and steps it without contacts of its own. The hips are the root, and Part hangs every
 * other part beneath them. The options choose the policy: a fixed action vector, a push toward the
 * target, or the keyboard heuristic by default. Run logs each episode's target and how each
 * episode ended.
 */
using System;
using Experiment_Rover;
using Unity.MLAgentsExamples;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The rover's body of ten parts under its hips, its agent and the target.
    /// </summary>
    public class RoverScene
    {
        public BadmintonAgent agent;
        public JointDriveController jointDriveController;

        public RoverScene(Options options)
        {
            Host.NewScene(options);
            // The agent object shares the hips' spot at (0, 0.5, 0), with the orientation cube as
            // its child.
            var agentObject = Host.Make("Rover", null, 0f, 0.5f, 0f);
            Host.Make("OrientationCube", agentObject.transform, 0f, 0f, 0f).AddComponent<OrientationCubeController>();
            jointDriveController = Host.Add<JointDriveController>(agentObject, "maxJointForceLimit", 20000f);

            // The hips are the root of the body: it has no joint of its own.
            var hips = Host.Make("Hips", null, 0f, 0.5f, 0f);
            var chest = Part("Chest", hips, 0f, 0.4f);
            var armL = Part("ArmL", chest, -0.3f, 0.2f);
            var forearmL = Part("ForearmL", armL, -0.3f, 0f);
            var armR = Part("ArmR", chest, 0.3f, 0.2f);
            var forearmR = Part("ForearmR", armR, 0.3f, 0f);
            // Only the hips get their rigidbody here, without gravity; Part gives every other part
            // its own.
            agent = Host.Add<BadmintonAgent>(agentObject,
                "target", Host.Make("Target", null, 0f, 0.5f, 0f).transform, "hipRigid", Host.Body(hips, false),
                "hips", hips.transform, "chest", chest.transform, "spine", Part("Spine", hips, 0f, 0.2f).transform,
                "head", Part("Head", chest, 0f, 0.3f).transform,
                "armL", armL.transform, "forearmL", forearmL.transform, "handL", Part("HandL", forearmL, -0.2f, 0f).transform,
                "armR", armR.transform, "forearmR", forearmR.transform, "handR", Part("HandR", forearmR, 0.2f, 0f).transform);
            // Six continuous actions per step; the toward policy fills only the first two.
            agent.continuousActionCount = 6;

            // Stands in for a trained model: a fixed action vector, or a push toward the target
            // read from the observations (target, hips, hips' planar velocity).
            var actions = options.Floats("actions");
            // The fixed vector is copied into the six-slot buffer on every step. With fewer than
            // six values, the remaining slots stay at zero.
            if (actions != null)
            {
                agent.policy = observations => actions;
            }
            else if (options.Get("policy", "keyboard") == "toward")
            {
                agent.policy = observations =>
                {
                    // Target minus hips on the x-z plane, normalized. For example, a target at (3,
                    // 0.5, 4) with the hips at the origin gives actions 0.6 and 0.8.
                    var toward = new Vector3(observations[0] - observations[3], 0f, observations[2] - observations[5]).normalized;
                    return new[] { toward.x, toward.z, 0f, 0f, 0f, 0f };
                };
            }
            Host.Begin();
        }

        static GameObject Part(string name, GameObject parent, float x, float y)
        {
            // The part sits at (x, y, 0) under its parent. It gets a gravity-free body and a joint
            // limited to -60..60 degrees about x and 45 degrees about y and z.
            var part = Host.Make(name, parent.transform, x, y, 0f);
            Host.Body(part, false);
            Host.Add<ConfigurableJoint>(part, "lowAngularXLimit", new SoftJointLimit { limit = -60f },
                "highAngularXLimit", new SoftJointLimit { limit = 60f },
                "angularYLimit", new SoftJointLimit { limit = 45f }, "angularZLimit", new SoftJointLimit { limit = 45f });
            return part;
        }

        public void Step()
        {
            // The agent acts first, then FixedUpdate and physics run, then Update.
            agent.Step();
            Host.Broadcast("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
            Host.Broadcast("Update");
        }

        public static void Run(Options options)
        {
            var scene = new RoverScene(options);
            var agent = scene.agent;
            for (int i = 0; i < options.Int("steps", 1000); i++)
            {
                int episodes = agent.CompletedEpisodes;
                // Ending an episode sets the step count to zero, so it is read before the step;
                // steps + 1 adds the final step.
                int steps = agent.StepCount;
                scene.Step();
                if (i == 0 || agent.CompletedEpisodes != episodes)
                {
                    if (i > 0)
                    {
                        // The sign of the reward alone decides the message: a positive reward
                        // counts as reaching the target, anything else as leaving the area.
                        string end = agent.LastEpisodeReward > 0f ? "reached the target" : "left the area";
                        Console.WriteLine($"  {end} after {steps + 1} steps, reward {agent.LastEpisodeReward}");
                    }
                    // Printed on the first step and after each episode end, showing the target for
                    // the episode about to run.
                    Console.WriteLine($"episode {agent.CompletedEpisodes + 1}: target at {agent.target.localPosition}");
                }
            }
        }
    }
}
