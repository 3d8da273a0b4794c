// Stand-in for the CodeBureau StringEnum helper: [StringValue] text on enum members, read and parsed back.
using System;
using System.Reflection;

namespace CodeBureau
{
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value) { Value = value; }
        public string Value { get; private set; }
    }

    public static class StringEnum
    {
        /// <summary>The member's [StringValue] text, or null when it has none.</summary>
        public static string GetStringValue(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            StringValueAttribute attr = field == null ? null : field.GetCustomAttribute<StringValueAttribute>(false);
            return attr == null ? null : attr.Value;
        }

        /// <summary>The member whose [StringValue] is the text, or null when none matches.</summary>
        public static object Parse(Type type, string stringValue) { return Parse(type, stringValue, false); }

        public static object Parse(Type type, string stringValue, bool ignoreCase)
        {
            if (!type.IsEnum) throw new ArgumentException("Supplied type must be an Enum.  Type was " + type);
            StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                StringValueAttribute attr = field.GetCustomAttribute<StringValueAttribute>(false);
                if (attr != null && string.Equals(attr.Value, stringValue, cmp)) return field.GetValue(null);
            }
            return null;
        }
    }
}

namespace CodeBureau.MainMenu
{
    /// <summary>Placeholder: the game imports this namespace but names nothing in it.</summary>
    public static class NamespacePlaceholder { }
}
