/*
 * Serializable pair of a condition type string and its offer payload.
 */
using System;

[Serializable]
public class SegmentedOfferCondition
{
    public string type;
    public OfferPayload payload;
}
