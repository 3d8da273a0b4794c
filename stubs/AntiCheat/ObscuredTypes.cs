// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): obscured values hold a plain value, convert both ways and serialize as it.
using System;
using System.Reflection;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal interface IObscured { object Plain { get; } }

    /// <summary>Newtonsoft.Json (and so JsonUtility) reads and writes an obscured value as its plain value.</summary>
    internal sealed class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type t) { return typeof(IObscured).IsAssignableFrom(t); }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The plain value is written, so an ObscuredInt of 5 is stored as 5; the library's
            // types are stored through Unity serialization as their encrypted fields along with
            // the key.
            serializer.Serialize(writer, value == null ? null : ((IObscured)value).Plain);
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            Type under = Nullable.GetUnderlyingType(t);
            // A JSON null gives null for ObscuredString or for a nullable obscured struct. Any
            // other token is read as the type of the Plain property and then turned into the
            // obscured type by its implicit conversion, which is found by reflection.
            if (reader.TokenType == JsonToken.Null && (under != null || !t.IsValueType)) return null;
            t = under ?? t;
            Type plain = t.GetProperty("Plain", BindingFlags.NonPublic | BindingFlags.Instance).PropertyType;
            object v = serializer.Deserialize(reader, plain);
            return t.GetMethod("op_Implicit", new[] { plain }).Invoke(null, new[] { v });
        }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IObscured, IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable, IFormattable
    {
        /// <summary>
        /// The value is held as it is; the library keeps it encrypted in memory with a crypto key
        /// and can report tampered values to its cheating detector.
        /// </summary>
        private int value;
        internal int Plain { get { return value; } }
        object IObscured.Plain { get { return value; } }

        public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
        public static implicit operator int(ObscuredInt o) { return o.value; }

        public override bool Equals(object obj) { return obj is ObscuredInt o ? o.value == value : obj is int i && i == value; }
        public bool Equals(ObscuredInt other) { return other.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
        public int CompareTo(ObscuredInt other) { return value.CompareTo(other.value); }
        public int CompareTo(object obj) { return obj is ObscuredInt o ? CompareTo(o) : value.CompareTo(obj); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat : IObscured, IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable, IFormattable
    {
        private float value;
        internal float Plain { get { return value; } }
        object IObscured.Plain { get { return value; } }

        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
        public static implicit operator float(ObscuredFloat o) { return o.value; }

        public override bool Equals(object obj) { return obj is ObscuredFloat o ? o.value.Equals(value) : obj is float f && f.Equals(value); }
        public bool Equals(ObscuredFloat other) { return other.value.Equals(value); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
        public int CompareTo(ObscuredFloat other) { return value.CompareTo(other.value); }
        public int CompareTo(object obj) { return obj is ObscuredFloat o ? CompareTo(o) : value.CompareTo(obj); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredDouble : IObscured, IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IComparable, IFormattable
    {
        private double value;
        internal double Plain { get { return value; } }
        object IObscured.Plain { get { return value; } }

        public static implicit operator ObscuredDouble(double v) { return new ObscuredDouble { value = v }; }
        public static implicit operator double(ObscuredDouble o) { return o.value; }

        public override bool Equals(object obj) { return obj is ObscuredDouble o ? o.value.Equals(value) : obj is double d && d.Equals(value); }
        public bool Equals(ObscuredDouble other) { return other.value.Equals(value); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
        public int CompareTo(ObscuredDouble other) { return value.CompareTo(other.value); }
        public int CompareTo(object obj) { return obj is ObscuredDouble o ? CompareTo(o) : value.CompareTo(obj); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredBool : IObscured, IEquatable<ObscuredBool>, IComparable<ObscuredBool>, IComparable
    {
        private bool value;
        internal bool Plain { get { return value; } }
        object IObscured.Plain { get { return value; } }

        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
        public static implicit operator bool(ObscuredBool o) { return o.value; }

        public override bool Equals(object obj) { return obj is ObscuredBool o ? o.value == value : obj is bool b && b == value; }
        public bool Equals(ObscuredBool other) { return other.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public int CompareTo(ObscuredBool other) { return value.CompareTo(other.value); }
        public int CompareTo(object obj) { return obj is ObscuredBool o ? CompareTo(o) : value.CompareTo(obj); }
    }

    /// <summary>A class, as in the library: null converts to and from a null string; == compares the text.</summary>
    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public sealed class ObscuredString : IObscured, IEquatable<ObscuredString>, IComparable<ObscuredString>, IComparable
    {
        private string value;
        private ObscuredString(string v) { value = v; }
        internal string Plain { get { return value; } }
        object IObscured.Plain { get { return value; } }

        public static implicit operator ObscuredString(string v) { return (object)v == null ? null : new ObscuredString(v); }
        public static implicit operator string(ObscuredString o) { return (object)o == null ? null : o.value; }
        public static bool operator ==(ObscuredString a, ObscuredString b) { return string.Equals((string)a, (string)b); }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is ObscuredString o ? o.value == value : obj is string s && s == value; }
        public bool Equals(ObscuredString other) { return (object)other != null && other.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value; }
        public int CompareTo(ObscuredString other) { return string.CompareOrdinal(value, other); }
        public int CompareTo(object obj) { return string.CompareOrdinal(value, obj == null ? null : obj.ToString()); }
    }
}
