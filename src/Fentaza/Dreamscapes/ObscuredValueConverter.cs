/*
 * Lets Json.NET store masked values and the reactive wrappers in their plain form. The lookup
 * table decides which types it handles. Writing unwraps each value to its plain form, and reading
 * builds the masked type back from the plain type the table lists. An int reactive property
 * holding 5 is written as 5, and reading 5 back gives a new property holding 5.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Writes obscured values and the obscured reactive wrappers as their plain values (a reactive
    /// collection as a list of strings), and reads them back the same way.
    /// </summary>
    public class ObscuredValueConverter : JsonConverter
    {
        /// <summary>
        /// Keys must match exactly because CanConvert looks them up directly, so a subclass of any
        /// of these types is not handled. Adding a type here also needs a branch in ReadJson and in
        /// ToPlain.
        /// </summary>
        private static readonly Dictionary<Type, Type> PlainTypes = new Dictionary<Type, Type>
        {
            { typeof(ObscuredInt), typeof(int) },
            { typeof(ObscuredFloat), typeof(float) },
            { typeof(ObscuredDouble), typeof(double) },
            { typeof(ObscuredBool), typeof(bool) },
            { typeof(ObscuredString), typeof(string) },
            { typeof(ObscuredIntReactiveProperty), typeof(int) },
            { typeof(ObscuredDoubleReactiveProperty), typeof(double) },
            { typeof(ObscuredBoolReactiveProperty), typeof(bool) },
            { typeof(ObscuredStringReactiveProperty), typeof(string) },
            { typeof(ObscuredStringReactiveCollection), typeof(List<string>) },
        };

        public override bool CanConvert(Type objectType)
        {
            return PlainTypes.ContainsKey(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, ToPlain(value));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Reads the token as the plain type first. An objectType outside the table would throw
            // here, but CanConvert keeps such types from reaching this call.
            object plain = serializer.Deserialize(reader, PlainTypes[objectType]);
            // The Convert calls accept the boxed plain value whatever numeric box it arrives in.
            if (objectType == typeof(ObscuredInt)) return (ObscuredInt)Convert.ToInt32(plain);
            if (objectType == typeof(ObscuredFloat)) return (ObscuredFloat)Convert.ToSingle(plain);
            if (objectType == typeof(ObscuredDouble)) return (ObscuredDouble)Convert.ToDouble(plain);
            if (objectType == typeof(ObscuredBool)) return (ObscuredBool)Convert.ToBoolean(plain);
            // A JSON null passes through the string cast, so the masked string gets its value from
            // a null string.
            if (objectType == typeof(ObscuredString)) return (ObscuredString)(string)plain;
            if (objectType == typeof(ObscuredIntReactiveProperty)) return new ObscuredIntReactiveProperty(Convert.ToInt32(plain));
            if (objectType == typeof(ObscuredDoubleReactiveProperty)) return new ObscuredDoubleReactiveProperty(Convert.ToDouble(plain));
            if (objectType == typeof(ObscuredBoolReactiveProperty)) return new ObscuredBoolReactiveProperty(Convert.ToBoolean(plain));
            if (objectType == typeof(ObscuredStringReactiveProperty)) return new ObscuredStringReactiveProperty((string)plain);
            // Reaching here means the collection type, the only table entry left; its constructor
            // turns a null list into an empty collection.
            return new ObscuredStringReactiveCollection((List<string>)plain);
        }

        private static object ToPlain(object value)
        {
            // Null is written as JSON null before any type test runs.
            if (value == null) return null;
            if (value is ObscuredInt) return (int)(ObscuredInt)value;
            if (value is ObscuredFloat) return (float)(ObscuredFloat)value;
            if (value is ObscuredDouble) return (double)(ObscuredDouble)value;
            if (value is ObscuredBool) return (bool)(ObscuredBool)value;
            if (value is ObscuredString) return (string)(ObscuredString)value;
            if (value is ObscuredIntReactiveProperty) return (int)((ObscuredIntReactiveProperty)value).Value;
            if (value is ObscuredDoubleReactiveProperty) return (double)((ObscuredDoubleReactiveProperty)value).Value;
            if (value is ObscuredBoolReactiveProperty) return (bool)((ObscuredBoolReactiveProperty)value).Value;
            if (value is ObscuredStringReactiveProperty) return (string)((ObscuredStringReactiveProperty)value).Value;
            // The collection is the only remaining handled type, and its items are written as a
            // string list.
            return ((ObscuredStringReactiveCollection)value).ToStringList();
        }
    }
}
