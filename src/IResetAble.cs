/// <summary>
/// A window or system that can go back to the state it had before it was first shown or used.
/// </summary>
public interface IResetAble
{
    void Reset();
}
