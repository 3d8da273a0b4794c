/// <summary>
/// Makes the smart bomb that recreates an existing explosive elsewhere (a rocket's payload, the
/// copies a rainbow makes): same kind, colour and stripe direction.
/// </summary>
public class SmartBombController
{
    public SmartBomb GetSmartBomb(ExplosiveTile explosiveTile)
    {
        SmartBomb smartBomb = new SmartBomb();
        smartBomb.explosiveType = explosiveTile.ExplosiveData.explosiveType;
        smartBomb.tileColor = explosiveTile.tileData;
        smartBomb.matchDirection = MatchDirection.BOTH;
        StripeExplosiveTile stripe = explosiveTile as StripeExplosiveTile;
        if (stripe != null)
        {
            // A stripe runs across its match, so the match ran the other way.
            smartBomb.matchDirection = stripe.StripeDirection == Fentaza.Dreamscapes.StripeDirection.VERTICAL ? MatchDirection.HORIZONTAL : MatchDirection.VERTICAL;
        }
        return smartBomb;
    }
}
