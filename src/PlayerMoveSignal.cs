using Zenject;

/// <summary>
/// Carries whether the move used up a turn.
/// </summary>
public class PlayerMoveSignal : Signal<PlayerMoveSignal, bool>
{
}
