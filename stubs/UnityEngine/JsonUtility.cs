// Stand-in for the Unity engine: JsonUtility, handing on to Newtonsoft.Json with Unity's rules.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Public and [SerializeField] fields only (not [NonSerialized], static or readonly ones, no
    /// properties), of the types Unity's serializer holds; enums as numbers; nested
    /// [Serializable] classes, lists and arrays; a class without a parameterless constructor is
    /// made without calling one. On output a null string is "", a null list or array [] and a
    /// null [Serializable] class a default one, as Unity writes them. Fields that reference
    /// engine objects are left out.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings {
            ContractResolver = new UnityFieldsResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
                throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrEmpty(json))
                return;
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
        }

        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (FieldInfo field in SerializedData.GetSerializedFields(objectType)) {
                    if (!IsObjectReference(field.FieldType))
                        members.Add(field);
                }
                return members;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                // Without a parameterless constructor, Unity calls no constructor at all.
                if (contract.DefaultCreator == null)
                    contract.DefaultCreator = () => SerializedData.Create(objectType);
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                FieldInfo field = (FieldInfo)member;
                property.PropertyName = field.Name;
                property.Ignored = false;
                property.Readable = true;
                property.Writable = true;
                property.ValueProvider = new NullAsDefault(field);
                return property;
            }

            static bool IsObjectReference(Type type)
            {
                if (type.IsArray)
                    type = type.GetElementType();
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    type = type.GetGenericArguments()[0];
                return typeof(Object).IsAssignableFrom(type);
            }
        }

        sealed class NullAsDefault : IValueProvider
        {
            readonly FieldInfo m_Field;

            public NullAsDefault(FieldInfo field)
            {
                m_Field = field;
            }

            public object GetValue(object target)
            {
                object value = m_Field.GetValue(target);
                if (value != null)
                    return value;

                Type type = m_Field.FieldType;
                if (type == typeof(string))
                    return "";
                if (type.IsArray)
                    return Array.CreateInstance(type.GetElementType(), 0);
                if (!type.IsValueType)
                    return SerializedData.Create(type);
                return null;
            }

            public void SetValue(object target, object value)
            {
                m_Field.SetValue(target, value);
            }
        }
    }
}
