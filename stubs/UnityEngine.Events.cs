// Stand-in for UnityEngine.Events and UnityEngine.InputSystem: only the members that src/ and the
// host (example/) use. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> call) => listeners.Add(call);

        public void Invoke(T arg)
        {
            foreach (var call in listeners.ToArray())
            {
                call(arg);
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class StickControl
    {
        // The stick's position, which the host sets in place of a device.
        public Vector2 value;

        public Vector2 ReadValue() => value;
    }

    public class Gamepad
    {
        // Null until the host plugs a gamepad in.
        public static Gamepad current;

        public StickControl leftStick = new StickControl();
        public StickControl rightStick = new StickControl();
    }
}
