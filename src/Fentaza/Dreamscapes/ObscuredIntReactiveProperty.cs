using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A reactive property holding an ObscuredInt: masked in memory, subscribers are told when it changes.
    /// </summary>
    [Serializable]
    public class ObscuredIntReactiveProperty : ReactiveProperty<ObscuredInt>
    {
        public ObscuredIntReactiveProperty()
        {
        }

        public ObscuredIntReactiveProperty(int initialValue) : base(initialValue)
        {
        }
    }
}
