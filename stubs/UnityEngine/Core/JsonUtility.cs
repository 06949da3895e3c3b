// Stand-in for UnityEngine.JsonUtility: public and [SerializeField] fields to and from JSON. A field that refers to a
// UnityEngine.Object is written as its instance id and read back as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Fields whose type is a plain class are written and read here even when that class
            // lacks [Serializable]. Unity's JsonUtility skips them.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
        }

        public static string ToJson(object obj) { return obj == null ? "" : ToNode(obj).ToJsonString(); }

        static JsonNode ToNode(object value)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(value));
            if (t.IsPrimitive || value is string) return JsonValue.Create(value);
            if (value is IList list)
            {
                var a = new JsonArray();
                foreach (object item in list) a.Add(ToNode(item));
                return a;
            }
            var o = new JsonObject();
            foreach (FieldInfo f in Fields(t))
                o[f.Name] = f.GetValue(value) is Object r ? new JsonObject { ["instanceID"] = r.GetInstanceID() } : ToNode(f.GetValue(value));
            return o;
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type) { return FromNode(JsonNode.Parse(json), type); }

        static object FromNode(JsonNode node, Type t)
        {
            // Asking for a UnityEngine.Object type at the top level gives null here. Unity's
            // FromJson throws for MonoBehaviour and ScriptableObject types.
            if (node == null || typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.ToObject(t, node.GetValue<int>());
            if (t.IsPrimitive || t == typeof(string)) return node.Deserialize(t);
            if (t.IsArray)
            {
                JsonArray a = node.AsArray();
                Array arr = Array.CreateInstance(t.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) arr.SetValue(FromNode(a[i], t.GetElementType()), i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonNode item in node.AsArray()) list.Add(FromNode(item, t.GetGenericArguments()[0]));
                return list;
            }
            // A class without a parameterless constructor is made without running one.
            object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            JsonObject o = node.AsObject();
            foreach (FieldInfo f in Fields(t))
                if (o.TryGetPropertyValue(f.Name, out JsonNode v)) f.SetValue(result, FromNode(v, f.FieldType));
            return result;
        }
    }
}
