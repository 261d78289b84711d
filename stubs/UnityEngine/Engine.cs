// Stand-in for the Unity engine: the world of live objects and the frame loop, with the clock and
// the keys. The host drives it through Engine.Frame and Input.Press / Input.Release.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Every live GameObject, children included. Prefabs are kept out of it.</summary>
        public static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        /// <summary>Starts from an empty world with the clock, keys and scene request cleared.</summary>
        public static void Reset()
        {
            world.Clear();
            destroyed.Clear();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.Reset();
            SceneManager.sceneAsked = null;
        }

        /// <summary>
        /// Runs one frame of the given seconds: Start for scripts new to the world, rigidbody motion,
        /// Update on every script, then the destroyed objects leave.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Input.NextFrame();
            var live = world.ToList();
            var behaviours = live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var body in live.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                var step = body.velocity * Time.deltaTime;
                var frozen = body.constraints;
                body.transform.position = body.transform.position + new Vector3(
                    frozen.HasFlag(RigidbodyConstraints.FreezePositionX) ? 0 : step.x,
                    frozen.HasFlag(RigidbodyConstraints.FreezePositionY) ? 0 : step.y,
                    frozen.HasFlag(RigidbodyConstraints.FreezePositionZ) ? 0 : step.z);
            }
            foreach (var behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            RemoveDestroyed();
        }

        /// <summary>Takes the destroyed objects, with their children, out of the world.</summary>
        public static void RemoveDestroyed()
        {
            foreach (var gameObject in destroyed)
            {
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
                Leave(gameObject);
            }
            destroyed.Clear();
        }

        /// <summary>Takes the object and its children out of the world, as a prefab is kept.</summary>
        public static void Leave(GameObject gameObject)
        {
            world.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Leave(child.gameObject);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        A,
        D,
        L,
        P,
        Mouse0
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True only in the frame after the press.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
        }
    }
}
