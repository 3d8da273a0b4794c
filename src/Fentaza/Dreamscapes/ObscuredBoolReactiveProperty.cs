using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A reactive property holding an ObscuredBool: masked in memory, subscribers are told when it changes.
    /// </summary>
    [Serializable]
    public class ObscuredBoolReactiveProperty : ReactiveProperty<ObscuredBool>
    {
        public ObscuredBoolReactiveProperty()
        {
        }

        public ObscuredBoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }
}
