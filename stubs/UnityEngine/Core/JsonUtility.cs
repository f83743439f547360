// Stand-in for UnityEngine (Unity engine): JsonUtility — Unity's field rules (public and [SerializeField] fields, enums as ints) on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            FloatParseHandling = FloatParseHandling.Double,
        };

        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            // A top-level array or a primitive type gets no check here and is handed to
            // Newtonsoft.Json, unlike Unity, which throws an ArgumentException saying the JSON
            // must represent an object type.
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }

            try
            {
                return JsonConvert.DeserializeObject(json, type, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }

            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }

            try
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(SerializedFields.Of(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                Type type = property.PropertyType;
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    property.Converter = ObjectReference.Instance;
                }
                else if (element != null && typeof(Object).IsAssignableFrom(element))
                {
                    property.ItemConverter = ObjectReference.Instance;
                }

                if (type == typeof(string) || element != null)
                {
                    property.ValueProvider = new NeverNull(property.ValueProvider, type);
                }

                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.OverrideCreator = null;
                    contract.CreatorParameters.Clear();
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }

                return contract;
            }
        }

        // Unity writes a missing string as "" and a missing list as [].
        private sealed class NeverNull : IValueProvider
        {
            private readonly IValueProvider inner;
            private readonly Type type;

            public NeverNull(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null)
                {
                    return value;
                }

                if (type == typeof(string))
                {
                    return string.Empty;
                }

                return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }
        }

        // A reference to an engine object is written as its instance id, as Unity does; a data file may name an asset path instead.
        private sealed class ObjectReference : JsonConverter
        {
            public static readonly ObjectReference Instance = new ObjectReference();
            private static readonly Dictionary<int, WeakReference<Object>> written = new Dictionary<int, WeakReference<Object>>();

            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var obj = value as Object;
                int id = obj == null ? 0 : obj.GetInstanceID();
                if (id != 0)
                {
                    written[id] = new WeakReference<Object>(obj);
                }

                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(id);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.String)
                {
                    return Resources.Load((string)token, objectType);
                }

                int id = token.Type == JTokenType.Object ? (int?)token["instanceID"] ?? 0 : 0;
                // An id resolves only to an object that this converter wrote earlier and that is
                // still alive; any other id gives null, whereas Unity looks the id up among all
                // live engine objects.
                return written.TryGetValue(id, out WeakReference<Object> weak) && weak.TryGetTarget(out Object obj) ? obj : null;
            }
        }
    }
}
