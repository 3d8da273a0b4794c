using Zenject;

/// <summary>
/// Builds the level's board and sets up its special entities when the scene starts, then runs the
/// match-three loop every frame.
/// </summary>
public class MatchThreeIniator : IInitializable, ITickable
{
    [Inject] private MatchThreeBoardIniatorSystem _boardIniatorSystem;
    [Inject] private MatchThreeSpecialEntityInitiator _specialEntityInitiator;
    [Inject] private MatchThreeRunningSystem _runningSystem;

    public void Initialize()
    {
        _boardIniatorSystem.Execute();
        _specialEntityInitiator.Execute();
    }

    public void Tick()
    {
        _runningSystem.Execute();
    }
}
