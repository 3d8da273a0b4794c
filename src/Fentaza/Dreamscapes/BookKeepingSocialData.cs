/*
 * Keeps the session's social state: known friends, the player's social data, which ask-life window
 * mode is active, and whether social data has been fetched. CanAskLife and CanSendLife decide
 * whether a button should appear. They count how many current friends already appear in the
 * player's asked or sent list and compare that with the friend count.
 */
using UniRx;
using UnityEngine;
using System.Collections.Generic;

namespace Fentaza.Dreamscapes
{
    public class BookKeepingSocialData
    {
        // Querying Id by Facebook Id and vice versa as well
        public Dictionary<string, FriendInfo> friendInfos;
        public PlayerSocialData playerSocialData;

        public enum AskLifeWindowState
        {
            ASK_LIFE,
            SEND_LIFE
        }
        public AskLifeWindowState currentAskLifeWindowState;

        public bool hasFetchedSocialData;
        /// <summary>
        /// Reactive, so views can subscribe to changes in incoming requests. Reset sets its value
        /// rather than replacing it, which keeps those subscribers attached.
        /// </summary>
        public ReactiveProperty<bool> isReceivingNewRequest;
    
        public BookKeepingSocialData()
        {
            friendInfos = new Dictionary<string, FriendInfo>();
            playerSocialData = new PlayerSocialData();
            hasFetchedSocialData = false;
            isReceivingNewRequest = new ReactiveProperty<bool>(false);
        }

        public void Reset()
        {
            // Cleared in place, so anything holding this dictionary sees it empty.
            // currentAskLifeWindowState is left unchanged.
            friendInfos.Clear();
            playerSocialData = new PlayerSocialData();
            hasFetchedSocialData = false;
            isReceivingNewRequest.Value = false;
        }

        public bool CanAskLife()
        {
            // No friends then don't show send button
            if (friendInfos.Count == 0)
            {
                return false;
            }

            // Only ids that are still known friends count, so stale ids in the list cannot hide
            // the button. Example: with 3 friends and an asked list holding 2 of them plus 1
            // unknown id, the count is 2, and 2 < 3 returns true.
            int askedLifeCount = 0;
            for (int i = 0; i < playerSocialData.askedLifeFriendList.Count; ++i)
            {
                if (friendInfos.ContainsKey(playerSocialData.askedLifeFriendList[i]))
                {
                    ++askedLifeCount;
                }
            }
            Debug.LogFormat("Friend count: {0}, AskLifeFriendsList: {1}", friendInfos.Count, playerSocialData.askedLifeFriendList.Count);
            return askedLifeCount < friendInfos.Count;
        }

        public bool CanSendLife()
        {
            // No friends then don't show send button
            if (friendInfos.Count == 0)
            {
                return false;
            }

            // Same rule as CanAskLife, applied to the sent list: true while at least one current
            // friend is not in it.
            int sentLifeCount = 0;
            for (int i = 0; i < playerSocialData.sentLifeFriendList.Count; ++i)
            {
                if (friendInfos.ContainsKey(playerSocialData.sentLifeFriendList[i]))
                {
                    ++sentLifeCount;
                }
            }
            Debug.LogFormat("Friend count: {0}, SendLifeFriendList: {1}", friendInfos.Count, sentLifeCount);
            return sentLifeCount < friendInfos.Count;
        }
    }
}
