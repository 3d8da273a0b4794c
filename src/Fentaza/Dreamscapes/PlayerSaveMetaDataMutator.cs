/*
 * Stamps the save's metadata on the injected PlayerSaveMetaData. RefreshMetaData writes the
 * current UTC time as a formatted string and the app version from Unity's Application.version, in
 * that order. A separate setter records whether the player ever rated the app.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using UnityEngine;
    using Zenject;

    public class PlayerSaveMetaDataMutator
    {
        [Inject] private PlayerSaveMetaData playerSaveMetaData;

        // public ================================================= //
        public PlayerSaveMetaDataMutator()
        {

        }

        public void RefreshMetaData()
        {
            this.RefreshLastUpdateTime();
            this.RefreshAppVersion();
        }

        public void RefreshLastUpdateTime()
        {
            // This is the same format that PlayerData_IsConflict parses with ParseExact. Because
            // the time is UTC, the offset part prints as GMT+00:00.
            this.SetLastUpdateTime(DateTimeOffset.UtcNow.ToString("yyyy-MM-dd HH:mm:ss \"GMT\"zzz"));
        }

        public void RefreshAppVersion()
        {
            this.SetAppVersion(Application.version);
        }

        public void SetLastUpdateTime(String val)
        {
            this.playerSaveMetaData.lastUpdateTime.Value = val;
        }

        public void SetAppVersion(String val)
        {
            this.playerSaveMetaData.appVersion.Value = val;
        }

        public void SetEverRateUs(Boolean val)
        {
            this.playerSaveMetaData.everRateus.Value = val;
        }
    } // PlayerSaveMetaDataMutator
} // Fentaza.Dreamscapes
