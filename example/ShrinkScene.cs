/*
 * Serves a shuttle with the shooter and flies it until it falls below the ground, printing each
 * serve's start and landing point. The constructor wires the shooter to a shuttle under gravity.
 * Run shoots a set number of serves and follows each with Fly.
 */
using System;
using Badminton_Evolutionary;
using Badminton_Shrink;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The shuttle shooter with its shuttle.
    /// </summary>
    public class ShrinkScene
    {
        public ShuttleShooter shooter;
        public ShuttleBehavior shuttle;

        public ShrinkScene(Options options)
        {
            Host.NewScene(options);
            var shuttleObject = Host.Make("Shuttle", null, 0f, 1f, 0f, "Shuttle");
            shuttle = Host.Add<ShuttleBehavior>(shuttleObject, "rigid", Host.Body(shuttleObject, true));
            shooter = Host.Add<ShuttleShooter>(Host.Make("Shooter", null, 0f, 0f, 0f), "shuttle", shuttle);
            Host.Begin();
        }

        /// <summary>
        /// Flies the shuttle until it is below the ground, at most maxSteps fixed steps.
        /// </summary>
        public int Fly(int maxSteps)
        {
            int step = 0;
            // Flight stops once the shuttle is below y = 0 or after maxSteps steps, and a shuttle
            // already below ground gives 0. Only Update is broadcast between physics steps.
            while (step < maxSteps && shuttle.transform.position.y >= 0f)
            {
                Physics.Simulate(Time.fixedDeltaTime);
                Host.Broadcast("Update");
                step++;
            }
            return step;
        }

        public static void Run(Options options)
        {
            var scene = new ShrinkScene(options);
            // serve defaults to random, and any other value uses the fixed serve. side defaults to
            // positive and goes to either shoot method.
            bool random = options.Get("serve", "random") == "random";
            bool positive = options.Get("side", "positive") == "positive";
            for (int i = 1; i <= options.Int("serves", 3); i++)
            {
                if (random)
                {
                    scene.shooter.ShootShuttle_2d_Random(positive);
                }
                else
                {
                    scene.shooter.ShootShuttle_2d_Fixed(positive);
                }
                Console.WriteLine($"serve {i}: from {scene.shuttle.transform.position} at {scene.shuttle.Rigid.velocity}");
                // The landing is printed even when the step limit ends the flight first.
                int steps = scene.Fly(options.Int("steps", 500));
                Console.WriteLine($"serve {i}: landed at {scene.shuttle.LandPosition} after {steps} steps");
            }
        }
    }
}
