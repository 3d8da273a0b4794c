namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Project-wide slot for dialogue state; bound in GlobalDataInstaller. Nothing is kept in it yet.
    /// </summary>
    public class BookKeepingDialogueData
    {
    }
}
