// Stand-in for Object.Instantiate: clones a GameObject hierarchy, copying each component's
// serialized fields (public or [SerializeField], not [NonSerialized]) and remapping references that
// point inside the original hierarchy to their counterparts in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            GameObject copy = CloneTree(source, map, created);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            Transform t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null && worldSpace)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            if (copy.activeInHierarchy)
                foreach (GameObject g in created)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.components.ToArray()) EngineLoop.Activate(c);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(src.name, src.transform.GetType() == typeof(Transform) ? Type.EmptyTypes : new[] { src.transform.GetType() });
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            created.Add(go);
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            CopyFields(st, dt, map, typeof(Transform));
            map[st] = dt;
            foreach (Component c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).EnabledSilently(b.enabled);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
                CloneTree(child.gameObject, map, created).transform.SetParent(dt, false);
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>The fields Unity serializes on a type, base classes included.</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt = null)
        {
            for (Type t = type; t != null && t != typeof(object) && t != stopAt && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.Name.Contains('<'))
                        yield return f;
        }

        /// <summary>The serializer fills the fields left null: "" for a string, an empty array,
        /// and a new [Serializable] class (UnityEvent, List, ...).</summary>
        public static void FillSerializableDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (f.GetValue(target) == null && f.FieldType == typeof(string))
                    f.SetValue(target, "");
                else if (f.GetValue(target) == null && f.FieldType.IsSZArray)
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.GetValue(target) == null && f.FieldType.IsClass && !f.FieldType.IsArray && f.FieldType != typeof(string) && !f.FieldType.IsAbstract
                    && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType.IsDefined(typeof(SerializableAttribute), false))
                    f.SetValue(target, Activator.CreateInstance(f.FieldType, true));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stopAt = null)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType(), stopAt))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array arr:
                    Type el = arr.GetType().GetElementType();
                    Array na = Array.CreateInstance(el, arr.Length);
                    for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), el, map), i);
                    return na;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    Type lt = value.GetType().GetGenericArguments()[0];
                    foreach (object item in list) nl.Add(CopyValue(item, lt, map));
                    return nl;
            }
            Type vt = value.GetType();
            // A field holding an object of a class without [Serializable], or a delegate, is
            // handed to the clone by reference here, so original and clone share it; Unity does
            // not serialize such fields, so in the engine the clone keeps what its own field
            // initializer or constructor set.
            if (vt.IsPrimitive || vt.IsEnum || !vt.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(vt))
                return value;
            object copy = vt.IsValueType ? value : Activator.CreateInstance(vt, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
