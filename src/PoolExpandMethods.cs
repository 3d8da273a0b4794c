/// <summary>
/// How a DynamicPoolManager pool grows when every instance is in use. Both spellings of one at a
/// time are used by callers.
/// </summary>
public enum PoolExpandMethods
{
    DOUBLE,
    ONE_AT_A_TIME,
    OneAtATime = ONE_AT_A_TIME
}
