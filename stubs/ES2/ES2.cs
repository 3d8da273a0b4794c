// Stand-in for Easy Save 2 (ES2, ES2Settings, ES2Type, ES2Reader/ES2Writer, ES2Types): saves are JSON files in Application.persistentDataPath (or PlayerPrefs entries).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>How and where a save is kept. Encryption settings are accepted; saves are stored plainly.</summary>
public class ES2Settings
{
    public enum EncryptionType { Aes128, Obfuscate }
    public enum SaveLocation { File, PlayerPrefs }

    public bool encrypt;
    public EncryptionType encryptionType = EncryptionType.Aes128;
    public SaveLocation saveLocation = SaveLocation.File;
}

/// <summary>
/// "name" is a whole file (or PlayerPrefs key) holding one value; "name?tag=x" is the tag x inside it,
/// beside the file's other tags. A file is a JSON object of tag to value (the untagged value under "").
/// </summary>
public static class ES2
{
    public static bool Exists(string identifier) { return Exists(identifier, null); }
    public static bool Exists(string identifier, ES2Settings settings)
    {
        ES2Store s = new ES2Store(identifier, settings);
        JObject file = s.ReadFile();
        return file != null && (s.Tag == null || file[s.Tag] != null);
    }

    public static void Delete(string identifier, ES2Settings settings)
    {
        ES2Store s = new ES2Store(identifier, settings);
        if (s.Tag == null) { s.DeleteFile(); return; }
        JObject file = s.ReadFile();
        if (file != null && file.Remove(s.Tag)) s.WriteFile(file);
    }

    public static void Save<T>(T data, string identifier) { Save(data, identifier, null); }
    public static void Save<T>(T data, string identifier, ES2Settings settings) { new ES2Store(identifier, settings).Put(ES2Json.ToToken(data)); }
    public static void Save<T>(List<T> data, string identifier, ES2Settings settings) { Save<List<T>>(data, identifier, settings); }
    public static void Save<T>(HashSet<T> data, string identifier, ES2Settings settings) { Save<HashSet<T>>(data, identifier, settings); }

    public static T Load<T>(string identifier) { return Load<T>(identifier, null); }
    public static T Load<T>(string identifier, ES2Settings settings) { return ES2Json.FromToken<T>(new ES2Store(identifier, settings).Get()); }

    public static List<T> LoadList<T>(string identifier) { return Load<List<T>>(identifier, null); }
    public static List<T> LoadList<T>(string identifier, ES2Settings settings) { return Load<List<T>>(identifier, settings); }
    public static T[] LoadArray<T>(string identifier) { return Load<T[]>(identifier, null); }
    public static T[] LoadArray<T>(string identifier, ES2Settings settings) { return Load<T[]>(identifier, settings); }
    public static HashSet<T> LoadHashSet<T>(string identifier) { return Load<HashSet<T>>(identifier, null); }
    public static HashSet<T> LoadHashSet<T>(string identifier, ES2Settings settings) { return Load<HashSet<T>>(identifier, settings); }
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) { return Load<Dictionary<TKey, TValue>>(identifier, null); }
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier, ES2Settings settings) { return Load<Dictionary<TKey, TValue>>(identifier, settings); }
}

/// <summary>A custom serializer for one type (the game's ES2UserType_* classes): writes and reads its fields in order.</summary>
public abstract class ES2Type
{
    public Type type;

    protected ES2Type(Type type) { this.type = type; }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
    public virtual void Read(ES2Reader reader, object c) { throw new NotSupportedException(GetType().Name + " cannot read into an existing object"); }
}

/// <summary>Writes an ES2Type's values, in order, into a JSON array.</summary>
public class ES2Writer
{
    internal readonly JArray values = new JArray();

    public void Write<T>(T param) { values.Add(ES2Json.ToToken(param)); }
    public void Write<T>(List<T> param) { values.Add(ES2Json.ToToken(param)); }
}

/// <summary>Reads an ES2Type's values back in the order they were written.</summary>
public class ES2Reader
{
    private readonly JArray values;
    private int next;

    internal ES2Reader(JArray values) { this.values = values; }

    public T Read<T>() { return ES2Json.FromToken<T>(Next()); }
    public List<T> ReadList<T>() { return ES2Json.FromToken<List<T>>(Next()); }

