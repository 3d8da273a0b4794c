using System;
using System.Collections.Generic;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    public class PlayerSocialData
    {
        public DateTime lastAskLifeTime;
        public DateTime lastSendLifeTime;

        /// <summary>
        /// Any entry in either received dictionary turns the inbox indicator on.
        /// </summary>
        public Dictionary<string, ReceivedFriendEventData> receivedAskLifeDatas; // Key: Facebook Id, Value: Received Friend Event Data.
        public Dictionary<string, ReceivedFriendEventData> receivedSendLifeDatas; // Key: Facebook Id, Value: Received Friend Event Data
        public List<string> askedLifeFriendList; // Facebook Id of Friends who this player has sent an ask life request to in cloud.
        public List<string> sentLifeFriendList; // Facebook Id of Friends who this player has sent a send life request to in cloud.

        public PlayerSocialData()
        {
            receivedAskLifeDatas = new Dictionary<string, ReceivedFriendEventData>();
            receivedSendLifeDatas = new Dictionary<string, ReceivedFriendEventData>();
            askedLifeFriendList = new List<string>();
            sentLifeFriendList = new List<string>();
        }

        public bool ShouldShowInboxWidgetIndicator()
        {
            if (receivedAskLifeDatas != null && receivedAskLifeDatas.Count > 0)
            {
                return true;
            }

            if (receivedSendLifeDatas != null && receivedSendLifeDatas.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deserialized data can leave these fields null because a serializer may skip the
        /// constructor; call this before reading the lists.
        /// </summary>
        public void InitializeListsIfNull() // Required to prevent some bugs
        {
            if (receivedAskLifeDatas == null)
            {
                receivedAskLifeDatas = new Dictionary<string, ReceivedFriendEventData>();
            }

            if (receivedSendLifeDatas == null)
            {
                receivedSendLifeDatas = new Dictionary<string, ReceivedFriendEventData>();
            }

            if (askedLifeFriendList == null)
            {
                askedLifeFriendList = new List<string>();
            }

            if (sentLifeFriendList == null)
            {
                sentLifeFriendList = new List<string>();
            }
        }
    }
}

public class ReceivedFriendEventData
{
    public string senderName;
    public string lastSendTimestamp;
}
