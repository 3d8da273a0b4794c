// Stand-in for CotcSdk.Bundle (the backend's JSON value): a thin view over a Newtonsoft JToken.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CotcSdk
{
    public class Bundle
    {
        public enum DataType { None, Boolean, Integer, Double, String, Array, Object }

        /// <summary>What a missing key reads as: converts to null, 0 or false.</summary>
        public static readonly Bundle Empty = new Bundle((JToken)null);

        internal readonly JToken Token;

        internal Bundle(JToken token) { Token = token; }
        public Bundle(bool value) : this(new JValue(value)) { }
        public Bundle(string value) : this(value == null ? JValue.CreateNull() : new JValue(value)) { }

        public static Bundle CreateObject() => new Bundle(new JObject());
        public static Bundle FromJson(string json) => new Bundle(Parse(json));

        /// <summary>Parses JSON keeping date-like strings as strings.</summary>
        internal static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }

        internal static Bundle Of(JToken token) => token == null ? Empty : new Bundle(token);

        public DataType Type
        {
            get
            {
                switch (Token?.Type)
                {
                    case JTokenType.Boolean: return DataType.Boolean;
                    case JTokenType.Integer: return DataType.Integer;
                    case JTokenType.Float: return DataType.Double;
                    case JTokenType.String: case JTokenType.Date: return DataType.String;
                    case JTokenType.Array: return DataType.Array;
                    case JTokenType.Object: return DataType.Object;
                    default: return DataType.None;
                }
            }
        }

        public Bundle this[string key]
        {
            get => Of((Token as JObject)?[key]);
            set => ((JObject)Token)[key] = value?.Token ?? JValue.CreateNull();
        }

        JValue Value => Token as JValue;
        public string AsString(string defaultValue = null) => Value != null && Value.Type != JTokenType.Null ? Value.ToObject<string>() : defaultValue;
        public List<Bundle> AsArray() => Token is JArray a ? a.Select(Of).ToList() : new List<Bundle>();

        public string ToJson() => Token == null ? "null" : Token.ToString(Formatting.None);
        public override string ToString() => ToJson();

        public static implicit operator Bundle(bool value) => new Bundle(value);
        public static implicit operator Bundle(string value) => new Bundle(value);
        public static implicit operator string(Bundle b) => b?.AsString();
    }
}
