// Stand-in for the Unity engine's player loop: the host-side calls that a program doing Unity's part uses
// (run one frame, reset to an empty scene, put resources and asset bundles in place, set the input axes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<GameObject> keptOnLoad = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        // Stand-ins that do their work once a frame (LeanTween, the BLE radio) and clear their state on Reset.
        internal static event Action FrameTick;
        internal static event Action Cleared;

        // The host's files: Resources paths and the urls that WWW reads.
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        public static readonly Dictionary<string, AssetBundle> Urls = new Dictionary<string, AssetBundle>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly List<string> LoadedScenes = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<Component> LiveComponents => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

        public static bool SurvivesSceneLoad(GameObject gameObject) => keptOnLoad.Contains(gameObject);

        /// <summary>
        /// Runs one frame: time, Start, Update, the stand-ins' tick, due Invoke calls, coroutines, OnGUI,
        /// then the frame's Destroy calls.
        /// </summary>
        public static void Frame(float step = 1f / 30f)
        {
            frameCount++;
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += step;

            // Only Awake, Start, Update, OnGUI, OnDestroy and methods passed to Invoke are called
            // by name here, so Unity's other messages, such as LateUpdate, FixedUpdate, OnEnable
            // and OnDisable, never run.
            foreach (MonoBehaviour behaviour in Active())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in Active().Where(b => b.started))
            {
                Call(behaviour, "Update");
            }
            FrameTick?.Invoke();
            foreach (var invoke in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner)
                {
                    Call(invoke.owner, invoke.method);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                // Deactivating the owner's object does not stop its coroutine here, unlike Unity,
                // which stops an object's coroutines when it is deactivated; only a destroyed
                // owner or StopCoroutine ends one early.
                if (!coroutine.owner)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.yieldFrame < frameCount && IsOver(coroutine) && coroutines.Contains(coroutine))
                {
                    Step(coroutine);
                }
            }
            foreach (MonoBehaviour behaviour in Active().Where(b => b.started))
            {
                // OnGUI runs once per frame here, while Unity calls it several times a frame, once
                // per GUI event.
                Call(behaviour, "OnGUI");
            }
            foreach (Object obj in pendingDestroy.ToList())
            {
                DestroyNow(obj);
            }
            pendingDestroy.Clear();
        }

        /// <summary>
        /// An empty scene with every stand-in's state cleared; OnDestroy does not run.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            keptOnLoad.Clear();
            Resources.Clear();
            Urls.Clear();
            Axes.Clear();
            LoadedScenes.Clear();
            PlayerPrefs.ints.Clear();
            QuitRequested = false;
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Screen.dpi = 0;
            Application.dataPath = string.Empty;
            Cleared?.Invoke();
        }

        // An exception in the app's code is logged and the frame goes on, as in Unity.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static List<MonoBehaviour> Active() => behaviours.Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList();

        // Lifecycle methods are found by name, whatever their access, in the class or its bases.
        static object Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            try
            {
                return method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Awake runs the first time a component's object is active in the hierarchy.
        internal static void Awaken(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken && !behaviour.destroyed && gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitFor = coroutine.routine.Current;
            coroutine.yieldFrame = frameCount;
            if (coroutine.waitFor is WaitForSeconds wait)
            {
                coroutine.waitUntil = Time.time + wait.seconds;
            }
        }

        static bool IsOver(Coroutine coroutine)
        {
            switch (coroutine.waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= coroutine.waitUntil;
                case Coroutine other: return other.done;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(DestroyNow);
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
                gameObject.destroyed = gameObject.transform.destroyed = true;
                return;
            }
            if (obj is MonoBehaviour behaviour)
            {
                if (behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy");
                }
                behaviours.Remove(behaviour);
            }
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        // Instantiate: the object with its children and components, its serialized fields copied and
        // every reference into the copied hierarchy pointed at the copy; then Awake on the copy.
        internal static GameObject Clone(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Transform transform)
                {
                    ((Transform)pair.Value).CopyFrom(transform);
                }
                else if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            copy.active = original.active;
            Awaken(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, while Unity's Instantiate adds "(Clone)" to it.
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = false;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.active = child.gameObject.active;
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // Unity's serialized fields: public ones not marked NonSerialized, and those marked SerializeField.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields are copied too here, while Unity does not serialize
                    // readonly fields.
                    if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute))) || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !(value is Delegate))
            {
                object newValue = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, newValue, value.GetType(), map);
                return newValue;
            }
            return value;
        }
    }
}
