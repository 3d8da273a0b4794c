// Stand-in for spine-csharp 3.x data (Spine): skeleton data read from the exported Spine JSON (bones, skins, events, animation durations), Skeleton, Bone, MathUtils.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Spine
{
    public enum TransformMode { Normal, OnlyTranslation, NoRotationOrReflection, NoScale, NoScaleOrReflection }

    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
            Items[Count++] = item;
        }
    }

    public static class MathUtils
    {
        public const float PI = 3.1415927f;
        public const float radDeg = 180f / PI;
        public const float degRad = PI / 180f;

        public static float Sin(float radians) { return (float)Math.Sin(radians); }
        public static float Cos(float radians) { return (float)Math.Cos(radians); }
        public static float SinDeg(float degrees) { return (float)Math.Sin(degrees * degRad); }
        public static float CosDeg(float degrees) { return (float)Math.Cos(degrees * degRad); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }

    public class BoneData
    {
        internal int index;
        internal string name;
        // Fields, as spine-csharp's (the game's BoneMatrix reads them).
        public BoneData parent;
        public float length, x, y, rotation, scaleX = 1, scaleY = 1, shearX, shearY;
        public TransformMode transformMode = TransformMode.Normal;

        public BoneData(int index, string name, BoneData parent)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            this.index = index; this.name = name; this.parent = parent;
        }

        public override string ToString() { return name; }
    }

    public class Bone
    {
        internal BoneData data;
        public Bone parent;
        public float x, y, rotation, scaleX, scaleY, shearX, shearY;

        public Bone(BoneData data, Bone parent)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
            this.parent = parent;
            SetToSetupPose();
        }


        internal void SetToSetupPose()
        {
            x = data.x; y = data.y; rotation = data.rotation;
            scaleX = data.scaleX; scaleY = data.scaleY; shearX = data.shearX; shearY = data.shearY;
        }

        public override string ToString() { return data.name; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name ?? throw new ArgumentNullException(nameof(name)); }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class EventData
    {
        public EventData(string name) { Name = name ?? throw new ArgumentNullException(nameof(name)); }
        public string Name { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() { return Name; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            Time = time; Int = data.Int; Float = data.Float; String = data.String;
        }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() { return Data.Name; }
    }

    /// <summary>An animation's length and the events keyed in it (sorted by time).</summary>
    public class Animation
    {
        internal readonly List<Event> events = new List<Event>();

        public Animation(string name, float duration)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
        public override string ToString() { return Name; }
    }

    public class SkeletonData
    {
        /// <summary>Length of animations made up for data without a JSON export (missing art).</summary>
        internal const float DefaultDuration = 1f;

        public string Name { get; set; }
        public ExposedList<BoneData> Bones { get; } = new ExposedList<BoneData>();
        public ExposedList<Skin> Skins { get; } = new ExposedList<Skin>();
        public ExposedList<EventData> Events { get; } = new ExposedList<EventData>();
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
        public Skin DefaultSkin { get; set; }

        /// <summary>Data without an export: any animation or skin asked for exists, animations last DefaultDuration.</summary>
        internal bool blank = true;

        /// <summary>
        /// A null name matches nothing and gives null here, where spine-csharp's FindBone,
        /// FindEvent, FindSkin and FindAnimation throw ArgumentNullException.
        /// </summary>
        static T Find<T>(ExposedList<T> list, Func<T, string> name, string wanted) where T : class
        {
            for (int i = 0; i < list.Count; i++) if (name(list.Items[i]) == wanted) return list.Items[i];
            return null;
        }

        public BoneData FindBone(string boneName) { return Find(Bones, b => b.name, boneName); }
        public EventData FindEvent(string eventName) { return Find(Events, e => e.Name, eventName); }

        public Skin FindSkin(string skinName)
        {
            var skin = Find(Skins, s => s.Name, skinName);
            // On blank data a missing non-empty skin name is added and returned, so SetSkin never
            // fails there; spine-csharp returns null for a skin it does not have.
            if (skin == null && blank && !string.IsNullOrEmpty(skinName)) Skins.Add(skin = new Skin(skinName));
            return skin;
        }

        public Animation FindAnimation(string animationName)
        {
            var animation = Find(Animations, a => a.Name, animationName);
            // Likewise, a missing animation on blank data is made with DefaultDuration and kept,
            // so later lookups return that same one; spine-csharp returns null.
            if (animation == null && blank && !string.IsNullOrEmpty(animationName))
                Animations.Add(animation = new Animation(animationName, DefaultDuration));
            return animation;
        }

        /// <summary>Reads a Spine JSON export: bones, skins, events, and each animation's duration (its last key time) and keyed events.</summary>
        internal static SkeletonData ReadJson(string json, string name)
        {
            var data = new SkeletonData { Name = name, blank = false };
            var root = JObject.Parse(json);
            if (root["bones"] is JArray bones)
                foreach (JObject b in bones)
                {
                    // A bone with no parent, or one naming a parent not read yet, gets a null
                    // parent and becomes a root here; spine-csharp's SkeletonJson throws when the
                    // named parent is not found.
                    var bd = new BoneData(data.Bones.Count, (string)b["name"], data.FindBone((string)b["parent"] ?? ""))
                    {
                        length = F(b, "length", 0), x = F(b, "x", 0), y = F(b, "y", 0), rotation = F(b, "rotation", 0),
                        scaleX = F(b, "scaleX", 1), scaleY = F(b, "scaleY", 1), shearX = F(b, "shearX", 0), shearY = F(b, "shearY", 0),
                    };
                    TransformMode mode;
                    if (Enum.TryParse((string)b["transform"] ?? "", true, out mode)) bd.transformMode = mode;
                    data.Bones.Add(bd);
                }
            // 3.x exports skins as {name: ...}; 3.8 as [{name: ...}].
            if (root["skins"] is JObject skinMap) foreach (var p in skinMap.Properties()) data.Skins.Add(new Skin(p.Name));
            if (root["skins"] is JArray skinList) foreach (JObject s in skinList) data.Skins.Add(new Skin((string)s["name"]));
            data.DefaultSkin = data.FindSkin("default");
            if (root["events"] is JObject events)
                foreach (var p in events.Properties())
                {
                    var e = (JObject)p.Value;
                    data.Events.Add(new EventData(p.Name) { Int = (int)F(e, "int", 0), Float = F(e, "float", 0), String = (string)e["string"] ?? "" });
                }
            if (root["animations"] is JObject animations)
                foreach (var p in animations.Properties())
                {
                    // Only the length is kept, with no timelines: it is the largest "time" value
                    // anywhere under the animation, so keys at 0, 0.4 and 1.25 give 1.25.
                    var animation = new Animation(p.Name, MaxTime(p.Value));
                    if (p.Value["events"] is JArray keys)
                        foreach (JObject k in keys)
                        {
                            var ed = data.FindEvent((string)k["name"]);
                            // A key naming an undefined event is skipped here, where SkeletonJson
                            // throws.
                            if (ed == null) continue;
                            animation.events.Add(new Event(F(k, "time", 0), ed)
                            {
                                Int = k["int"] != null ? (int)k["int"] : ed.Int,
                                Float = F(k, "float", ed.Float),
                                String = (string)k["string"] ?? ed.String,
                            });
                        }
                    animation.events.Sort((a, b) => a.Time.CompareTo(b.Time));
                    data.Animations.Add(animation);
                }
            return data;
        }

        static float F(JObject o, string key, float fallback) { return o[key] != null ? (float)o[key] : fallback; }

        static float MaxTime(JToken token)
        {
            float max = 0;
            if (token is JObject o)
                foreach (var p in o.Properties())
                    max = Math.Max(max, p.Name == "time" && p.Value.Type != JTokenType.Object ? (float)p.Value : MaxTime(p.Value));
            else if (token is JArray a)
                foreach (var item in a) max = Math.Max(max, MaxTime(item));
            return max;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            for (int i = 0; i < data.Bones.Count; i++)
            {
                var bd = data.Bones.Items[i];
                Bones.Add(new Bone(bd, bd.parent == null ? null : Bones.Items[bd.parent.index]));
            }
            Skin = data.DefaultSkin;
        }

        public SkeletonData Data { get; private set; }
        public ExposedList<Bone> Bones { get; } = new ExposedList<Bone>();
        public Skin Skin { get; private set; }
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }


        public void SetSkin(string skinName)
        {
            var skin = Data.FindSkin(skinName);
            if (skin == null) throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            Skin = skin;
        }
    }
}