    private JToken Next()
    {
        if (next >= values.Count) throw new EndOfStreamException("Easy Save 2: read past the end of the saved data");
        return values[next++];
    }
}

namespace ES2Types
{
    /// <summary>Placeholder: the game imports this namespace (the library's built-in ES2Type classes) but names nothing in it.</summary>
    public static class NamespacePlaceholder { }
}

/// <summary>One save slot: a file in persistentDataPath (or a PlayerPrefs key) and an optional tag inside it.</summary>
internal sealed class ES2Store
{
    private readonly string name;
    private readonly bool prefs;
    public readonly string Tag;

    public ES2Store(string identifier, ES2Settings settings)
    {
        if (string.IsNullOrEmpty(identifier)) throw new ArgumentException("Easy Save 2: empty identifier");
        int q = identifier.IndexOf('?');
        name = q < 0 ? identifier : identifier.Substring(0, q);
        // Only the tag parameter is read, and any other parameter after the question mark is
        // ignored here. Easy Save 2 itself also accepts settings such as encryption and a password
        // in the identifier.
        if (q >= 0)
            foreach (string part in identifier.Substring(q + 1).Split('&'))
                if (part.StartsWith("tag=", StringComparison.Ordinal)) Tag = part.Substring(4);
        prefs = settings != null && settings.saveLocation == ES2Settings.SaveLocation.PlayerPrefs;
    }

    private string FilePath { get { return Path.Combine(Application.persistentDataPath, name); } }

    public JObject ReadFile()
    {
        string text = prefs ? (PlayerPrefs.HasKey(name) ? PlayerPrefs.GetString(name) : null)
                            : (File.Exists(FilePath) ? File.ReadAllText(FilePath) : null);
        return text == null ? null : JObject.Parse(text);
    }

    public void WriteFile(JObject file)
    {
        string text = file.ToString(Formatting.None);
        if (prefs) { PlayerPrefs.SetString(name, text); return; }
        string dir = Path.GetDirectoryName(FilePath);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(FilePath, text);
    }

    public void DeleteFile()
    {
        if (prefs) PlayerPrefs.DeleteKey(name);
        else if (File.Exists(FilePath)) File.Delete(FilePath);
    }

    public void Put(JToken value)
    {
        JObject file = Tag == null ? new JObject() : (ReadFile() ?? new JObject());
        file[Tag ?? ""] = value;
        WriteFile(file);
    }

    public JToken Get()
    {
        JObject file = ReadFile();
        if (file == null) throw new FileNotFoundException("Easy Save 2: \"" + name + "\" does not exist");
        JToken value = Tag == null ? (file[""] ?? file.Properties().Select(p => p.Value).FirstOrDefault()) : file[Tag];
        if (value == null) throw new KeyNotFoundException("Easy Save 2: tag \"" + Tag + "\" does not exist in \"" + name + "\"");
        return value;
    }
}

/// <summary>JSON for saved values; types with an ES2Type (found by reflection) go through it.</summary>
internal static class ES2Json
{
    private static Dictionary<Type, ES2Type> userTypes;
    private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new UserTypeConverter() } });

    public static JToken ToToken<T>(T value) { return value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer); }
    public static T FromToken<T>(JToken token) { return token.ToObject<T>(Serializer); }

    private static Dictionary<Type, ES2Type> UserTypes
    {
        get
        {
            if (userTypes != null) return userTypes;
            Dictionary<Type, ES2Type> found = new Dictionary<Type, ES2Type>();
            Assembly stubs = typeof(ES2Type).Assembly;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != stubs && !a.GetReferencedAssemblies().Any(n => n.Name == stubs.GetName().Name)) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    if (typeof(ES2Type).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        ES2Type es2Type = (ES2Type)Activator.CreateInstance(t);
                        found[es2Type.type] = es2Type;
                    }
            }
            return userTypes = found;
        }
    }

    private sealed class UserTypeConverter : JsonConverter
    {
        public override bool CanConvert(Type t) { return UserTypes.ContainsKey(t); }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ES2Writer w = new ES2Writer();
            UserTypes[value.GetType()].Write(value, w);
            w.values.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            return UserTypes[t].Read(new ES2Reader(JArray.Load(reader)));
        }
    }
}
