// Plain stand-in of the Unity engine's objects and components (Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour, RequireComponent): only the members that src/ and the
// other stubs call. Own code, written from those callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>As in the engine, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>The object (with its children) or component goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            FrameLoop.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// No Awake or OnEnable runs on the copies, unlike Unity, which calls them during
        /// Instantiate for an active result. The copies' Start comes with the next frame step.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Attach(component.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>
        /// Public fields are copied as the engine's serialization would (delegates are not), with
        /// references into the copied hierarchy pointing at the copies; private fields start fresh.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    object value = field.GetValue(from);
                    Object mapped;
                    if (value is Object o && map.TryGetValue(o, out mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(to, value);
                }
            }
            to.CopyState(from);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        private readonly Transform trans;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            trans = (Transform)Attach(typeof(Transform));
            FrameLoop.objects.Add(this);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        /// <summary>Active itself and under active parents, in the scene rather than among the assets.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed)
                {
                    return false;
                }
                Transform parent = trans.parent;
                return parent == null ? !asset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity also calls OnEnable or OnDisable on the affected
            // behaviours.
            active = value;
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T one && !component.destroyed)
                {
                    found.Add(one);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Also adds what the type's RequireComponent attributes name, when missing.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                bool present = false;
                foreach (Component component in components)
                {
                    present |= require.type.IsInstanceOfType(component) && !component.destroyed;
                }
                if (!present)
                {
                    AddComponent(require.type);
                }
            }
            return Attach(type);
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                FrameLoop.behaviours.Add(behaviour);
            }
            return component;
        }

        /// <summary>Active objects of the scene only, by a path of names such as "Battle/Ball".</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject root in FrameLoop.objects)
            {
                if (root.transform.parent != null || root.name != names[0] || !root.activeInHierarchy)
                {
                    continue;
                }
                Transform current = root.transform;
                for (int i = 1; i < names.Length && current != null; i++)
                {
                    current = current.Find(names[i]);
                    if (current != null && !current.gameObject.activeSelf)
                    {
                        current = null;
                    }
                }
                if (current != null)
                {
                    return current.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        /// <summary>Copies the stand-in's own state (kept outside public fields) on Instantiate.</summary>
        protected internal virtual void CopyState(Component source)
        {
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local values.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity's parent setter instead keeps the world position and recomputes the local
                // values.
                if ((object)parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if ((object)value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        /// <summary>The parents' local positions added up.</summary>
        public Vector3 position
        {
            // Parents' rotation and scale are ignored here, unlike Unity, where a child's world
            // position goes through them; with no rotation or scale anywhere the two agree.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name.</summary>
        public Transform Find(string childName)
        {
            // Unlike Unity's Transform.Find, a name with slashes is not read as a path, so "A/B"
            // matches only a child literally named that.
            foreach (Transform child in children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        public void Translate(Vector3 translation)
        {
            // Adds to the local position with no regard to rotation, whereas Unity's Translate
            // moves along the object's own axes by default.
            localPosition += translation;
        }

        public void Rotate(Vector3 eulers)
        {
            // Euler angles are simply summed and may leave 0 to 360, unlike Unity, whose
            // localEulerAngles reads back within that range.
            localEulerAngles += eulers;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Only offsets by the world position; Unity's TransformPoint also applies rotation and
            // scale.
            return position + point;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here; in Unity, enabled is a property whose change calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the named method after the given seconds of game time, unless destroyed first.</summary>
        public void Invoke(string methodName, float time)
        {
            FrameLoop.invokes.Add(new FrameLoop.Pending(this, methodName, Time.time + time));
        }
    }
}
