/// <summary>
/// A step of the match-three flow. Callers run it through Execute; subclasses put their work in
/// ExecuteSystem.
/// </summary>
public abstract class BaseSystem
{
    public void Execute()
    {
        ExecuteSystem();
    }

    protected abstract void ExecuteSystem();
}
