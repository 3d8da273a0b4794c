/*
 * Style for one local notification read from JSON: its ID and a background color parsed from an
 * HTML color string.
 */
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class LocalNotificationData
{
	[DataMember] public string ID;
	[DataMember(Name = "bgColor")]
	public string BGColor {
		get { return bgColor.ToString(); }
		set { ColorUtility.TryParseHtmlString (value, out bgColor); }
	}
	public Color bgColor;
}
