// The engine stand-in's Instantiate: clones a GameObject hierarchy with its components' serialized
// field values; references into the original hierarchy point into the clone. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        sealed class SameObject : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component, such as an AnimationClip,
            // comes back as the same instance, where Unity returns a copy.
            if (source == null) return original;
            var map = new Dictionary<object, object>(new SameObject());
            GameObject clone;
            Engine.building++;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent != null && worldSpace) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            }
            finally { Engine.building--; }
            if (Engine.building == 0) Engine.FlushPending();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform.GetType());
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfFlag = src.activeSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            CopyFields(src.transform, dst.transform, map);
            foreach (Component c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = dst;
                dst.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                Engine.ComponentAdded(copy);
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        /// <summary>
        /// As the engine's serializer leaves them: a script's serialized fields hold "" for strings,
        /// empty arrays and lists, and new instances of serializable classes, never null.
        /// </summary>
        internal static void InitSerialized(object obj, int depth = 0)
        {
            if (depth > 7 || IsEngineType(obj.GetType())) return;
            for (Type t = obj.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Serialized(f) || f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsInterface && ft.IsClass
                        && (ft.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(ft))
                        && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        value = Activator.CreateInstance(ft, true);
                        InitSerialized(value, depth + 1);
                    }
                    if (value != null) f.SetValue(obj, value);
                }
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (t == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")) continue;
                    if (!engine && !Serialized(f)) continue;
                    f.SetValue(dst, Map(f.GetValue(src), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            // Unity does not serialize delegates, so there a clone's delegate field keeps its
            // initial value; here a serialized delegate field is copied, with each part retargeted
            // at the clone's copy when its target lies in the hierarchy.
            if (value is Delegate d) return MapDelegate(d, map);
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Map(item, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t))
            {
                // An instance met twice stays shared in the clone through the map, and cycles
                // close on themselves; Unity's serializer, outside SerializeReference, gives each
                // reference its own copy.
                if (map.TryGetValue(value, out mapped)) return mapped;
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
                map[value] = copy;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        if (!f.IsLiteral) f.SetValue(copy, Map(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        static Delegate MapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                object target;
                Delegate one = part.Target is Object o && map.TryGetValue(o, out target)
                    ? Delegate.CreateDelegate(part.GetType(), target, part.Method)
                    : part;
                // A listener that captured objects of the hierarchy (as an inspector listener with an
                // object argument, e.g. SetActive on a child) calls into the clone's copies.
                // Other captured values stay shared; a listener that captured none of the hierarchy stays as it is.
                FieldInfo[] captured = part.Target != null && !(part.Target is Object) && part.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)
                    ? part.Target.GetType().GetFields(Fields) : new FieldInfo[0];
                if (captured.Any(f => f.GetValue(part.Target) is Object c && map.ContainsKey(c)))
                {
                    if (!map.TryGetValue(part.Target, out target))
                    {
                        target = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(part.Target.GetType());
                        map[part.Target] = target;
                        foreach (FieldInfo f in captured)
                        {
                            object v = f.GetValue(part.Target), m;
                            f.SetValue(target, v is Object c && map.TryGetValue(c, out m) ? m : v);
                        }
                    }
                    one = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                }
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
