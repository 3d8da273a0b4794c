/*
 * Holds a multiplier that applies during a daily time-of-day window; GetMultiplierValue returns
 * multiplierValue inside the window and 1.0 outside, so the result can be used directly as a
 * factor.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

/// <summary>
/// For multiplier that activated in certain hour
/// </summary>
[DataContract]
[Serializable]
public class DailyMultiplierData : MultiplierData
{
    
    // jam mulai multiplier dalam waktu
    [DataMember]
    public ObscuredString startHour { get; private set; }

    // jam berakhir mutiplier dalam waktu
    [DataMember]
    public ObscuredString endHour { get; private set; }
    
    public DailyMultiplierData():base()
    {
        startHour = MULTIPLIER_DEFAULT_DATE_STRING;
        endHour = MULTIPLIER_DEFAULT_DATE_STRING;
    }

    public float GetMultiplierValue(DateTime now)
    {
        if (IsMultiplierValid(now))
        {
            return multiplierValue;
        }
        else
            return 1.0f;

    }

    public bool IsMultiplierValid(DateTime now)
    {
        // Only the time of day is compared, so the calendar date of now is ignored; both bounds
        // are inclusive, e.g. start 08:00, end 20:00 and now 21:30 fails the end check and yields
        // 1.0.
        var nowDate = now.TimeOfDay;
        var startDate = TimeSpan.Parse(startHour);
        var endDate = TimeSpan.Parse(endHour);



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

}
