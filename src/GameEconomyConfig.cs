using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class GameEconomyConfig
{
    /// <summary>
    /// GameSettingManager replaces each row whole, so nothing is merged with earlier values.
    /// </summary>
    [DataMember]
    public GameplayRow GamePlayCurrencyConstant;

    [DataMember]
    public BoostersRow BoosterCurrencyConstant;

    [DataMember]
    public MiscRow MiscCurrencyConstant;

    [DataMember]
    public AdsRow AdsCurrencyConstant;
}
