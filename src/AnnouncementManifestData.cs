/*
 * The announcement manifest read from JSON: a date and the ids of the announcements it lists.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class AnnouncementManifestData {
    public System.DateTime date;
    public string[] announcementIds;
}
