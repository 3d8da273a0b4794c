// Stand-in for UnityEngine.JsonUtility: Unity's field rules (public or [SerializeField] fields, no properties) over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            /// <summary>For asset files (Resources): references to other assets are their Resources paths.</summary>
            readonly bool assets;

            public UnityFieldsResolver(bool assets) { this.assets = assets; }

            static Type Element(Type t) => t.IsArray ? t.GetElementType() : SerializationRules.IsList(t) ? t.GetGenericArguments()[0] : null;

            static bool IsReference(Type t) => typeof(Object).IsAssignableFrom(t);

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                foreach (FieldInfo f in SerializationRules.Fields(objectType))
                {
                    Type element = Element(f.FieldType);
                    // Outside asset files, a field whose type is a UnityEngine.Object, or an array
                    // or list of such, is dropped here, both when writing and when reading;
                    // Unity's JsonUtility keeps such fields and writes each reference as an
                    // instance ID.
                    if (assets || !IsReference(f.FieldType) && (element == null || !IsReference(element))) list.Add(f);
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Ignored = false;
                p.Readable = p.Writable = true;
                p.Converter = null;
                p.Required = Required.Default;
                if (assets && IsReference(p.PropertyType)) p.Converter = AssetPath.Instance;
                else if (assets && Element(p.PropertyType) is Type e && IsReference(e)) p.ItemConverter = AssetPath.Instance;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                // As Unity stores serializable classes inline, a nested one never has null strings, lists or classes.
                if (!typeof(Object).IsAssignableFrom(objectType))
                    c.DefaultCreator = () => { object o = SerializationRules.New(objectType); Cloner.FillNulls(o); return o; };
                c.DefaultCreatorNonPublic = false;
                // Game types follow Unity's field rules; stand-in value types (ObscuredInt, ...) keep their converter.
                if (objectType.Assembly != SerializationRules.StandIns) c.Converter = null;
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                return c;
            }
        }

        /// <summary>An asset reference in an asset file: the Resources path of the asset it points at.</summary>
        sealed class AssetPath : JsonConverter
        {
            internal static readonly AssetPath Instance = new AssetPath();
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.Value is string path && path.Length > 0 ? Resources.Load(path, objectType) : null;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue(value is Object o && o != null ? o.name : null);
        }

        static readonly JsonSerializerSettings AssetSettings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(true),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Ignore,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        /// <summary>Resources: an asset file's fields into the asset, other assets referenced by path.</summary>
        internal static void FromAssetJson(string json, object asset) => JsonConvert.PopulateObject(json, asset, AssetSettings);

        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(false),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                JsonSerializer.Create(Settings).Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return JsonConvert.DeserializeObject(json, type, Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }
    }
}
