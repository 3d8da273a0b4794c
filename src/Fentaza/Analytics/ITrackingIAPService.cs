namespace Fentaza.Analytics
{
    /// <summary>
    /// Checks a store receipt with the tracking backend.
    /// </summary>
    public interface ITrackingIAPService
    {
    }
}
