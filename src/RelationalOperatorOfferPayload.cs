/// <summary>
/// Payload for comparison conditions: threshold value and operator name.
/// </summary>
public class RelationalOperatorOfferPayload : OfferPayload
{
    public int value = 0;
    public string operatorType = string.Empty;
}
