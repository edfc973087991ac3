// Stand-in for the Unity engine (not rebuilt): scene objects, components, transforms and the frame
// loop, with only the members that the scripts in src/ and the start in example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object equals null and tests false, as in Unity.
        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned here; a component passed in fails the cast, while Unity
        /// also instantiates components.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            GameObject go = (GameObject)(Object)original;
            return (T)(Object)go.Clone(null, go.transform.position);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            GameObject clone = ((GameObject)(Object)original).Clone(parent, position);
            clone.transform.rotation = rotation;
            return (T)(Object)clone;
        }

        // The object goes at the end of the frame.
        public static void Destroy(Object obj) {
            // Only GameObjects can be destroyed here; Unity's Destroy also takes a single
            // component.
            GameObject.doomed.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return GameObject.live.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        internal static List<GameObject> live = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        // A RectTransform among the types makes the object a UI object.
        public GameObject(string name, params Type[] components) {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components) {
                if (!typeof(Transform).IsAssignableFrom(type)) {
                    AddComponent(type);
                }
            }
            live.Add(this);
        }

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method on every script of this object; an exception is printed, as in Unity.
        public void SendMessage(string methodName, object value = null) {
            // A script with no such method is passed over silently here; Unity's default options
            // log an error when no receiver is found.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) {
                b.Call(methodName, value);
            }
        }

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => live.Where(g => g.tag == tag).ToArray();

        // A clone gets new components with the original's public fields; private ones start fresh.
        internal GameObject Clone(Transform parent, Vector3 position) {
            // Child objects are not cloned here, while Unity copies the whole hierarchy, including
            // private fields marked for serialization.
            GameObject clone = new GameObject(name + "(Clone)", components.Select(c => c.GetType()).ToArray());
            clone.tag = tag;
            for (int i = 1; i < components.Count; i++) {
                foreach (FieldInfo f in components[i].GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                    f.SetValue(clone.components[i], f.GetValue(components[i]));
                }
            }
            clone.transform.localScale = transform.localScale;
            clone.transform.SetParent(parent, false);
            clone.transform.position = position;
            return clone;
        }

        internal static void Unload(IEnumerable<GameObject> objects) {
            foreach (GameObject g in objects.ToList()) {
                live.Remove(g);
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // World position = parent's world position + localPosition.
    public class Transform : Component {
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; }
        public Transform parent { get; private set; }

        public Vector3 position {
            // Parent rotation and scale are ignored here, unlike Unity.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 world = position;
            this.parent = parent;
            if (worldPositionStays) {
                position = world;
            }
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        // Runs the routine up to its first yield.
        public void StartCoroutine(IEnumerator routine) {
            // The stub never resumes the routine, so code after its first yield does not run;
            // Unity resumes it each frame.
            routine.MoveNext();
        }

        internal void Call(string method, object value = null) {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public class Camera : Component {
        public float orthographicSize = 5;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        // Screen pixels to world units through an orthographic camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Sprite : Object {
    }

    // The stand-in's own (not Unity's API): the player's frame loop, which the start drives.
    public static class PlayerLoop {
        public static void RunFrame() {
            SceneManagement.SceneManager.LoadPending();
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in scripts.Where(s => !s.started)) {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in scripts) {
                b.Call("Update");
            }
            GameObject.Unload(GameObject.doomed);
            GameObject.doomed.Clear();
        }
    }
}
