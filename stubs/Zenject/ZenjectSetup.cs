// Stand-in for the Zenject project settings: the project-wide installers the start program registers for ProjectContext.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class ZenjectSetup
    {
        /// <summary>Installers of the ProjectContext, made when it is first needed. Each entry is a MonoInstaller type
        /// (added to the ProjectContext object), a Func&lt;GameObject, Zenject.MonoInstaller&gt; (adds and sets up its
        /// installer on that object), a ScriptableObjectInstaller instance, or a ScriptableObjectInstaller type.
        /// Scriptable object installers install first, then mono installers, each group in list order.</summary>
        public static readonly List<object> ProjectInstallers = new List<object>();
    }
}
