/*
 * Sets up a two-player rally and steps it by hand. The constructor places players facing each
 * other at z = -4 and z = 4, each with a racket, together with the shuttle and a rally manager
 * wired to all of them. Step lets both agents act and runs physics, then applies racket contacts
 * and return shots itself. Run steps the scene and prints a summary each time the first agent's
 * episode count rises.
 */
using System;
using Low_Level_Training.Lateral_Move_version12;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Example
{
    /// <summary>
    /// Two players facing each other across the net at z = 0, the shuttle and the rally manager.
    /// </summary>
    public class RallyScene
    {
        const float reach = 0.6f;

        public BadmintonAgent[] agents = new BadmintonAgent[2];
        public Racket[] rackets = new Racket[2];
        public Rigidbody shuttle;
        public int hits;

        public RallyScene(Options options)
        {
            Host.NewScene(options);
            var shuttleObject = Host.Make("Shuttle", null, 0f, 4f, -4f, "Shuttle");
            shuttleObject.AddComponent<Collider>();
            shuttle = Host.Body(shuttleObject, true);
            var players = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                players[i] = Host.Make($"Player{i + 1}", null, 0f, 0f, i == 0 ? -4f : 4f);
                // Player 2 is turned 180 degrees about y to face player 1. Each racket sits 1.5
                // above its player.
                players[i].transform.rotation = Quaternion.Euler(0f, i * 180f, 0f);
                agents[i] = Host.Add<BadmintonAgent>(players[i], "shuttleRigid", shuttle);
                var racketObject = Host.Make($"Racket{i + 1}", players[i].transform, 0f, 1.5f, 0f);
                racketObject.AddComponent<Collider>();
                rackets[i] = Host.Add<Racket>(racketObject);
                // With the default keyboard option, both agents read the same horizontal axis. The
                // follow option takes observation 6, the shuttle's x, minus observation 0, the
                // player's x, times 4, clamped to -1..1. For example, a gap of 0.1 gives 0.4.
                if (options.Get("policy", "keyboard") == "follow")
                {
                    // Stands in for a trained model: moves toward the shuttle's x.
                    agents[i].policy = observations => new[] { Mathf.Clamp((observations[6] - observations[0]) * 4f, -1f, 1f) };
                }
            }
            Host.Add<RallyManager>(Host.Make("RallyManager", null, 0f, 0f, 0f),
                "shuttleTransform", shuttleObject.transform, "agentTransform1", players[0].transform, "agentTransform2", players[1].transform,
                "agent1", agents[0], "agent2", agents[1], "racket1", rackets[0], "racket2", rackets[1], "runTimeScale", 1f);
            Host.Begin();
        }

        /// <summary>
        /// One fixed step. A racket that the shuttle comes within reach of, on its way to that
        /// player, is hit and sends the shuttle back over the net to a random place.
        /// </summary>
        public void Step()
        {
            agents[0].Step();
            agents[1].Step();
            Host.Broadcast("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
            foreach (var racket in rackets)
            {
                var from = racket.transform.position;
                // A racket hits only when the shuttle is within reach and moving toward that
                // racket's side, or still along z. For example, the racket at z = -4 takes a
                // shuttle with negative z velocity. After the return, the shuttle moves away, so
                // the same racket does not hit it again on the next step.
                if (Vector3.Distance(shuttle.position, from) < reach && shuttle.velocity.z * from.z >= 0f)
                {
                    racket.gameObject.SendMessage("OnTriggerEnter", shuttle.GetComponent<Collider>());
                    hits++;
                    // The return is aimed at the mirrored z, a random x in -3..3 and the racket's
                    // height, arriving after flightTime. The upward term is the speed gravity
                    // removes over half the flight. For example, from (0, 1.5, -4) to (2, 1.5, 4)
                    // over 1 s with gravity -9.81, the velocity is (2, 4.905, 8).
                    float flightTime = Random.Range(0.7f, 1.3f);
                    var to = new Vector3(Random.Range(-3f, 3f), from.y, -from.z);
                    shuttle.velocity = (to - from) / flightTime + new Vector3(0f, -Physics.gravity.y * flightTime / 2f, 0f);
                }
            }
            Host.Broadcast("Update");
        }

        public static void Run(Options options)
        {
            var scene = new RallyScene(options);
            var agents = scene.agents;
            for (int i = 0; i < options.Int("steps", 6000); i++)
            {
                // These values are read before the step because an episode ending inside it clears
                // the cumulative reward. LastEpisodeReward minus the earlier value is then what
                // the agent gained in that final step.
                int rallies = agents[0].CompletedEpisodes;
                float before1 = agents[0].GetCumulativeReward();
                float before2 = agents[1].GetCumulativeReward();
                int hits = scene.hits;
                scene.Step();
                if (agents[0].CompletedEpisodes != rallies)
                {
                    // Only the first agent's episode count marks the end of a rally. The hit count
                    // restarts for the next rally.
                    scene.hits = 0;
                    Console.WriteLine($"rally {rallies + 1}: {hits} hits; agent 1 got {agents[0].LastEpisodeReward - before1} "
                        + $"(cumulative {agents[0].LastEpisodeReward}), agent 2 got {agents[1].LastEpisodeReward - before2} "
                        + $"(cumulative {agents[1].LastEpisodeReward}); next shuttle at {scene.shuttle.position}");
                }
            }
        }
    }
}
