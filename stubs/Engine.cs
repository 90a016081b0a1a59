// Stand-in for the engine's part of running the scripts: the scene table, frames, Start and Update,
// trigger contacts, coroutines and repeating invokes. Methods such as Start, Update and
// OnTriggerEnter are private in the scripts and are called by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Each scene's name and the code that builds its objects.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The scene loaded last.</summary>
        public static string scene;
        /// <summary>Game time in seconds.</summary>
        public static double time;
        public static List<GameObject> objects = new List<GameObject>();
        internal static string next;
        static List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
        }

        /// <summary>Plays one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            if (next != null)
            {
                objects.Clear();
                routines.Clear();
                scene = next;
                next = null;
                scenes[scene]();
            }
            time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            // A CharacterController within one unit of another collider touches it, once a contact.
            foreach (CharacterController controller in Active<CharacterController>())
            {
                foreach (Collider other in Active<Collider>())
                {
                    if (other.gameObject == controller.gameObject)
                    {
                        continue;
                    }
                    if (Vector3.Distance(controller.transform.position, other.transform.position) > 1)
                    {
                        controller.touching.Remove(other);
                    }
                    else if (controller.touching.Add(other))
                    {
                        foreach (MonoBehaviour behaviour in controller.gameObject.components.OfType<MonoBehaviour>())
                        {
                            Call(behaviour, "OnTriggerEnter", other);
                        }
                    }
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.due <= time && objects.Contains(routine.owner.gameObject))
                {
                    Step(routine);
                }
            }
        }

        /// <summary>Runs the routine up to its first yield at once; WaitForSeconds counts game time.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        internal static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                routine.due = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(routine);
            }
        }

        static List<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
    }
}
