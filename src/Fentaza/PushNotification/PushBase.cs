/*
 * Defines a push notification payload and the abstract MonoBehaviour contract for push backends.
 * PushMessage bundles a title, a text and extra data. A PushBase subclass initializes, receives
 * raw notification strings and can hand out messages through onMessageReceived.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.PushNotification
{
    public class PushMessage
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public Dictionary<string, object> Data { get; private set; }

        public PushMessage(string title, string message, Dictionary<string, object> data)
        {
            Title = title;
            Message = message;
            Data = data;
        }
    }

    public abstract class PushBase : MonoBehaviour
    {
        public bool IsInitialized { get; protected set; }
        /// <summary>
        /// A public delegate field that stays null until a listener is assigned, so it must be
        /// checked before invoking.
        /// </summary>
        public Action<PushMessage> onMessageReceived;

        protected IPushService _pushNotifServiceService;

        public abstract void Init();

        public abstract void OnReceiveRemoteNotification(string data);
    }
}
