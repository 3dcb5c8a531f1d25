// Stand-in for Unity's serializer: what Instantiate copies into a clone, and the values it gives null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        const int MaxDepth = 10;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        static bool IsGame(Type type)
        {
            return type.Assembly != engine && !type.Assembly.GetName().Name.StartsWith("System");
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsData(Type type)
        {
            // Only classes count, so a [Serializable] struct from the game is left out of Fields
            // and not copied into a clone, whereas Unity serializes such structs.
            return type.IsClass && IsGame(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializable(Type type)
        {
            Type element = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : type;
            return element.IsPrimitive || element.IsEnum || element == typeof(string) || element.Assembly == engine
                || element.IsSubclassOf(typeof(Object)) || IsData(element);
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] found))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == engine
                            || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = found = list.ToArray();
            }
            return found;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            Type type = value?.GetType();
            if (value is IList list && IsList(type))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map, depth));
                }
                return copy;
            }
            if (value != null && IsData(type))
            {
                if (depth >= MaxDepth)
                {
                    return null;
                }
                // The copy takes the value's runtime type, so a subclass instance stays a
                // subclass, while Unity serializes a plain field by its declared type and drops
                // the subclass unless the field is marked SerializeReference.
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            if (value != null && type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                return Activator.CreateInstance(type, value);
            }
            return value;
        }

        internal static void ApplyDefaults(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()).Where(f => IsGame(f.DeclaringType)))
            {
                f.SetValue(target, Default(f.FieldType, f.GetValue(target), depth));
            }
        }

        static object Default(Type type, object value, int depth)
        {
            if (value == null)
            {
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                if (IsList(type))
                {
                    return Activator.CreateInstance(type);
                }
                if (!IsData(type) || depth >= MaxDepth)
                {
                    return null;
                }
                value = Activator.CreateInstance(type, true);
            }
            if (value is IList list && (type.IsArray || IsList(type)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = Default(element, list[i], depth + 1);
                }
            }
            else if (IsData(type))
            {
                ApplyDefaults(value, depth + 1);
            }
            return value;
        }
    }
}
