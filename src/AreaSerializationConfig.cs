/// <summary>
/// String constants for the parts of a serialized area. SpriteSerializationProcessor compares a
/// surrogate's TextureName against EMPTY_SPRITE_STRING, and on a match it clears the sprite instead
/// of looking one up.
/// </summary>
public class AreaSerializationConfig
{
    public const string PARENT_TRANSFORM_STRING = "Transform";
    public const string SPRITE_CONTAINER_STRING = "SpriteContainer";
    public const string SPRITE_RENDERER_STRING = "SpriteRenderer";

    public const string SPRITE_TRANSFORM_STRING = "SpriteTransform";

    public const string DECORATION_ARRAY_NAME = "Decorations";

    public const string EMPTY_SPRITE_STRING = "Empty";
    public const string NAME_STRING = "Name";

    public const string DECORATION_OBJECT_COMPONENT_STRING = "DecorationObject";
}
