/*
 * Builds a one-sided badminton scene for the evolutionary agent and steps it by hand. The
 * constructor makes the player's two-joint arm and racket, the shuttle, the launcher, and the
 * court and net colliders, then wires the agent and its training setup before the start messages.
 * Step lets the agent act and runs one physics step. It then sends trigger messages itself by
 * comparing the shuttle's position before and after that step. Run wraps the agent's episode and
 * landing delegates with console logging, logs each racket hit, and steps the scene a set number
 * of times.
 */
using System;
using Badminton_Evolutionary;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Example
{
    /// <summary>
    /// The evolutionary agent on its side of the court (z &lt; 0), the net at z = 0 and the
    /// opponent's court beyond it.
    /// </summary>
    public class EvolutionaryScene
    {
        /// <summary>
        /// The shuttle counts as touching the racket only when it moves from outside this distance
        /// to inside it.
        /// </summary>
        const float reach = 0.5f;
        /// <summary>
        /// A shuttle crossing z = 0 below this height counts as meeting the net.
        /// </summary>
        const float netHeight = 1.55f;

        public Agent_Evolutionary agent;
        public PlayerController controller;
        public Racket racket;
        public ShuttleBehavior shuttle;
        readonly Collider shuttleCollider;
        readonly Collider court;
        readonly Collider net;

        public EvolutionaryScene(Options options)
        {
            Host.NewScene(options);
            // The pad option sets the left stick's x and y and then the right stick's x and y, so
            // it needs at least four values. Without it, the gamepad stays null.
            var pad = options.Floats("pad");
            if (pad != null)
            {
                Gamepad.current = new Gamepad();
                Gamepad.current.leftStick.value = new Vector2(pad[0], pad[1]);
                Gamepad.current.rightStick.value = new Vector2(pad[2], pad[3]);
            }
            var origin = Host.Make("Origin", null, 0f, 0f, 0f);
            // The arm is built upward from the base at z = -3: the upper arm 1 above it, the
            // forearm 0.6 higher and the racket 0.6 higher again. So the racket starts near (0,
            // 2.2, -3).
            var playerBase = Host.Make("PlayerBase", origin.transform, 0f, 0f, -3f);
            var upperArm = Arm("UpperArm", playerBase.transform, 1f);
            var foreArm = Arm("ForeArm", upperArm.transform, 0.6f);
            var racketObject = Host.Make("Racket", foreArm.transform, 0f, 0.6f, 0f);
            Host.Body(racketObject, false, true);
            racket = Host.Add<Racket>(racketObject);
            // Host.Add sets these fields by reflection, so the names must match PlayerController's
            // fields. The z range -6 to -0.5 keeps the player on its own side, short of the net.
            controller = Host.Add<PlayerController>(playerBase,
                "configurableJoints", new[] { upperArm.GetComponent<ConfigurableJoint>(), foreArm.GetComponent<ConfigurableJoint>() },
                "rigids", new[] { upperArm.GetComponent<Rigidbody>(), foreArm.GetComponent<Rigidbody>() },
                "baseTransform", playerBase.transform, "z_range_rear", -6f, "z_range_front", -0.5f, "x_range", 3f);

            var shuttleObject = Host.Make("Shuttle", null, 0f, 1f, 3f, "Shuttle");
            shuttleCollider = shuttleObject.AddComponent<Collider>();
            shuttle = Host.Add<ShuttleBehavior>(shuttleObject, "rigid", Host.Body(shuttleObject, true));
            // Step passes these colliders as the other object of its trigger messages, carrying
            // their tags.
            court = Host.Make("OpponentCourt", null, 0f, 0f, 3f, "OpponentCourt").AddComponent<Collider>();
            net = Host.Make("Net", null, 0f, 0f, 0f, "CourtNet").AddComponent<Collider>();
            var launcher = Host.Add<ShuttleLauncher>(Host.Make("Launcher", null, 0f, 1f, 3f));

            var agentObject = Host.Make("Agent", null, 0f, 0f, 0f);
            agent = Host.Add<Agent_Evolutionary>(agentObject, "runTimeScale", 1f, "controller", controller,
                "originTransform", origin.transform, "shuttleBehavior", shuttle, "shuttleLauncher", launcher,
                "racket", racket, "targetPositionTransform", Host.Make("Target", null, 0f, 0f, 3f).transform);
            agent.continuousActionCount = 4;
            // serve=random picks the random serve, otherwise the serve is straight.
            // reward=distance picks the distance reward, otherwise the court reward is used.
            Host.Add<TrainingSetup>(agentObject, "agent", agent, "shuttleLauncher", launcher, "racket", racket,
                "shootRandom", options.Get("serve", "straight") == "random",
                "rewardFromDistance", options.Get("reward", "court") == "distance");
            // Begin runs after every field is set, so TrainingSetup's Awake sees its wiring.
            Host.Begin();
        }

        /// <summary>
        /// The segment sits y above its parent and gets a gravity-free rigidbody and a joint whose
        /// z angle is limited to 90 degrees.
        /// </summary>
        static GameObject Arm(string name, Transform parent, float y)
        {
            var arm = Host.Make(name, parent, 0f, y, 0f);
            Host.Body(arm, false);
            Host.Add<ConfigurableJoint>(arm, "angularZLimit", new SoftJointLimit { limit = 90f });
            return arm;
        }

        /// <summary>
        /// One fixed step, with the contacts that the engine would find: the racket reaching the
        /// shuttle, the shuttle coming down on the opponent's court and crossing under the net's
        /// top.
        /// </summary>
        public float[] Step()
        {
            // The agent acts before physics, so the returned observations describe the state
            // before this step's motion.
            var observations = agent.Step();
            Host.Broadcast("FixedUpdate");
            var before = shuttle.transform.position;
            // Checking reach both before and after the step makes a contact fire once, on entry,
            // not on every step the shuttle stays close.
            bool wasInReach = Vector3.Distance(before, racket.transform.position) < reach;
            Physics.Simulate(Time.fixedDeltaTime);
            var after = shuttle.transform.position;
            if (!wasInReach && Vector3.Distance(after, racket.transform.position) < reach)
            {
                racket.gameObject.SendMessage("OnTriggerEnter", shuttleCollider);
            }
            // The shuttle lands past the net when it drops through y = 0 in this step, for example
            // from 0.05 to -0.03 at z = 2.
            if (after.z > 0f && before.y >= 0f && after.y < 0f)
            {
                shuttle.gameObject.SendMessage("OnTriggerEnter", court);
            }
            // The product of the z values is zero or less when the shuttle changes side or touches
            // z = 0, and unequal z values exclude a shuttle that is not moving along z. For
            // example, z going from -0.1 to 0.05 at height 1.2 hits the net, but at height 1.6 the
            // shuttle passes over.
            if (before.z * after.z <= 0f && before.z != after.z && after.y < netHeight)
            {
                shuttle.gameObject.SendMessage("OnTriggerEnter", net);
            }
            Host.Broadcast("Update");
            return observations;
        }

        public static void Run(Options options)
        {
            var scene = new EvolutionaryScene(options);
            var agent = scene.agent;
            var shuttle = scene.shuttle;
            // The start messages have already run, so these wrappers keep and call the delegates
            // TrainingSetup set. With the court reward, onEpisodeBegin was left unset, hence the
            // null check.
            var begin = agent.onEpisodeBegin;
            agent.onEpisodeBegin = () =>
            {
                begin?.Invoke();
                Console.WriteLine($"episode {agent.CompletedEpisodes + 1}: serve from {shuttle.transform.position} at {shuttle.Rigid.velocity}");
            };
            var landingReward = agent.rewardOnShuttleLand;
            agent.rewardOnShuttleLand = landed =>
            {
                float reward = landingReward(landed);
                // The printed episode reward adds this landing reward to the running total by
                // hand, and the landing reward is returned unchanged.
                Console.WriteLine($"  landed at {landed.LandPosition}, landing reward {reward:F3}, episode reward {agent.GetCumulativeReward() + reward:F3}");
                return reward;
            };
            scene.racket.OnHit.AddListener(velocity => Console.WriteLine($"  hit at {velocity}, reward {RewardFunction.GetRewardFromHitVel(velocity)}"));
            for (int i = 0; i < options.Int("steps", 1500); i++)
            {
                var observations = scene.Step();
                // Ending an episode sets StepCount to zero, so this prints after the first step of
                // each episode.
                if (agent.StepCount == 1)
                {
                    Console.WriteLine($"  first observation: {observations.Length} floats");
                }
            }
        }
    }
}
