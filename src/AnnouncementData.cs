using System.Collections.Generic;

using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// A named List&lt;Announcement&gt;. It adds no members.
/// </summary>
public class AnnouncementData : List<Announcement> { }
