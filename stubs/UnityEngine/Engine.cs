// Stand-in for Unity: the engine's own part, which Unity keeps to itself. It holds the loaded scene, sends
// the scripts their messages, runs the frames and copies prefabs. The public members here are the
// stand-in's own, for the program that plays the scenes: SetScenes, Frame, SetAxis, PressKey and Prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float resumeAt;
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static (string name, Action build)[] scenes = new (string, Action)[0];
        internal static int activeScene = -1, pendingScene = -1;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static float time;
        static int loading;

        /// <summary>Stand-in's own: the scenes in build order, each with the code that builds it.</summary>
        public static void SetScenes(params (string name, Action build)[] buildOrder)
        {
            scenes = buildOrder;
        }

        /// <summary>Stand-in's own: an axis value for the next frame only.</summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>Stand-in's own: a key pressed down in the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>Stand-in's own: keeps the object out of the scene until Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject original)
        {
            original.prefab = true;
            return original;
        }

        /// <summary>
        /// Stand-in's own: runs one frame. Start for new scripts, Update, coroutines, motion and triggers,
        /// then deferred Destroy and a pending scene load. Returns whether a scene was loaded.
        /// </summary>
        public static bool Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            MonoBehaviour[] starting;
            while ((starting = Behaviours().Where(b => b.awoken && !b.started && Live(b)).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour b in starting.Where(Live))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                if (Live(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in coroutines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(r);
                }
                else if (coroutines.Contains(r) && time >= r.resumeAt)
                {
                    Step(r);
                }
            }
            // Unlike Unity, this stub gives bodies no gravity and no collisions: the velocity only
            // moves the position and then decays.
            foreach (Rigidbody body in Active<Rigidbody>().Where(b => b.constraints == RigidbodyConstraints.None))
            {
                // No script setting it again, the velocity slows to a stop within about a second.
                body.transform.position += body.velocity * deltaTime;
                body.velocity = body.velocity.magnitude < 0.1f ? Vector3.zero : body.velocity * Math.Max(0, 1 - 5 * deltaTime);
            }
            foreach (NavMeshAgent agent in Active<NavMeshAgent>().Where(a => a.enabled))
            {
                agent.Walk(deltaTime);
            }
            Triggers();
            foreach (Object obj in destroying.ToArray())
            {
                Remove(obj);
            }
            destroying.Clear();
            axes.Clear();
            keys.Clear();
            if (pendingScene < 0)
            {
                return false;
            }
            Load(pendingScene);
            return true;
        }

        static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        static bool Live(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static T[] Active<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
        }

        static void Load(int index)
        {
            pendingScene = -1;
            foreach (GameObject g in objects.ToArray())
            {
                Remove(g);
            }
            coroutines.Clear();
            touching.Clear();
            activeScene = index;
            loading++;
            scenes[index].build();
            loading--;
            foreach (Component c in components.ToArray())
            {
                Awaken(c);
            }
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                foreach (Component part in g.components.ToArray())
                {
                    Remove(part);
                }
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
        }

        internal static Component Add(GameObject owner, Component c)
        {
            c.owner = owner;
            owner.components.Add(c);
            components.Add(c);
            Awaken(c);
            return c;
        }

        /// <summary>Awake the first time a script is active in the hierarchy, OnEnable each time.</summary>
        static void Awaken(Component c)
        {
            if (loading > 0 || !(c is MonoBehaviour b) || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled)
            {
                Send(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject g)
        {
            if (g.activeInHierarchy)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Awaken(c);
                }
                foreach (Transform child in g.transform.children.ToArray())
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                messages[(b.GetType(), message)] = method = b.GetType().GetMethod(message, Members);
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, string name, object value)
        {
            var body = (IEnumerator)owner.GetType().GetMethod(name, Members).Invoke(owner, new[] { value });
            var routine = new Routine { owner = owner, name = name, body = body };
            coroutines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            try
            {
                if (r.body.MoveNext())
                {
                    // Only WaitForSeconds delays a coroutine in this stub; any other yielded
                    // value, including a nested coroutine, resumes it next frame, whereas Unity
                    // waits for a nested coroutine to finish.
                    r.resumeAt = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            coroutines.Remove(r);
        }

        /// <summary>A trigger that starts to overlap another collider sends OnTriggerEnter to its object's scripts.</summary>
        static void Triggers()
        {
            Collider[] colliders = Active<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Unlike Unity, this stub sends OnTriggerEnter only to the trigger's own object, needs
            // no Rigidbody on either collider, and never sends OnTriggerStay or OnTriggerExit.
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject && c.Overlaps(trigger)))
                {
                    now.Add((trigger, other));
                }
            }
            foreach ((Collider trigger, Collider other) in now.Except(touching).ToArray())
            {
                foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (Live(b) && other.gameObject.activeInHierarchy)
                    {
                        Send(b, "OnTriggerEnter", other);
                    }
                }
            }
            touching = now;
        }

        /// <summary>Copies the object, its children and their components; references into the copied hierarchy point at the copies.</summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            loading++;
            GameObject copy = CopyTree(original.transform, null, copies).gameObject;
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // This stub copies every field that is not readonly and not marked
                    // NonSerialized, private ones included; Unity copies only public and
                    // [SerializeField] fields.
                    foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly).Where(f => !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !f.IsInitOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            loading--;
            Activate(copy);
            return copy;
        }

        static Transform CopyTree(Transform original, Transform parent, Dictionary<Object, Object> copies)
        {
            var g = new GameObject(original.gameObject.name) { layer = original.gameObject.layer, tag = original.gameObject.tag };
            g.SetActive(original.gameObject.activeSelf);
            g.transform.SetParent(parent);
            g.transform.localPosition = original.localPosition;
            g.transform.rotation = original.rotation;
            copies[original.gameObject] = g;
            copies[original] = g.transform;
            foreach (Component c in original.gameObject.components.Where(c => !(c is Transform)))
            {
                copies[c] = Add(g, (Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original.children)
            {
                CopyTree(child, g.transform, copies);
            }
            return g.transform;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out Object copy))
            {
                return copy;
            }
            if (value is Object[] array)
            {
                var copied = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied[i] = (Object)Remap(array[i], copies);
                }
                return copied;
            }
            return value;
        }
    }
}
