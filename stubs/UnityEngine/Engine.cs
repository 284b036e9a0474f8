// Stand-in for the Unity engine's player loop: messages by reflection, frames, coroutines,
// deferred destruction and Instantiate's cloning of serialized fields. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated frame loop over the live objects. Step sends Start once, then Update, then
    /// advances ready coroutines, and last destroys everything queued. Instantiate clones a whole
    /// hierarchy and points references between the cloned objects at the matching clones.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Calls a message method declared on the type or a base, any access level.</summary>
        internal static void Send(Object target, string message)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    method = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                // The return value is dropped. A Start that returns IEnumerator therefore never
                // runs as a coroutine here, unlike Unity, which starts it as one.
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // The exception escapes through Step and skips every later behaviour that frame,
                // unlike Unity, which logs a failing message and goes on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Component CreateComponent(Type type, GameObject owner)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = owner;
            InitSerialized(component, 0);
            owner.components.Add(component);
            return component;
        }

        internal static ScriptableObject CreateAsset(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            InitSerialized(asset, 0);
            return asset;
        }

        internal static void Load(ScriptableObject asset)
        {
            Send(asset, "Awake");
            Send(asset, "OnEnable");
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
            {
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
            }
        }

        /// <summary>Brings every behaviour under the object up to date with its active state.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (var g in Hierarchy(root).ToList())
            {
                foreach (var behaviour in g.components.OfType<Behaviour>().ToList()) behaviour.RefreshState();
            }
        }

        // ---- serialized fields ----

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return IsPlainSerializable(t);
        }

        static bool IsPlainSerializable(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Serialized arrays, lists, strings and plain classes start empty, not null, as
        /// Unity deserializes them.</summary>
        static void InitSerialized(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t == typeof(string)) f.SetValue(target, "");
                else if (!t.IsValueType && IsPlainSerializable(t))
                {
                    var value = Activator.CreateInstance(t, true);
                    InitSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Transform parent, bool setPosition, Vector3 position) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object to instantiate is null or not a GameObject or component.");

            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.transform.parentValue = parent;
            parent?.children.Add(clone.transform);
            if (setPosition) clone.transform.position = position;
            Refresh(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform);
            clone.activeSelfValue = source.activeSelfValue;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components.Where(x => !(x is Transform)))
            {
                map[component] = CreateComponent(component.GetType(), clone);
            }
            foreach (var child in source.transform.children)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentValue = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>References into the cloned hierarchy point to the matching clone; arrays, lists
        /// and plain serializable objects are copied.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || type == typeof(string)) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        // ---- frames and destruction ----

        internal static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            var behaviours = objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
            {
                if (b.onEnableCalled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Step never sends FixedUpdate or LateUpdate, which Unity calls every frame.
            foreach (var b in behaviours)
            {
                if (b.started && b.onEnableCalled && !b.destroyed) Send(b, "Update");
            }
            foreach (var b in behaviours)
            {
                foreach (var coroutine in b.coroutines.ToList())
                {
                    if (coroutine.Ready()) coroutine.Advance();
                }
            }
            Input.EndFrame();
            FlushDestroyed();
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = Hierarchy(go).ToList();
                go.activeSelfValue = false;
                Refresh(go);
                foreach (var b in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken) Send(b, "OnDestroy");
                }
                foreach (var g in tree)
                {
                    foreach (var component in g.components) component.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour b)
                {
                    b.StopAllCoroutines();
                    if (b.onEnableCalled)
                    {
                        b.onEnableCalled = false;
                        Send(b, "OnDisable");
                    }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                // Nothing here stops a Transform from being destroyed and removed from its object,
                // unlike Unity, which refuses to destroy a Transform.
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }
}
