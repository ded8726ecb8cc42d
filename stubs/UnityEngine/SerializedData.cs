// Stand-in for the Unity engine: the serializer's rules (which fields, null fills, Instantiate copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class SerializedData
    {
        // Unity's serializer stops at this nesting depth of plain classes.
        const int k_MaxDepth = 10;
        const BindingFlags k_Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

        static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>
        /// A class or struct the serializer stores by value: a [Serializable] one of the game's,
        /// a UnityEvent, or one of the engine's own data types (AnimationCurve, Gradient, ...).
        /// </summary>
        internal static bool IsSerializableClass(Type type)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || type.IsPrimitive || type.IsEnum)
                return false;
            if (typeof(Delegate).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type))
                return false;
            if (typeof(UnityEventBase).IsAssignableFrom(type) || IsEngineType(type))
                return true;
            if (type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System")))
                return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// Primitives, enums, strings, engine objects, serialisable classes and structs, and
        /// one-dimensional arrays or List&lt;&gt; of those (not of collections).
        /// </summary>
        internal static bool IsSerializableType(Type type)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsElementType(type.GetElementType());
            if (IsList(type))
                return IsElementType(type.GetGenericArguments()[0]);
            return IsElementType(type);
        }

        static bool IsElementType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(type))
                return true;
            return !type.IsArray && !IsList(type) && IsSerializableClass(type);
        }

        /// <summary>
        /// Public or [SerializeField], not static, readonly, const or [NonSerialized], of a type
        /// the serializer can hold.
        /// </summary>
        internal static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(field.FieldType);
        }

        static bool IsEngineBase(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(ValueType);
        }

        /// <summary>
        /// The serialised fields of a type and its bases (the engine's own bookkeeping left out).
        /// </summary>
        internal static FieldInfo[] GetSerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_SerializedFields.TryGetValue(type, out fields))
                return fields;

            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) {
                foreach (FieldInfo field in t.GetFields(k_Declared)) {
                    if (IsSerializedField(field))
                        list.Add(field);
                }
            }
            fields = list.ToArray();
            s_SerializedFields[type] = fields;
            return fields;
        }

        /// <summary>
        /// What Instantiate copies: the serialised fields, and for the engine's own types (which
        /// stand for native data) every instance field not marked [NonSerialized].
        /// </summary>
        static FieldInfo[] GetCopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_CopiedFields.TryGetValue(type, out fields))
                return fields;

            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) {
                foreach (FieldInfo field in t.GetFields(k_Declared)) {
                    if (IsEngineType(t) ? !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false) : IsSerializedField(field))
                        list.Add(field);
                }
            }
            fields = list.ToArray();
            s_CopiedFields[type] = fields;
            return fields;
        }

        internal static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(k_Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Null serialised strings become "", arrays empty, lists new, and serialisable classes
        /// (AnimationCurve, Gradient, UnityEvents, [Serializable] classes) new instances, whose
        /// own fields are filled the same way.
        /// </summary>
        internal static void FillDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo field in GetSerializedFields(target.GetType())) {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null) {
                    if (type == typeof(string))
                        value = "";
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (IsList(type))
                        value = Activator.CreateInstance(type);
                    else if (!type.IsValueType && IsSerializableClass(type) && depth < k_MaxDepth)
                        value = Create(type);
                    else
                        continue;
                    field.SetValue(target, value);
                }

                if (!type.IsValueType && IsSerializableClass(type) && depth < k_MaxDepth)
                    FillDefaults(value, depth + 1);
            }
        }

        /// <summary>
        /// Copies what Instantiate copies from one object to its clone; references to objects in
        /// the map (the cloned tree) go to their clones.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            CopyFields(source, target, map, 0);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in GetCopiedFields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;

            Object obj = value as Object;
            if (!ReferenceEquals(obj, null)) {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }

            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
                return value;

            if (type.IsArray) {
                Array array = (Array)value;
                if (array.Rank != 1)
                    return value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }

            if (IsList(type)) {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map, depth));
                return list;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                    dictionary[CopyValue(entry.Key, map, depth)] = CopyValue(entry.Value, map, depth);
                return dictionary;
            }

            if (!type.IsValueType && IsSerializableClass(type) && depth < k_MaxDepth) {
                object copy = Create(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }

            // Structs are copied by value; other objects (delegates too) are shared.
            return value;
        }
    }
}
