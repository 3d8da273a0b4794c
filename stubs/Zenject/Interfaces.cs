// Stand-in for Zenject 5's lifecycle interfaces: the contexts call them on the objects bound under them.
namespace Zenject
{
    public interface IInitializable { void Initialize(); }

    public interface ITickable { void Tick(); }

    public interface ILateTickable { void LateTick(); }

    public interface IFixedTickable { void FixedTick(); }

    public interface ILateDisposable { void LateDispose(); }
}
