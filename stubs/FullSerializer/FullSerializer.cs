// Replacement for the FullSerializer library: the JSON work is handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer {
    /// <summary>
    /// The outcome of an operation: success or failure, plus messages. default(fsResult) is a
    /// success without messages. Every message counts as a warning, a failure's message too.
    /// </summary>
    public struct fsResult {
        private static readonly string[] NoMessages = new string[0];

        private bool _failed;
        private string[] _messages;

        public static fsResult Success => default(fsResult);
        public static fsResult Fail(string message) => new fsResult { _failed = true, _messages = new[] { message } };

        /// <summary>Fails if either side failed; keeps the messages of both, left first.</summary>
        public static fsResult operator +(fsResult a, fsResult b) {
            var messages = new string[a.Messages.Length + b.Messages.Length];
            a.Messages.CopyTo(messages, 0);
            b.Messages.CopyTo(messages, a.Messages.Length);
            return new fsResult { _failed = a._failed || b._failed, _messages = messages };
        }

        private string[] Messages => _messages ?? NoMessages;
        public bool Succeeded => !_failed;
        public bool HasWarnings => Messages.Length > 0;
        public string FormattedMessages => string.Join(",\n", Messages);

        /// <summary>Throws if the result failed or has any message; otherwise returns it.</summary>
        public fsResult AssertSuccessWithoutWarnings() {
            if (_failed || HasWarnings) throw new InvalidOperationException(FormattedMessages);
            return this;
        }

        public override string ToString() => (_failed ? "Failed" : "Succeeded") + (HasWarnings ? ": " + FormattedMessages : "");
    }

    /// <summary>A JSON value.</summary>
    public sealed class fsData {
        internal readonly JToken Token;

        internal fsData(JToken token) { Token = token ?? JValue.CreateNull(); }

        public override string ToString() => fsJsonPrinter.CompressedJson(this);
    }

    public static class fsJsonParser {
        /// <summary>Parses JSON text; throws if the text is empty or not one valid JSON value.</summary>
        public static fsData Parse(string input) {
            if (string.IsNullOrEmpty(input)) throw new ArgumentException("No JSON input.", nameof(input));
            // Date-like strings stay strings: they become DateTime only where a member asks for one.
            using (var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None }) {
                var token = JToken.ReadFrom(reader);
                while (reader.Read()) {
                    if (reader.TokenType != JsonToken.Comment) throw new JsonReaderException("Unexpected text after the JSON value at position " + reader.LinePosition + ".");
                }
                return new fsData(token);
            }
        }

        /// <summary>Parses JSON text; a failed result and null data instead of an exception.</summary>
        public static fsResult Parse(string input, out fsData data) {
            try {
                data = Parse(input);
                return fsResult.Success;
            } catch (Exception e) {
                data = null;
                return fsResult.Fail(e.Message);
            }
        }
    }

    public static class fsJsonPrinter {
        /// <summary>Indented JSON, written as "key": value.</summary>
        public static string PrettyJson(fsData data) => data.Token.ToString(Formatting.Indented);

        /// <summary>JSON without any whitespace.</summary>
        public static string CompressedJson(fsData data) => data.Token.ToString(Formatting.None);
    }

    /// <summary>
    /// Turns objects into fsData and back. Serialized members: public instance fields and
    /// non-public ones marked [SerializeField], inherited ones too, except [NonSerialized] ones;
    /// auto-implemented properties with a public getter and setter. A value whose runtime type
    /// differs from the declared one gets a "$type" entry with its full type name. Enums are
    /// written by name, DateTime as ISO 8601 text. Failures come back as failed results.
    /// </summary>
    public class fsSerializer {
        private static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings {
            ContractResolver = new MemberResolver(),
            SerializationBinder = new FullNameBinder(),
            TypeNameHandling = TypeNameHandling.Auto,
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
            // Collections and objects held by members are built afresh, never appended to.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            DateParseHandling = DateParseHandling.None,
            Converters = { new StringEnumConverter(), new KeyValueDictionaryConverter() },
        });

        public fsResult TrySerialize<T>(T instance, out fsData data) => TrySerialize(typeof(T), instance, out data);

        /// <summary>Serializes instance as a value of storageType: no "$type" at the top unless its runtime type differs.</summary>
        public fsResult TrySerialize(Type storageType, object instance, out fsData data) {
            data = null;
            try {
                using (var writer = new JTokenWriter()) {
                    Json.Serialize(writer, instance, storageType);
                    data = new fsData(writer.Token);
                }
                return fsResult.Success;
            } catch (Exception e) {
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance) {
            object result = instance;
            var outcome = TryDeserialize(data, typeof(T), ref result);
            if (outcome.Succeeded) instance = result == null ? default(T) : (T)result;
            return outcome;
        }

        /// <summary>
        /// Reads data as a storageType value. An existing instance of that type in result is filled
        /// in (a list or dictionary is emptied first); otherwise a new object replaces it. JSON null
        /// gives null.
        /// </summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result) {
            if (data == null) return fsResult.Fail("No data to deserialize into " + storageType + ".");
            try {
                var token = data.Token;
                if (token.Type == JTokenType.Null) {
                    result = null;
                } else if (result != null && storageType.IsInstanceOfType(result) && !(result is Array) && token is JContainer && (token is JArray) == (result is IList)) {
                    if (result is IList list) list.Clear();
                    if (result is IDictionary dictionary) dictionary.Clear();
                    using (var reader = token.CreateReader()) Json.Populate(reader, result);
                } else {
                    using (var reader = token.CreateReader()) result = Json.Deserialize(reader, storageType);
                }
                return fsResult.Success;
            } catch (Exception e) {
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>Picks the members FullSerializer serializes and lets readonly and private fields be set.</summary>
        private sealed class MemberResolver : DefaultContractResolver {
            private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            public MemberResolver() { IgnoreSerializableInterface = true; }

            /// <summary>Base class members first; a member hidden by a derived one of the same name is left out.</summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                for (var type = objectType; type != null && type != typeof(object); type = type.BaseType) {
                    var declared = new List<MemberInfo>();
                    foreach (var field in type.GetFields(Declared)) {
                        if ((field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField), true)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && names.Add(field.Name)) declared.Add(field);
                    }
                    foreach (var property in type.GetProperties(Declared)) {
                        if (IsAutoProperty(property) && names.Add(property.Name)) declared.Add(property);
                    }
                    members.InsertRange(0, declared);
                }
                return members;
            }

            private static bool IsAutoProperty(PropertyInfo property) {
                return property.GetMethod != null && property.GetMethod.IsPublic && property.SetMethod != null && property.SetMethod.IsPublic
                    && property.GetIndexParameters().Length == 0
                    && property.DeclaringType.GetField("<" + property.Name + ">k__BackingField", Declared) != null;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo) {
                    // Reflection sets readonly fields, which compiled setters refuse.
                    property.ValueProvider = new ReflectionValueProvider(member);
                    property.Readable = true;
                    property.Writable = true;
                }
                return property;
            }

            /// <summary>A class without a parameterless constructor is created without running any constructor.</summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType) {
                var contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && !objectType.IsInterface
                    && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }

        /// <summary>A dictionary whose keys are not strings is a JSON array of {"Key": …, "Value": …} entries.</summary>
        private sealed class KeyValueDictionaryConverter : JsonConverter {
            public override bool CanConvert(Type objectType) => KeyValueTypes(objectType) != null;

            private static Type[] KeyValueTypes(Type type) {
                for (var t = type; t != null; t = t.BaseType) {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
                        var arguments = t.GetGenericArguments();
                        return arguments[0] == typeof(string) ? null : arguments;
                    }
                }
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
                var types = KeyValueTypes(value.GetType());
                writer.WriteStartArray();
                foreach (DictionaryEntry entry in (IDictionary)value) {
                    writer.WriteStartObject();
                    writer.WritePropertyName("Key");
                    serializer.Serialize(writer, entry.Key, types[0]);
                    writer.WritePropertyName("Value");
                    serializer.Serialize(writer, entry.Value, types[1]);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
                if (reader.TokenType == JsonToken.Null) return null;
                var types = KeyValueTypes(objectType);
                var dictionary = existingValue as IDictionary ?? (IDictionary)Activator.CreateInstance(objectType);
                foreach (var entry in JArray.Load(reader)) {
                    var key = entry["Key"].ToObject(types[0], serializer);
                    var item = entry["Value"] == null ? null : entry["Value"].ToObject(types[1], serializer);
                    dictionary[key] = item;
                }
                return dictionary;
            }
        }

        /// <summary>"$type" holds Type.FullName alone; reading looks that name up in every loaded assembly.</summary>
        private sealed class FullNameBinder : ISerializationBinder {
            private readonly ConcurrentDictionary<string, Type> _found = new ConcurrentDictionary<string, Type>();

            public void BindToName(Type serializedType, out string assemblyName, out string typeName) {
                assemblyName = null;
                typeName = serializedType.FullName;
            }

            public Type BindToType(string assemblyName, string typeName) {
                if (_found.TryGetValue(typeName, out var type)) return type;
                type = Type.GetType(typeName);
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                    if (type != null) break;
                    type = assembly.GetType(typeName);
                }
                if (type == null) throw new JsonSerializationException("Unable to locate the type \"" + typeName + "\".");
                return _found[typeName] = type;
            }
        }
    }
}
