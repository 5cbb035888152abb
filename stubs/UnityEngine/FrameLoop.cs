// The engine stand-in's own frame loop, which the host calls in place of the engine's player
// loop: Start, FixedUpdate, Update, OnGUI for queued input, due Invokes, then destroys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Event> events = new List<Event>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal class Pending
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public readonly float due;

            public Pending(MonoBehaviour target, string method, float due)
            {
                this.target = target;
                this.method = method;
                this.due = due;
            }
        }

        /// <summary>One step of 0.02 s of game time.</summary>
        public static void Step()
        {
            // Each step runs exactly one FixedUpdate and one Update at a fixed time increment, and
            // sends no LateUpdate. Unity's loop runs FixedUpdate zero or more times per frame and
            // sends LateUpdate after Update.
            Time.time += Time.step;
            StartPending();
            Send("FixedUpdate");
            Send("Update");
            foreach (Event e in events.ToArray())
            {
                Event.current = e;
                // OnGUI runs once per queued mouse event only. Unity also sends Layout and Repaint
                // events every frame.
                Send("OnGUI");
            }
            events.Clear();
            Event.current = null;
            RunDueInvokes();
            EndFrame();
        }

        public static void QueueMouse(EventType type, Vector2 position)
        {
            events.Add(new Event { type = type, mousePosition = position });
        }

        /// <summary>The contact reaches the behaviours of the object as OnCollisionEnter.</summary>
        public static void Contact(GameObject target, Collider other)
        {
            StartPending();
            var collision = new Collision(other);
            // Only the target's behaviours get the message, and no Rigidbody or physics is needed.
            // Unity sends OnCollisionEnter to scripts on both objects of a contact.
            foreach (Component component in target.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    Call(behaviour, "OnCollisionEnter", collision);
                }
            }
        }

        /// <summary>The colliders of active scene objects that a contact may touch.</summary>
        public static List<Collider> Colliders(string tag)
        {
            var found = new List<Collider>();
            foreach (GameObject go in objects)
            {
                Collider collider = go.GetComponent<Collider>();
                if (collider != null && collider.enabled && go.tag == tag && go.activeInHierarchy)
                {
                    found.Add(collider);
                }
            }
            return found;
        }

        /// <summary>Destroys what was destroyed this frame.</summary>
        public static void EndFrame()
        {
            foreach (Object obj in pendingDestroy.ToArray())
            {
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                    go.transform.parent = null;
                }
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
                else if (obj != null)
                {
                    obj.destroyed = true;
                }
            }
            pendingDestroy.Clear();
            behaviours.RemoveAll(b => b.destroyed);
        }

        private static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                DestroyTree(child.gameObject);
            }
        }

        private static void StartPending()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, message);
                }
            }
        }

        private static void RunDueInvokes()
        {
            List<Pending> due = invokes.FindAll(p => p.due <= Time.time + 0.0001f);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Pending pending in due)
            {
                invokes.Remove(pending);
                if (!pending.target.destroyed)
                {
                    Call(pending.target, pending.method);
                }
            }
        }

        private static void Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = Method(target.GetType(), name, args.Length);
            if (method != null)
            {
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    // The script's exception reaches the host with its own stack. Unity logs such
                    // exceptions and goes on with the frame.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>The message's method on the type or its bases, private ones included.</summary>
        private static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameters)
                        {
                            found = m;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }
    }
}
