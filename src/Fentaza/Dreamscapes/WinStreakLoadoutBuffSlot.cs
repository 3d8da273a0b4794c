/*
 * A loadout buff slot that counts as active whenever the bookkeeping load data reports an existing
 * win streak.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class WinStreakLoadoutBuffSlot : BuffSlot
    {
        [Inject]
        private BookKeepingLoadData bookKeepingLoadData;

        public override bool IsBuffActive()
        {
            return bookKeepingLoadData.IsWinStreakExists;
        }
    }
}
