// Stand-in for Zenject 5's installers: Installer<> (plain classes, static Install), MonoInstaller (components), ScriptableObjectInstaller (assets).
using System;
using UnityEngine;

namespace Zenject
{
    public abstract class InstallerBase
    {
        [Inject] DiContainer _container = null;

        protected DiContainer Container => _container;

        public virtual bool IsEnabled => true;

        public abstract void InstallBindings();
    }

    public abstract class Installer : InstallerBase
    {
    }

    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container) => container.Instantiate<TDerived>().InstallBindings();
    }

    /// <summary>The two arguments go to the installer's constructor or [Inject] members by type, in order.</summary>
    public abstract class Installer<TParam1, TParam2, TDerived> : Installer where TDerived : Installer<TParam1, TParam2, TDerived>
    {
        public static void Install(DiContainer container, TParam1 p1, TParam2 p2)
            => container.Instantiate<TDerived>(new object[] { p1, p2 }).InstallBindings();
    }

    public class MonoInstallerBase : MonoBehaviour
    {
        [Inject] protected DiContainer Container { get; set; }

        public virtual bool IsEnabled => enabled;

        public virtual void InstallBindings() => throw new NotImplementedException();
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }

    public class ScriptableObjectInstallerBase : ScriptableObject
    {
        [Inject] DiContainer _container = null;

        protected DiContainer Container => _container;

        public virtual void InstallBindings() => throw new NotImplementedException();
    }

    public class ScriptableObjectInstaller : ScriptableObjectInstallerBase
    {
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
