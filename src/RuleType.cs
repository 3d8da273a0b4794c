/*
 * Rule kinds tagged through StringValue: TIME as "Duration", LIMITED_MOVE as "Moves".
 */
using CodeBureau;

public enum RuleType
{
    [StringValue("Duration")]
	TIME,
    [StringValue("Moves")]
    LIMITED_MOVE,
}
