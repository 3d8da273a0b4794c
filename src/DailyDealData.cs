/*
 * One deal entry as read from JSON: its id, whether it was bought, the purchase date text, and its
 * price and rewards.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class DailyDealData
{
    [DataMember]
    [JsonProperty("id")]
    public string id;

    [DataMember]
    [JsonProperty("isPurchased")]
    public bool isPurchased;

    [DataMember]
    [JsonProperty("purchaseDate")]
    public string purchaseDate;

    [DataMember]
    [JsonProperty("dealData")]
    public DealDetailData dealData;
}
