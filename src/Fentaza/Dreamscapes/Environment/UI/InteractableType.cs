namespace Fentaza.Dreamscapes.Environment.UI
{
    /// <summary>
    /// The kind of UI element a forwarded click acts on.
    /// </summary>
    public enum InteractableType
    {
        BUTTON,
        TOGGLE
    }
}
