// Stand-in for the game engine (UnityEngine), which can't be had here: the built-in components,
// materials and input, plainly: a rigidbody without gravity or collisions, an animator that keeps
// its parameters, no rendering.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Collider : Behaviour
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    /// <summary>Force modes turn into velocity, velocity into position each fixed step; the mass and inertia are 1.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        static Vector3 Change(Vector3 amount, ForceMode mode)
        {
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? amount * Time.fixedDeltaTime : amount;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(transform.rotation * torque, mode);
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        internal void Step(float deltaTime)
        {
            transform.position += velocity * deltaTime;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>Keeps what SetTrigger and SetFloat set; there is no state machine.</summary>
    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public bool GetBool(string name) { return triggers.Contains(name); }
        public float GetFloat(string name) { return floats.GetValueOrDefault(name); }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { name = shader.name; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { return floats.GetValueOrDefault(nameID); }
    }

    public class Shader : Object
    {
        static readonly string[] builtIn = { "Standard", "Unlit/Color", "Sprites/Default", "Hidden/Internal-MotionVectors" };
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>The engine's built-in shaders only; null for any other name.</summary>
        public static Shader Find(string name) { return System.Array.IndexOf(builtIn, name) >= 0 ? new Shader { name = name } : null; }

        public static int PropertyToID(string name)
        {
            return ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.HeldKeys.Contains(key); }
        public static string[] GetJoystickNames() { return EngineHost.JoystickNames; }
    }

    public static class Application
    {
        static string m_DataPath;

        /// <summary>Assets under the current folder unless the host sets another.</summary>
        public static string dataPath
        {
            get { return m_DataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
            set { m_DataPath = value; }
        }
    }
}
