// Stand-in for Unity's Object (Unity null, Destroy, DontDestroyOnLoad, Instantiate with reference remapping), Debug and the script attributes.
#pragma warning disable SYSLIB0050 // the serialization flags are what Unity goes by
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int m_Id = ++s_nextId;       // creation order
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name = "";

        internal static int LastId => s_nextId;
        internal static int NewId() => ++s_nextId;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && m_Destroyed);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroys.Add((obj, Time.s_time));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // On a child object this marks the root of its hierarchy without any message, whereas
            // Unity warns that DontDestroyOnLoad only works for root GameObjects.
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Clone(original, parent, worldPositionStays, null, null);

        /// <summary>First component of type T on an active scene object (creation order).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Find(typeof(T))) return (T)o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T)).ConvertAll(o => (T)o).ToArray();

        internal static List<Object> Find(Type type)
        {
            var result = new List<Object>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.m_Destroyed || !go.IsLive) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result;
        }
    }

    /// <summary>Makes the copy of an object tree that Instantiate returns.</summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // MemberwiseClone makes a shallow copy: the clone shares the original's lists,
                // arrays and nested class instances and keeps its non-serialized fields. Unity's
                // Instantiate of such an object copies its serialized data into new instances
                // instead.
                var copy = (Object)typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.m_Id = Object.NewId(); copy.m_Destroyed = false; copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(srcRoot, null, map, pairs);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map, 0);
            root.name = srcRoot.name + "(Clone)";

            Transform st = srcRoot.transform, rt = root.transform;
            Vector3 wp = position ?? st.position;
            Quaternion wr = rotation ?? st.rotation;
            if (parent != null)
            {
                rt.m_Parent = parent; parent.m_Children.Add(rt);
                if (worldStays || position.HasValue)
                {
                    rt.position = wp; rt.rotation = wr;
                    if (!position.HasValue) rt.localScale = Vector3.Scale(st.lossyScale, Transform.Inv(parent.lossyScale));
                }
            }
            else { rt.localPosition = wp; rt.localRotation = wr.normalized; rt.localScale = st.localScale; }

            if (!Engine.building) Engine.ActivateTree(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf; dst.tag = src.tag;
            map[src] = dst; map[src.transform] = dst.transform;
            Transform s = src.transform, d = dst.transform;
            d.m_LocalPosition = s.m_LocalPosition; d.m_LocalRotation = s.m_LocalRotation; d.m_LocalScale = s.m_LocalScale;
            if (parent != null) { d.m_Parent = parent; parent.m_Children.Add(d); }
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                FillDefaults(n);
                dst.Attach(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var child in s.m_Children.ToArray()) CloneTree(child.gameObject, d, map, pairs);
            return dst;
        }

        // The engine's own types keep all their state; scripts (also the other stand-ins' ones) keep what Unity serializes.
        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsSaved(FieldInfo f) => (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !f.IsLiteral
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);

        /// <summary>As Unity's serializer leaves a new script: serialized strings, arrays, lists, events and [Serializable] classes are never null.</summary>
        internal static void FillDefaults(object o, int depth = 0)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object) && !IsEngine(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (!IsSaved(f) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft)) v = Activator.CreateInstance(ft, true);
                    else if (depth < 7) { v = New(ft); FillDefaults(v, depth + 1); }
                    if (v != null) f.SetValue(o, v);
                }
        }

        static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (engine ? ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) : !IsSaved(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        // Which field types Unity would serialize on a script.
        static bool Serializable(Type t)
        {
            // Every struct counts as serializable here. Unity serializes only built-in value types
            // and structs marked [Serializable], so other structs are copied here but would be
            // dropped by Unity.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Element types are checked recursively, so nested collections such as List<List<int>>
            // or int[][] pass here, although Unity does not serialize them.
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && IsSerializableClass(t) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerializableClass(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Events.UnityEventBase ev) return ev.CloneRemapped(map);
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                return na;
            }
            if (IsList(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            if (depth < 8 && t.IsClass && IsSerializableClass(t) && t.Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                object n = New(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists here; Unity's attribute also has constructors that
        /// take two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
