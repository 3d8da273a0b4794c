// Stand-in for Advanced Inspector's UDictionary: a serializable Dictionary (JSON as Unity stores it, {"keys":[..],"values":[..]}, or as a plain object).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AdvancedInspector
{
    internal interface IUDictionary
    {
        Type KeyType { get; }
        Type ValueType { get; }
        void Put(object key, object value);
        IEnumerable<object> KeyObjects { get; }
        IEnumerable<object> ValueObjects { get; }
    }

    /// <summary>Kept as Unity serializes it, a list of keys and a list of values, so copies and saves carry it.</summary>
    [Serializable, JsonConverter(typeof(UDictionaryConverter))]
    public class UDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IUDictionary
    {
        private List<TKey> keys = new List<TKey>();
        private List<TValue> values = new List<TValue>();

        public TValue this[TKey key]
        {
            get { int i = keys.IndexOf(key); if (i < 0) throw new KeyNotFoundException("The key " + key + " is not in the dictionary."); return values[i]; }
            set { int i = keys.IndexOf(key); if (i < 0) { keys.Add(key); values.Add(value); } else values[i] = value; }
        }
        public ICollection<TKey> Keys { get { return keys; } }
        public ICollection<TValue> Values { get { return values; } }
        public int Count { get { return keys.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value)
        {
            if (keys.Contains(key)) throw new ArgumentException("An item with the same key has already been added. Key: " + key);
            keys.Add(key);
            values.Add(value);
        }
        public bool ContainsKey(TKey key) { return keys.Contains(key); }
        public bool Remove(TKey key)
        {
            int i = keys.IndexOf(key);
            if (i < 0) return false;
            keys.RemoveAt(i);
            values.RemoveAt(i);
            return true;
        }
        public bool TryGetValue(TKey key, out TValue value)
        {
            int i = keys.IndexOf(key);
            value = i < 0 ? default(TValue) : values[i];
            return i >= 0;
        }
        public void Clear() { keys.Clear(); values.Clear(); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (int i = 0; i < keys.Count; i++) yield return new KeyValuePair<TKey, TValue>(keys[i], values[i]);
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue v;
            return TryGetValue(item.Key, out v) && EqualityComparer<TValue>.Default.Equals(v, item.Value);
        }
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index) { this.ToList().CopyTo(array, index); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)this).Contains(item) && Remove(item.Key);
        }

        Type IUDictionary.KeyType { get { return typeof(TKey); } }
        Type IUDictionary.ValueType { get { return typeof(TValue); } }
        void IUDictionary.Put(object key, object value) { this[(TKey)key] = (TValue)value; }
        IEnumerable<object> IUDictionary.KeyObjects { get { return keys.Cast<object>(); } }
        IEnumerable<object> IUDictionary.ValueObjects { get { return values.Cast<object>(); } }
    }

    /// <summary>Reads Unity's two-list form or a JSON object keyed by the key's text; writes Unity's form.</summary>
    internal sealed class UDictionaryConverter : JsonConverter
    {
        public override bool CanConvert(Type t) { return typeof(IUDictionary).IsAssignableFrom(t); }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            IUDictionary d = (IUDictionary)value;
            writer.WriteStartObject();
            writer.WritePropertyName("keys");
            serializer.Serialize(writer, d.KeyObjects.ToList());
            writer.WritePropertyName("values");
            serializer.Serialize(writer, d.ValueObjects.ToList());
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            IUDictionary d = (IUDictionary)Activator.CreateInstance(t);
            JObject o = JObject.Load(reader);
            // A JSON object whose only two members are arrays named keys and values is read as
            // pairs by position; pairs past the shorter array are dropped, and a repeated key
            // keeps its last value because Put goes through the indexer.
            if (o.Count == 2 && o["keys"] is JArray keys && o["values"] is JArray values)
            {
                for (int i = 0; i < keys.Count && i < values.Count; i++)
                    d.Put(keys[i].ToObject(d.KeyType, serializer), values[i].ToObject(d.ValueType, serializer));
            }
            else
            {
                // JSON property names are always text, so each name is converted to the key type:
                // for an int key, the name "3" becomes the key 3.
                foreach (JProperty p in o.Properties())
                    d.Put(new JValue(p.Name).ToObject(d.KeyType, serializer), p.Value.ToObject(d.ValueType, serializer));
            }
            return d;
        }
    }
}
