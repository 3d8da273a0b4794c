namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The decoration change being made, for the change-decoration analytics event and the saved
    /// landmark level.
    /// </summary>
    public class BookKeepingDecorationData
    {
        public ChangeDecorationData changeDecorationData;

        public BookKeepingDecorationData()
        {
            changeDecorationData = new ChangeDecorationData();
        }
    }
}
