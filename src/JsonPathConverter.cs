/*
 * Read-only Json.NET converter that fills an object's properties from JSON paths instead of flat
 * key names. ReadJson loads the JSON object and creates the target with its parameterless
 * constructor. For each readable and writable public property, it uses the JsonProperty name as a
 * path into the JSON. Missing or null values leave the property unchanged. Each value is converted
 * either with the property's own JsonConverter attribute or with the caller's serializer, with
 * this converter taken out while that runs. Writing is not supported.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class JsonPathConverter : JsonConverter
{

    /// <summary>
    /// False makes Json.NET serialize normally, so a serializer never reaches WriteJson below.
    /// </summary>
    public override bool CanWrite
    {
        get { return false; }
    }


    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        JObject jo = JObject.Load(reader);

        // objectType needs a public parameterless constructor, or Activator throws.
        object targetObj = Activator.CreateInstance(objectType);

        // Only public properties with both accessors are filled; fields and read-only properties
        // keep their defaults.
        foreach (PropertyInfo prop in objectType.GetProperties().Where(p => p.CanRead && p.CanWrite))
        {
            JsonPropertyAttribute jsonPath = prop.GetCustomAttributes(true)
                                                 .OfType<JsonPropertyAttribute>()
                                                 .FirstOrDefault();

            // Every such property must carry JsonProperty; a single one without it aborts the
            // whole read.
            if (jsonPath == null)
            {
                throw new JsonReaderException("JsonPropertyAttribute is mandatory when using JsonPathConverter");
            }

            string jsonPathText = jsonPath.PropertyName;

            // The attribute name is treated as a path, so JsonProperty("data.items[0].name") reads
            // that nested value rather than a top-level key.
            JToken jTokenObject = jo.SelectToken(jsonPathText);
            // An absent token or an explicit null leaves whatever value the constructor set.
            if (jTokenObject == null || jTokenObject.Type == JTokenType.Null)
            {
                continue;
            }
           
            JsonConverterAttribute jsonConverterAttribute = prop.GetCustomAttributes(true)
                                                                .OfType<JsonConverterAttribute>()
                                                                .FirstOrDefault();

            object propValue;
            // Without its own converter attribute, the value is read through the caller's
            // serializer, which keeps that serializer's settings and other converters.
            if (jsonConverterAttribute == null)
            {
                // Instances of this converter are taken out of the shared serializer while the
                // value is read and put back afterwards, so it cannot run again on nested values.
                var pathConverters = serializer.Converters.OfType<JsonPathConverter>().ToList();
                foreach (JsonPathConverter c in pathConverters)
                {
                    serializer.Converters.Remove(c);
                }
                try
                {
                    propValue = jTokenObject.ToObject(prop.PropertyType, serializer);
                }
                finally
                {
                    foreach (JsonPathConverter c in pathConverters)
                    {
                        serializer.Converters.Add(c);
                    }
                }
            }
            else
            {
                // Round-trips through JSON text with only the attribute's converter, so the outer
                // serializer's settings do not apply here; the converter type needs a
                // parameterless constructor.
                propValue = JsonConvert.DeserializeObject(jTokenObject.ToString(), prop.PropertyType,
                            new[] { (JsonConverter)Activator.CreateInstance(jsonConverterAttribute.ConverterType) });
            }
            
            prop.SetValue(targetObj, propValue, null);
        }

        return targetObj;
    }


    /// <summary>
    /// True for any type, so once listed in a serializer's converters it handles every object that
    /// serializer reads, except during the removal window above.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        return true;
    }


    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
