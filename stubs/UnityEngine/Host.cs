// Plain stand-in for the Unity engine: the player loop (Awake, Start, FixedUpdate and the physics
// step, Update, coroutines, end of frame, destruction) and the few calls with which a host program
// builds a level and drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const float Step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pending = new List<Object>();
        static List<Routine> routines = new List<Routine>();
        internal static double time, fixedTime;
        internal static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public bool endOfFrame;
        }

        /// <summary>A prefab is kept out of the scene: it gets no calls and is found by no search.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Sets a serialized field by name, as the Inspector does.</summary>
        public static void Set(Object target, string field, object value)
        {
            FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, f.FieldType.IsPrimitive ? Convert.ChangeType(value, f.FieldType) : value);
        }

        /// <summary>Empties the scene and restarts the clock, as loading a level does.</summary>
        public static void Clear()
        {
            objects.Clear();
            pending.Clear();
            routines.Clear();
            time = fixedTime = frame = 0;
            Time.timeScale = 1;
            // Random restarts from the same fixed seed on each Clear, unlike Unity, which seeds it
            // differently on each run.
            Random.source = new System.Random(1);
        }

        /// <summary>Runs one frame of 0.02 s unscaled time, in Unity's order.</summary>
        public static void Frame()
        {
            frame++;
            // Every frame here advances exactly 0.02 s times timeScale, unlike Unity, where
            // deltaTime follows the real length of each frame.
            time += Step * Time.timeScale;
            Time.deltaTime = Step * Time.timeScale;
            // Only Awake, Start, FixedUpdate and Update are sent in this stub; unlike Unity, no
            // OnEnable, OnDisable, OnDestroy, LateUpdate, collision or trigger message is ever
            // called.
            Call(c => !c.awoken, c => c.awoken = true, "Awake");
            Call(c => !c.started, c => c.started = true, "Start");
            while (fixedTime + Step <= time + 1e-5)
            {
                fixedTime += Step;
                Time.deltaTime = Step;
                Call(c => c.started, null, "FixedUpdate");
                foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>())
                {
                    body.Move(Step);
                }
            }
            Time.deltaTime = Step * Time.timeScale;
            Call(c => c.started, null, "Update");
            Resume(r => !r.endOfFrame && r.frame < frame && time + 1e-5 >= r.until);
            Resume(r => r.endOfFrame);
            foreach (Object o in pending.ToList())
            {
                Remove(o);
            }
            pending.Clear();
        }

        internal static List<Component> Live() =>
            objects.Where(g => g.activeInHierarchy && !Root(g).prefab).SelectMany(g => g.components).ToList();

        static GameObject Root(GameObject g) => g.transform.parent is null ? g : Root(g.transform.parent.gameObject);

        /// <summary>Calls a message on each live script that passes the test, as long as its object stays active.</summary>
        static void Call(Func<Component, bool> due, Action<Component> mark, string message)
        {
            foreach (MonoBehaviour script in Live().OfType<MonoBehaviour>().Where(due).ToList())
            {
                if (script.gameObject.activeInHierarchy)
                {
                    mark?.Invoke(script);
                    Invoke(script, message);
                }
            }
        }

        /// <summary>An exception is logged and the frame goes on, as in Unity.</summary>
        static void Invoke(MonoBehaviour script, string message)
        {
            try
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Advance(new Routine { owner = owner, body = body });

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine routine in routines.Where(due).ToList())
            {
                routines.Remove(routine);
                if (routine.owner && routine.owner.gameObject.activeInHierarchy)
                {
                    Advance(routine);
                }
            }
        }

        /// <summary>Runs a coroutine to its next yield and files it by what it waits for.</summary>
        static void Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            object wait = routine.body.Current;
            routine.frame = frame;
            // Only WaitForEndOfFrame and WaitForSeconds are told apart here. Any other yielded
            // value, such as a nested coroutine or WaitForFixedUpdate, just waits one frame,
            // unlike Unity, which waits for the nested coroutine to finish or for the next fixed
            // step.
            routine.endOfFrame = wait is WaitForEndOfFrame;
            routine.until = wait is WaitForSeconds seconds ? time + seconds.seconds : 0;
            routines.Add(routine);
        }

        static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    Remove(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Copies a prefab with its children and components. Field values are copied, and those that
        /// point into the prefab point at the copy's own parts. The copy is awoken at once.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied, including private fields that are not serialized.
                        // Only single references and arrays are remapped into the copy. Unity
                        // copies only serialized fields and also remaps references held in lists.
                        f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
                    }
                }
            }
            Call(c => map.ContainsValue(c), c => c.awoken = true, "Awake");
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            copy.transform.local = original.transform.local;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                var part = (Component)Activator.CreateInstance(c.GetType());
                part.gameObject = copy;
                part.name = copy.name;
                copy.components.Add(part);
                map[c] = part;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            if (value is Object[] array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Map(array[i], map), i);
                }
                return copy;
            }
            return value;
        }
    }
}
