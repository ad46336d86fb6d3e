// Stand-in for JsonFx (JsonFx.Json: JsonReader.Deserialize<T>, JsonWriter.Serialize): a replacement handing on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
        }
    }

    /// <summary>
    /// Public fields and properties, [NonSerialized] fields skipped; in object slots whole numbers come back as int (long when
    /// too big), reals as double, arrays as object[] and objects as Dictionary&lt;string, object&gt;.
    /// </summary>
    static class JsonFxSettings
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            Converters = { new ObjectSlot() },
            DateParseHandling = DateParseHandling.None,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        class Resolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (member.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    property.Ignored = true;
                }
                return property;
            }
        }

        class ObjectSlot : JsonConverter
        {
            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(object);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return Plain(JToken.ReadFrom(reader));
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            static object Plain(JToken token)
            {
                switch (token.Type)
                {
                    case JTokenType.Integer:
                        object n = ((JValue)token).Value;
                        return n is long && (long)n >= int.MinValue && (long)n <= int.MaxValue ? (object)(int)(long)n : n;
                    case JTokenType.Float:
                        return token.Value<double>();
                    case JTokenType.Array:
                        return token.Select(Plain).ToArray();
                    case JTokenType.Object:
                        return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                    default:
                        return ((JValue)token).Value;
                }
            }
        }
    }
}
