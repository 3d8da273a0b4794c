/*
 * Holds a multiplier limited both by a calendar window and by a duration counted from when it was
 * encountered; GetMultiplierValue returns multiplierValue only while both hold, otherwise 1.0.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;

using System.Runtime.Serialization;

/// <summary>
/// For Multiplier that activated by time (hours)
/// </summary>
[DataContract]
[Serializable]
public class TimeBasedMultiplierData : MultiplierData
{

	// durasi multiplier enabled dalam jam
    [DataMember]
    public ObscuredFloat multiplierDuration { get; private set; }

    // jam dan tanggal multiplier tersedia
    [DataMember]
    public ObscuredString multiplierStartDate { get; private set; }

    // jam dan tanggal multiplier berakhir
    [DataMember]
    public ObscuredString multiplierEndDate { get; private set; }	
		
    public TimeBasedMultiplierData() :base()
    {
        multiplierDuration = 0.0f;
        multiplierStartDate = MULTIPLIER_DEFAULT_DATE_STRING;
        multiplierEndDate = MULTIPLIER_DEFAULT_DATE_STRING;
    }

    public float GetMultiplierValue(DateTime now, DateTime encounteredDate)
    {
        if (IsMultiplierValid(now) == false)
        {
            return 1.0f;
        }

        if (IsMultiplierEnd(now, encounteredDate))
        {
            return 1.0f;
        }

        return multiplierValue;
    }

    public bool IsMultiplierValid(DateTime now)
    {
        var nowDate = now;
        // Parsing follows DateTime.Parse rules and throws on text it cannot read; both bounds are
        // inclusive.
        var startDate = DateTime.Parse(multiplierStartDate);
        var endDate = DateTime.Parse(multiplierEndDate);
        


        if (startDate.CompareTo(nowDate) > 0)
        {
            return false;
        }

        if (endDate.CompareTo(nowDate) < 0)
        {
            return false;
        }

        return true;
    }

    public bool IsMultiplierEnd(DateTime now, DateTime encounteredDate)
    {
        // Example: duration 2 hours, encountered 10:00: at 11:30 the end 12:00 is not earlier than
        // now, so it is still active; at 12:30 it has ended. With duration 0 it ends as soon as
        // now passes the encountered time.
        if (encounteredDate.AddHours(multiplierDuration).CompareTo(now) < 0)
        {
            return true;
        }

        return false;
    }
}
