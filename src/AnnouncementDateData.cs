using System;

/// <summary>
/// The announcement date AnnouncementService uses; the tester path's date setter may switch it to a
/// custom date.
/// </summary>
public static class AnnouncementDateData
{
    public static AnnouncementDateType announcementDateType = AnnouncementDateType.SERVER_DATE;
    public static DateTime announcementCustomDate = DateTime.Today;
}
