using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A reactive property holding an ObscuredString: masked in memory, subscribers are told when it changes.
    /// </summary>
    [Serializable]
    public class ObscuredStringReactiveProperty : ReactiveProperty<ObscuredString>
    {
        public ObscuredStringReactiveProperty()
        {
        }

        public ObscuredStringReactiveProperty(string initialValue) : base(initialValue)
        {
        }
    }
}
