using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A config value with a multiplier applied, e.g. a multiplier of 1.5 on 100 gives 150. The value is
/// worked out when read and rounded down to a whole number.
/// </summary>
public class MultipliedObscuredInt
{
    private ObscuredFloat multiplier;
    private ObscuredInt baseValue;

    public MultipliedObscuredInt(float multiplier, ObscuredInt baseValue)
    {
        this.multiplier = multiplier;
        this.baseValue = baseValue;
    }

    public ObscuredInt Value
    {
        get { return (int)(multiplier * baseValue); }
    }
}
