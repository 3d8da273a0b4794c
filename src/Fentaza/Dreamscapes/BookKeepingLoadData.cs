using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// What the loading steps found for this run: level manifest, announcements, offers, event data,
    /// the cloud copy of the player data and the widgets built from them. Nothing here is saved.
    /// </summary>
    public class BookKeepingLoadData
    {
        [Inject]
        private PlayerStateData playerStateData = null;

        [Inject]
        private PlayerIAPDataMutator playerIAPDataMutator = null;

        /// <summary>
        /// False until the local player data has been read; saves are dropped while it is false.
        /// </summary>
        public bool playerDataLoadedProperly;

        /// <summary>
        /// The match-three state the player left the last level in; IDLE before any level.
        /// </summary>
        public GameState lastGameState;

        public List<LevelDataManifestModel> levelDataManifestContainer;

        public PlayerData cloudPlayerData;
        public bool cloudPlayerDataConflict;

        public List<Announcement> announcementData;
        public ReactiveProperty<Announcement> currentAnnouncement;

        public List<IAPScheduleLevelData> iapScheduleLevelData;
        public List<IAPScheduleOnlineData> iapScheduleOnlineData;
        public List<IAPScheduleLevelData> iapScheduleQueueData;
        public List<IAPScheduleOnlineData> iapOnlineScheduleQueueData;
        public ReactiveProperty<IAPScheduleData> currentIAPOffer;

        public string currentGownEventId;
        public WinLevelRewardActionData gownEventData;
        public string currentBloomTheFlowerWinStreakId;
        public WinStreakRewardActionData bloomTheFlowerWinStreakData;

        public List<WidgetViewModelData> widgetGetRewardList;
        public List<WidgetViewModelData> widgetLocalOfferList;
        public List<WidgetViewModelData> widgetSpecialOfferList;
        public ReactiveCollection<WidgetViewModelData> widgetList;

        public BookKeepingLoadData()
        {
            lastGameState = GameState.IDLE;
            levelDataManifestContainer = new List<LevelDataManifestModel>();
            announcementData = new List<Announcement>();
            currentAnnouncement = new ReactiveProperty<Announcement>();
            iapScheduleLevelData = new List<IAPScheduleLevelData>();
            iapScheduleOnlineData = new List<IAPScheduleOnlineData>();
            iapScheduleQueueData = new List<IAPScheduleLevelData>();
            iapOnlineScheduleQueueData = new List<IAPScheduleOnlineData>();
            currentIAPOffer = new ReactiveProperty<IAPScheduleData>();
            currentGownEventId = string.Empty;
            currentBloomTheFlowerWinStreakId = string.Empty;
            widgetGetRewardList = new List<WidgetViewModelData>();
            widgetLocalOfferList = new List<WidgetViewModelData>();
            widgetSpecialOfferList = new List<WidgetViewModelData>();
            widgetList = new ReactiveCollection<WidgetViewModelData>();
        }

        public bool IsWinLevelRewardExists
        {
            get { return gownEventData != null; }
        }

        public bool IsWinStreakExists
        {
            get { return bloomTheFlowerWinStreakData != null; }
        }

        public bool IsAnnouncementDataExists
        {
            get { return announcementData.Count > 0; }
        }

        public bool HasIapOfferQueue
        {
            get { return iapScheduleQueueData.Count > 0 || iapOnlineScheduleQueueData.Count > 0; }
        }

        #region Announcement
        /// <summary>
        /// The first queued announcement becomes the current one; none left sets it to null.
        /// </summary>
        public void ApplyAnnouncement()
        {
            currentAnnouncement.Value = announcementData.Count > 0 ? announcementData[0] : null;
        }

        public void DequeueAnnouncement()
        {
            if (announcementData.Count > 0)
                announcementData.RemoveAt(0);
        }
        #endregion

        #region IAP offer
        /// <summary>
        /// Level offers are shown before online ones; none left sets the current offer to null.
        /// </summary>
        public void ApplyIapOffer()
        {
            if (iapScheduleQueueData.Count > 0)
                currentIAPOffer.Value = iapScheduleQueueData[0];
            else if (iapOnlineScheduleQueueData.Count > 0)
                currentIAPOffer.Value = iapOnlineScheduleQueueData[0];
            else
                currentIAPOffer.Value = null;
        }

        public void DequeueIapOffer()
        {
            if (iapScheduleQueueData.Count > 0)
                iapScheduleQueueData.RemoveAt(0);
            else if (iapOnlineScheduleQueueData.Count > 0)
                iapOnlineScheduleQueueData.RemoveAt(0);
        }

        public void SetCurrentIapOffer(IAPScheduleData iapScheduleData)
        {
            currentIAPOffer.Value = iapScheduleData;
        }

        /// <summary>
        /// An online offer names its bundle itself; a level offer sells its iapID.
        /// </summary>
        public string GetCurrentIAPOfferBundleId()
        {
            var offer = currentIAPOffer.Value;
            if (offer == null)
                return string.Empty;
            var online = offer as IAPScheduleOnlineData;
            return online != null ? online.iapBundleId : offer.iapID;
        }

        /// <summary>
        /// The level offers listed for the player's current level.
        /// </summary>
        public List<IAPScheduleLevelData> GetLevelIAPScheduleData(GameState gameState)
        {
            int level = playerStateData.level.Value;
            return iapScheduleLevelData.Where(x => x.IsLevelEqual(level, gameState)).ToList();
        }

        /// <summary>
        /// Level offers met before whose time has not run out, other than those in levelData.
        /// </summary>
        public List<IAPScheduleLevelData> GetEncounteredValidLocalIapOffer(List<IAPScheduleLevelData> levelData)
        {
            return iapScheduleLevelData.Where(x => !levelData.Contains(x)
                && playerIAPDataMutator.IAPLevelSchedule_EverEncounterIAP(x)
                && playerIAPDataMutator.IAPLevelSchedule_IsIAPDateStillValid(x)).ToList();
        }
        #endregion

        #region Widget
        public void AddRewardWidget(Announcement announcement)
        {
            var rewardActionData = announcement.GetAction().actionData as GetRewardActionData;
            if (rewardActionData == null)
                return;
            widgetGetRewardList.Add(new RewardWidgetViewModelData(announcement, rewardActionData));
            RefreshWidget();
        }

        public void AddLocalWidget(IAPScheduleData iapScheduleData)
        {
            if (widgetLocalOfferList.Any(x => x.ID == iapScheduleData.ID))
                return;
            DateTime endDate = playerIAPDataMutator.IAPLevelSchedule_GetEndDate(iapScheduleData);
            widgetLocalOfferList.Add(new LocalOfferWidgetViewModelData(iapScheduleData, endDate));
            RefreshWidget();
        }

        public void AddSpecialOfferWidget(IAPScheduleOnlineData iapScheduleOnlineData)
        {
            if (widgetSpecialOfferList.Any(x => x.ID == iapScheduleOnlineData.ID))
                return;
            DateTime endDate = playerIAPDataMutator.IAPLevelSchedule_GetEndDate(iapScheduleOnlineData);
            widgetSpecialOfferList.Add(new SpecialOfferWidgetViewModelData(iapScheduleOnlineData, endDate));
            RefreshWidget();
        }

        public void RemovePeriodicChallengeWidget(string id)
        {
            for (int i = widgetList.Count - 1; i >= 0; i--)
            {
                if (widgetList[i].ID == id)
                    widgetList.RemoveAt(i);
            }
        }

        /// <summary>
        /// Rebuilds the shown widgets: rewards, then local offers, then special offers; timed
        /// widgets whose end has passed are left out.
        /// </summary>
        public void RefreshWidget()
        {
            DateTime now = DateTime.UtcNow;
            var widgets = widgetGetRewardList.Concat(widgetLocalOfferList).Concat(widgetSpecialOfferList)
                .Where(x => !x.timeBased || x.endDate > now).ToList();
            widgetList.Clear();
            foreach (var widget in widgets)
                widgetList.Add(widget);
        }
        #endregion
    }
}
