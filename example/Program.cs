/*
 * Entry point: the first argument names a scene, and that scene's Run receives the remaining
 * key=value arguments as Options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Example
{
    public static class Program
    {
        static readonly Dictionary<string, Action<Options>> scenes = new Dictionary<string, Action<Options>>
        {
            ["shrink"] = ShrinkScene.Run,
            ["evolutionary"] = EvolutionaryScene.Run,
            ["rover"] = RoverScene.Run,
            ["rally"] = RallyScene.Run,
        };

        public static int Main(string[] args)
        {
            // A missing or unknown scene name prints the scene names and exits with 2. A finished
            // run exits with 0.
            if (args.Length == 0 || !scenes.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: <scene> [key=value ...]; scenes: " + string.Join(", ", scenes.Keys));
                return 2;
            }
            scenes[args[0]](new Options(args.Skip(1)));
            return 0;
        }
    }
}
