/*
 * Records how the player has met in-app purchase offers, all inside the injected PlayerIAPData. It
 * keeps the level at which each level-based schedule was last encountered, a saved end date string
 * per schedule or offer id, purchase counts, claimed rewards and the player's purchase type. An
 * offer's end date is fixed on first encounter as now plus its duration in seconds. After that it
 * is read back from storage and clipped to an online schedule's or offer's expiry date.
 * IsIAPScheduleValid combines the purchase limit with that end date, and encounter updates fire
 * the injected encounter signal.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;
    using UnityEngine;
    using Zenject;

    public class PlayerIAPDataMutator
    {
        [Inject] private PlayerIAPData playerIAPData;
        [Inject] private GlobalSignal.EncounterIAPSignal encounterIAPSignal;

        // public ================================================= //
        public PlayerIAPDataMutator()
        {

        }

        // level iap === ================================================= //

        public void SetPlayerBuyIAPLevelMetList(Dictionary<string, int> playerBuyIAPLevelMet)
        {
            this.playerIAPData.iapLastLevelMet = playerBuyIAPLevelMet;
        }

        public void IAPLevelSchedule_SaveEncounterIAPLevel(string scheduleID, int levelEncounter)
        {
            if (this.playerIAPData.iapLastLevelMet.ContainsKey(scheduleID))
            {
                this.playerIAPData.iapLastLevelMet[scheduleID] = levelEncounter;
            }
            else
            {
                this.playerIAPData.iapLastLevelMet.Add(scheduleID, levelEncounter);
            }
        }

        public int IAPLevelSchedule_GetLevelEncounterIAP(string scheduleID)
        {
            if (this.playerIAPData.iapLastLevelMet.ContainsKey(scheduleID))
            {
                return this.playerIAPData.iapLastLevelMet[scheduleID];
            }
            // -1 means no saved encounter level. IAPLevelSchedule_GetEndDate also stores -1, and
            // IAPLevelSchedule_EverEncounterIAP treats -1 as never encountered.
            return -1;
        }

        public Boolean IAPLevelSchedule_IsEncounterLevelIAPSame(string scheduleID, 
            int currentLevel, GameState lastGameState)
        {
            var iapLevel = this.IAPLevelSchedule_GetLevelEncounterIAP(scheduleID);
            // After ON_WIN the saved level is compared with currentLevel - 1, so with a saved 9
            // and a current 10 the result is true after a win and false otherwise.
            if(lastGameState == GameState.ON_WIN)
            {
                return iapLevel == currentLevel - 1;
            }
            return iapLevel == currentLevel;
        }

        public void IAPLevelSchedule_TryUpdateEncounter(IAPScheduleLevelData scheduleData,
            int currentLevel, GameState lastGameState)
        {
            // Only a new encounter level does this work: it resets the end date with overrideSave
            // true, stores the level from GetLevelEqual, and fires the signal here after
            // IAPLevelSchedule_EncounterIAP has already fired it once.
            if (!this.IAPLevelSchedule_IsEncounterLevelIAPSame(scheduleData.ID, currentLevel, lastGameState))
            {
                this.IAPLevelSchedule_EncounterIAP(scheduleData, true);
                this.IAPLevelSchedule_SaveEncounterIAPLevel(
                    scheduleData.ID,
                    scheduleData.GetLevelEqual(currentLevel, lastGameState));

                this.encounterIAPSignal.Fire();
            }
        }

        // life schedule iap === ================================================= //

        public void SetPlayerBuyIAPEndDateList(Dictionary<string, string> playerBuyIAPLevelEndDate)
        {
            this.playerIAPData.iapScheduleEndDate = playerBuyIAPLevelEndDate;
        }

        public DateTime IAPLevelSchedule_GetEndDate(IAPScheduleData iapScheduleData)
        {
            // This computed date is used only on first encounter; an end date that is already
            // saved is not overwritten on this path, so the result stays fixed from the first
            // call.
            var endDate = DateTime.UtcNow.AddSeconds(iapScheduleData.duration);
            if (!this.IAPLevelSchedule_EverEncounterIAP(iapScheduleData))
            {
                this.IAPLevelSchedule_SaveEncounterIAP(iapScheduleData.ID, endDate);
                // A level schedule also gets -1 as its level, so it still counts as never
                // encountered until IAPLevelSchedule_TryUpdateEncounter stores a real level.
                if (iapScheduleData is IAPScheduleLevelData)
                {
                    this.IAPLevelSchedule_SaveEncounterIAPLevel(iapScheduleData.ID, -1);
                }
            }
            // The stored string is read back, so the result is the date saved first, parsed with
            // DateTime.Parse from the text that DateTime.ToString wrote.
            endDate = DateTime.Parse(this.playerIAPData.iapScheduleEndDate[iapScheduleData.ID]);

            if (iapScheduleData is IAPScheduleOnlineData)
            {
                var onlineSchedule = (IAPScheduleOnlineData)iapScheduleData;

                // An online schedule cannot outlast its expiryDate; if the saved end date is later
                // than the expiry, the expiry is returned.
                if (onlineSchedule.expiryDate < endDate)
                {
                    endDate = onlineSchedule.expiryDate;
                }
            }

            return endDate;
        }

        /// <summary>
        /// The same for a segmented offer: the first call saves now plus duration, and an online
        /// offer ends at its expiryDate if that is earlier.
        /// </summary>
        public DateTime IapOffer_GetEndDate(OfferBundle offerBundle)
        {
            this.IAPLevelSchedule_SaveEncounterIAP(offerBundle.ID, DateTime.UtcNow.AddSeconds(offerBundle.duration));
            var endDate = DateTime.Parse(this.playerIAPData.iapScheduleEndDate[offerBundle.ID]);

            // expiryDate is nullable, and when it has no value the saved end date stands.
            if (offerBundle.expiryDate.HasValue && offerBundle.expiryDate.Value < endDate)
            {
                endDate = offerBundle.expiryDate.Value;
            }

            return endDate;
        }

        public Boolean IAPLevelSchedule_IsIAPDateStillValid(IAPScheduleData iapScheduleData)
        {
            // The schedule is valid while now is strictly before the end date. Calling this also
            // saves an end date on first use, through IAPLevelSchedule_GetEndDate.
            if (DateTime.UtcNow.CompareTo(this.IAPLevelSchedule_GetEndDate(iapScheduleData)) < 0)
            {
                return true;
            }
            return false;
        }

        public TimeSpan IAPLevelSchedule_GetRemainingTimeSpan(IAPScheduleData iapScheduleData)
        {
            var endDate = this.IAPLevelSchedule_GetEndDate(iapScheduleData);
            // The result is negative once the end date has passed, so an end 10 seconds ago gives
            // -10 seconds.
            var remainingTime = endDate.Subtract(DateTime.UtcNow);
            return remainingTime;
        }

        public void IAPLevelSchedule_EncounterIAP(IAPScheduleData iapScheduleData, Boolean overrideSave = false)
        {
            // With overrideSave true, an already saved end date is reset to now plus duration;
            // with false, the first saved date is kept.
            this.IAPLevelSchedule_SaveEncounterIAP(iapScheduleData.ID, DateTime.UtcNow.AddSeconds(iapScheduleData.duration), overrideSave);
            this.encounterIAPSignal.Fire();
        }

        private static DateTime defaultEndDate = new DateTime(1990, 1, 1);

        public Boolean IAPLevelSchedule_EverEncounterIAP(IAPScheduleData iapScheduleData)
        {
            // A level schedule counts as encountered only once a real level is stored; an end date
            // alone, or a stored level of -1, is not enough.
            if (iapScheduleData is IAPScheduleLevelData)
            {
                if(!this.playerIAPData.iapLastLevelMet.ContainsKey(iapScheduleData.ID) ||
                    this.playerIAPData.iapLastLevelMet[iapScheduleData.ID] == -1)
                {
                    return false;
                }
            }
            return this.playerIAPData.iapScheduleEndDate.ContainsKey(iapScheduleData.ID);
        }

        /// <summary>
        /// This string overload checks only the end date map, unlike the overload that takes
        /// schedule data.
        /// </summary>
        public Boolean IAPLevelSchedule_EverEncounterIAP(string iapScheduleID)
        {
            return this.playerIAPData.iapScheduleEndDate.ContainsKey(iapScheduleID);
        }


        public void IAPLevelSchedule_SaveEncounterIAP(string scheduleID, DateTime dateTime, Boolean overrideSave = false)
        {
            // Writes only when nothing is saved yet or when overriding; the inner branch then
            // either overwrites the entry or adds it.
            if (!this.IAPLevelSchedule_EverEncounterIAP(scheduleID) || overrideSave)
            {
                if (this.IAPLevelSchedule_EverEncounterIAP(scheduleID))
                {
                    this.playerIAPData.iapScheduleEndDate[scheduleID] = dateTime.ToString();
                }
                else
                {
                    this.playerIAPData.iapScheduleEndDate.Add(scheduleID, dateTime.ToString());
                }
            }
        }

        // num buy iap ===================== //

        public void SetPlayerBuyIAPCountList(Dictionary<string, int> playerBuyIAPCount)
        {
            this.playerIAPData.buyIAPCountList = playerBuyIAPCount;
        }

        public Boolean IsBuyIAPCountValid(IAPScheduleData iapScheduleData)
        {
            // A negative maxTransaction means no limit; with a limit of 2, counts of 0 and 1 are
            // valid and 2 is not.
            if(iapScheduleData.maxTransaction < 0)
            {
                return true;
            }
            return this.GetPlayerBuyIAPCount(iapScheduleData) < iapScheduleData.maxTransaction;
        }

        public int GetPlayerBuyIAPCount(IAPScheduleData iapScheduleData)
        {
            // Reading an unknown id stores a count of 0, so this getter also writes.
            if (!this.playerIAPData.buyIAPCountList.ContainsKey(iapScheduleData.ID))
            {
                this.playerIAPData.buyIAPCountList.Add(iapScheduleData.ID, 0);
            }
            return this.playerIAPData.buyIAPCountList[iapScheduleData.ID];
        }

        public void AddPlayerBuyCountIAP(IAPScheduleData iapScheduleData)
        {
            // The first purchase of an id starts its count at 1.
            if (this.playerIAPData.buyIAPCountList.ContainsKey(iapScheduleData.ID))
            {
                this.playerIAPData.buyIAPCountList[iapScheduleData.ID]++;
            }
            else
            {
                this.playerIAPData.buyIAPCountList.Add(iapScheduleData.ID, 1);
            }
        }

        //== schedule valid check (has early dependency for load order) === ///
        public Boolean IsIAPScheduleValid(IAPScheduleData iapScheduleData)
        {
            // The count test runs first and short-circuits, so once the limit is reached the date
            // check is skipped, along with the end date it would save on first use.
            return
              this.IsBuyIAPCountValid(iapScheduleData)
              && this.IAPLevelSchedule_IsIAPDateStillValid(iapScheduleData);
        }

        // reward claimed ===================== //

        public void SetPlayerRewardClaim(List<string> rewardClaim)
        {
            this.playerIAPData.claimRewardList = new ObscuredStringReactiveCollection(rewardClaim);
        }

        public Boolean IsRewardClaimed(string rewardID)
        {
            return this.playerIAPData.claimRewardList.Contains(rewardID);
        }

        public void ClaimReward(string rewardID)
        {
            // A claim that is already recorded is ignored, so each reward id is added at most once
            // through this method.
            if (!this.IsRewardClaimed(rewardID))
            {
                this.playerIAPData.claimRewardList.Add(rewardID);
            }
        }

        // add buy key =================== //

        public void SetPlayerIAPType(ObscuredString value)
        {
            this.playerIAPData.playerIAPType.Value = value;
        }

        public Boolean IsPlayerIAPTypeDefined()
        {
            // The purchase type counts as defined when its value is anything other than
            // string.Empty.
            return !this.playerIAPData.playerIAPType.Value.Equals(string.Empty);
        }
    } // PlayerIAPDataMutator
} // Fentaza.Dreamscapes
