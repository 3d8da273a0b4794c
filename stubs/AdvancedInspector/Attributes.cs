// Stand-in for Advanced Inspector (AdvancedInspector): its editor attributes, which only mark members for the Unity inspector.
using System;

namespace AdvancedInspector
{
    /// <summary>Base of the attributes that pick a field editor (the game derives PreviewSpriteAttribute from it).</summary>
    public abstract class FieldAttribute : Attribute { }

    public class InspectAttribute : Attribute
    {
        public InspectAttribute() { }
        public InspectAttribute(int priority) { Priority = priority; }
        public InspectAttribute(string methodName) { MethodName = methodName; }
        public int Priority { get; set; }
        public string MethodName { get; set; }
    }

    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }

    public class ReadOnlyAttribute : Attribute { }

    public class DontAllowSceneObjectAttribute : Attribute { }

    public class RestrictAttribute : Attribute
    {
        public RestrictAttribute(string methodName) { MethodName = methodName; }
        public string MethodName { get; set; }
    }

    public class DescriptorAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public class ExpandableAttribute : Attribute
    {
        public ExpandableAttribute(bool expandable) { Expandable = expandable; }
        public bool Expandable { get; set; }
    }

    public enum TextFieldType { Standard, Folder }

    public class TextFieldAttribute : Attribute
    {
        public TextFieldAttribute(TextFieldType type) { Type = type; }
        public TextFieldType Type { get; set; }
    }

    public class CollectionAttribute : Attribute
    {
        public CollectionAttribute(int size) { Size = size; }
        public int Size { get; set; }
    }

    public delegate void GenericEventHandler();

    /// <summary>An object that tells the inspector its data changed.</summary>
    public interface IDataChanged
    {
        event GenericEventHandler OnDataChanged;
        void DataChanged();
    }
}
