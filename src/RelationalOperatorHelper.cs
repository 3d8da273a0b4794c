/// <summary>
/// Evaluates an operator code (EQ, GTE, LTE, LT or GT) between a left and a right value. The
/// payload overloads take the operator and right side from a RelationalOperatorOfferPayload and
/// forward to the plain overloads.
/// </summary>
public class RelationalOperatorHelper
{
    public static bool DoComparison(int leftSide, RelationalOperatorOfferPayload payload)
    {
        return DoComparison(leftSide, payload.operatorType, payload.value);
    }

    public static bool DoComparison(float leftSide, RelationalOperatorOfferPayload payload)
    {
        // payload.value is converted to float so the float overload compares it; for example, 2.5f
        // with GTE against 2 gives true.
        return DoComparison(leftSide, payload.operatorType, (float)payload.value);
    }

    public static bool DoComparison(int leftSide, string @operator, int rightSide)
    {
        switch (@operator)
        {
            case "EQ":
                return leftSide == rightSide;
            case "GTE":
                return leftSide >= rightSide;
            case "LTE":
                return leftSide <= rightSide;
            case "LT":
                return leftSide < rightSide;
            case "GT":
                return leftSide > rightSide;
            default:
                // Unknown, null or lowercase codes such as gte give false instead of throwing.
                return false;
        }
    }

    public static bool DoComparison(float leftSide, string @operator, float rightSide)
    {
        switch (@operator)
        {
            case "EQ":
                return leftSide == rightSide;
            case "GTE":
                return leftSide >= rightSide;
            case "LTE":
                return leftSide <= rightSide;
            case "LT":
                return leftSide < rightSide;
            case "GT":
                return leftSide > rightSide;
            default:
                // Same codes as the int overload; EQ here is exact float equality.
                return false;
        }
    }
}
