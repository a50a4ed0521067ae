// The host's part, as Unity plays it with a scene file: it creates the objects, sets the
// inspector's values, sends the start messages and runs the loop. Contacts are each scene's own.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Example
{
    public static class Host
    {
        /// <summary>
        /// Clears the last scene and takes the inputs that every scene shares: the random seed
        /// and the held keyboard axes.
        /// </summary>
        public static void NewScene(Options options)
        {
            GameObject.all.Clear();
            Gamepad.current = null;
            Time.timeScale = 1f;
            Time.deltaTime = Time.fixedDeltaTime;
            Random.InitState(options.Int("seed", 1));
            Input.axes["Horizontal"] = options.Float("h", 0f);
            Input.axes["Vertical"] = options.Float("v", 0f);
        }

        public static GameObject Make(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
        {
            var gameObject = new GameObject(name) { tag = tag };
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = new Vector3(x, y, z);
            return gameObject;
        }

        /// <summary>
        /// Adds a component and sets its serialized fields, given as name and value pairs.
        /// </summary>
        public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
        {
            var component = gameObject.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .SetValue(component, fields[i + 1]);
            }
            return component;
        }

        public static Rigidbody Body(GameObject gameObject, bool useGravity, bool isKinematic = false)
        {
            var body = gameObject.AddComponent<Rigidbody>();
            body.useGravity = useGravity;
            body.isKinematic = isKinematic;
            return body;
        }

        public static void Broadcast(string message, object value = null)
        {
            foreach (var gameObject in GameObject.all.ToArray())
            {
                gameObject.SendMessage(message, value);
            }
        }

        public static void Begin()
        {
            Broadcast("Awake");
            Broadcast("OnEnable");
            Broadcast("Start");
        }
    }

    /// <summary>
    /// The command line's key=value inputs.
    /// </summary>
    public class Options
    {
        readonly Dictionary<string, string> values;

        public Options(IEnumerable<string> args)
        {
            values = args.Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        }

        public string Get(string key, string fallback) => values.TryGetValue(key, out var v) ? v : fallback;
        public float Float(string key, float fallback) => float.Parse(Get(key, fallback.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        public int Int(string key, int fallback) => (int)Float(key, fallback);

        public float[] Floats(string key) =>
            values.TryGetValue(key, out var v) ? v.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
    }
}
