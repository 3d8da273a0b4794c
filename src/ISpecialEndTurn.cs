/// <summary>
/// A board entity that acts once at the end of a turn (chocolate spreading, colour switching, ...).
/// The running system starts every one, then waits until each reports finishSpecial.
/// </summary>
public interface ISpecialEndTurn
{
    bool finishSpecial { get; }
    int endTurnOrder { get; }
    void OnSpecialEndTurn();
}
