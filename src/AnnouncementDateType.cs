/// <summary>
/// Which date picks the day's announcements: the server's, or a date a tester set.
/// </summary>
public enum AnnouncementDateType
{
    SERVER_DATE,
    CUSTOM,
}
