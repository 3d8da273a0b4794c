// Stand-in for Zenject 5's injection attributes ([Inject], [InjectOptional]) and ZenjectException, plus ModestTree.Assert.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public abstract class InjectAttributeBase : Attribute
    {
        public bool Optional { get; set; }
        public object Id { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : InjectAttributeBase
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute() { Optional = true; }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static Zenject.ZenjectException CreateException(string message, params object[] parameters)
        {
            return new Zenject.ZenjectException(parameters == null || parameters.Length == 0 ? message : string.Format(message, parameters));
        }
    }
}
