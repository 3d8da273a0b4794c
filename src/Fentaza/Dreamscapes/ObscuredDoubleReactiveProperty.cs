using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A reactive property holding an ObscuredDouble: masked in memory, subscribers are told when it changes.
    /// </summary>
    [Serializable]
    public class ObscuredDoubleReactiveProperty : ReactiveProperty<ObscuredDouble>
    {
        public ObscuredDoubleReactiveProperty()
        {
        }

        public ObscuredDoubleReactiveProperty(double initialValue) : base(initialValue)
        {
        }
    }
}
