/*
 * Serializable content for a notification window. It holds a title, message texts keyed by label
 * id, buttons, sprites keyed by image id, and a lifetime in seconds. NotificationWindow.SetupData
 * applies each part to the window's own keyed dictionaries of labels, images and buttons.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Fentaza.Dreamscapes.UI
{
    [Serializable]
    public class NotificationData
    {
        public string Title;

        public StringStringDictionary Messages;

        public List<NotificationButton> NotificationButtons;

        public StringNotificationSpriteDictionary NotificationSprites;

        /// <summary>
        /// The window starts its auto-hide timer only when this is above zero, so -1 keeps it open
        /// until it is hidden.
        /// </summary>
        public float LifeTime = -1f;

        #region Constructors
        public NotificationData()
        {
        }

        public NotificationData(float lifeTime, string title, StringStringDictionary messages, List<NotificationButton> notificationButtons, StringNotificationSpriteDictionary notificationSprites)
        {
            this.LifeTime = lifeTime;
            this.Title = title;
            this.Messages = messages;
            this.NotificationButtons = notificationButtons;
            this.NotificationSprites = notificationSprites;
        }
        #endregion
    }

    [Serializable]
    public class NotificationButton
    {
        public string Id;

        public string Text;

        public bool HideOnClick;

        public UnityEvent OnClick;

        /// <summary>
        /// When true, the window removes the button's existing runtime listeners before adding this
        /// button's own.
        /// </summary>
        public bool OverrideButtonActions = true;

        #region Constructors
        public NotificationButton()
        {
        }

        /// <summary>
        /// In this constructor hideOnClick defaults to true, while the parameterless constructor
        /// leaves HideOnClick false.
        /// </summary>
        public NotificationButton(string id = null, string text = null, bool hideOnClick = true, UnityEvent onClickCallback = null)
        {
            Id = id;
            Text = text;
            HideOnClick = hideOnClick;
            OnClick = onClickCallback;
        }
        #endregion

        /// <summary>
        /// Null-safe, so a button with no callback does nothing.
        /// </summary>
        public void Click()
        {
            if(OnClick != null)
            {
                OnClick.Invoke();
            }
        }
    }

    [Serializable]
    public class NotificationSprite : INotificationSprite
    {
        public Sprite Sprite;

        public Color Color = Color.white;

        #region Constructors
        public NotificationSprite()
        {
        }

        /// <summary>
        /// default(Color) is transparent black, (0,0,0,0). Passing it keeps white, so that colour
        /// cannot be set through this constructor.
        /// </summary>
        public NotificationSprite(Sprite sprite = null, Color color = default(Color))
        {
            Sprite = sprite;

            if(color != default(Color))
            {
                Color = color;
            }
        }
        #endregion
    }

    /// <summary>
    /// These closed, non-generic subclasses give Unity's serializer a concrete type to store.
    /// </summary>
    [Serializable]
    public class StringStringDictionary : UDictionary<string, string>
    {
    }

    [Serializable]
    public class StringNotificationButtonDictionary : UDictionary<string, NotificationButton>
    {
    }

    [Serializable]
    public class StringNotificationSpriteDictionary : UDictionary<string, NotificationSprite>
    {
    }
}
