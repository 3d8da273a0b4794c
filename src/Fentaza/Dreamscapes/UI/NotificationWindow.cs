/*
 * A UI window that fills its inspector-assigned labels, images and buttons from NotificationData,
 * matching them by string key. It hides itself through UIWindowGroup when the close button is
 * pressed, when a button with HideOnClick is pressed, or when its lifetime runs out. The lifetime
 * is only read in OnEnable, so SetupData must run before the window is enabled for a new lifetime
 * to start its timer. Each key in the data must name an entry in the matching dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.UI
{
    /// <summary>
    /// Standard notifcation window.
    /// This is a simple ui window that allows to
    ///   - displays various text field messages 
    ///   - assign buttons with callbacks
    ///   - express custom icons
    /// </summary>
    public class NotificationWindow : UIWindowBehaviour, INotificationWindow
    {
        [SerializeField]
        [Group("Notification")]
        private Text labelTitle;

        #region Label Properties

        /// <summary>
        /// SetupMessages writes each message into the Text found here under the same key.
        /// </summary>
        public StringTextDictionary Labels = new StringTextDictionary();
        #endregion

        #region Images Properties

        public StringImagesDictionary Images = new StringImagesDictionary();
        #endregion

        #region Button Properties

        public StringButtonDictionary Buttons = new StringButtonDictionary();

        [SerializeField]
        [Group("Notification")]
        private Button closeButton; // Force-hide the notification window button
        #endregion

        [SerializeField]
        [Group("Notification")]
        private string id;

        #region Life time properties
        [Inspect]
        [Group("Notification")]
        [ReadOnly]
        private float lifeTime = -1f;
        #endregion

        private Dictionary<NotificationButton, Button> buttonsDict = new Dictionary<NotificationButton, Button>();

        #region INotificationWindow 
        /// <summary>
        /// With no id set, the name plus the instance id is used and cached, for example "Popup"
        /// and -1234 give "Popup-1234".
        /// </summary>
        public string Id
        {
            get
            {
                if(string.IsNullOrEmpty(id))
                {
                    id = name + gameObject.GetInstanceID();
                }
                return id;
            }
        }

        #region Setup
        #region Main setup
        public void SetupData(NotificationData nData)
        {
            // Only stores the lifetime. The timer is started by OnEnable.
            SetupLifetime(nData.LifeTime);
            SetupTitle(nData.Title);
            SetupMessages(nData.Messages);
            SetupSprites(nData.NotificationSprites);
            SetupButtons(nData.NotificationButtons);
        }
        #endregion

        #region Life time
        public void SetupLifetime(float time)
        {
            lifeTime = time;
        }
        #endregion

        #region Title
        public void SetupTitle(string titleText)
        {
            if(labelTitle != null)
            {
                labelTitle.text = titleText;
            }
        }
        #endregion

        #region Message
        public void SetupMessages(StringStringDictionary messages)
        {
            // A null or empty dictionary leaves every label's text unchanged.
            if(messages == null || messages.Values.Count < 1)
            {
                return;
            }

            foreach (var key in messages.Keys)
            {
                Labels[key].text = messages[key];
            }
        }
        #endregion

        #region Sprite
        public void SetupSprites(StringNotificationSpriteDictionary notificationSprites)
        {
            if(notificationSprites == null || notificationSprites.Values.Count < 1)
            {
                return;
            }

            foreach(var key in notificationSprites.Keys)
            {
                var notificationSprite = notificationSprites[key];
                var image = Images[key];

                // A null sprite entry leaves that image unchanged.
                if(notificationSprite != null)
                {   
                    image.sprite = notificationSprite.Sprite;
                    image.color = notificationSprite.Color;
                }
            }
        }
        #endregion

        #region Button
        public void SetupButtons(List<NotificationButton> notificationButtons)
        {
            if(notificationButtons == null || notificationButtons.Count < 1)
            {
                return;
            }

            for(int index = 0; index < notificationButtons.Count; index++)
            {
                var notificationButton = notificationButtons[index];
                var button = Buttons[notificationButton.Id];

                // RemoveAllListeners drops only listeners added at runtime, not persistent ones
                // set in the inspector. Without override, repeated setups add further listeners to
                // the same button.
                if(button != null && notificationButton.OverrideButtonActions)
                {
                    button.onClick.RemoveAllListeners();
                }

                Text buttonText = null;
                if(button != null)
                {
                    buttonText = button.GetComponentInChildren<Text>();
                }

                // A null Text keeps the label that is already on the button.
                if(buttonText != null && notificationButton.Text != null)
                {
                    buttonText.text = notificationButton.Text;
                }

                if(button != null)
                {
                    // notificationButton is declared inside the loop, so each lambda captures its
                    // own entry.
                    button.onClick.AddListener(() => 
                    {
                        notificationButton.OnClick.Invoke();
                    });

                    if(notificationButton.HideOnClick)
                    {
                        // This is added after the callback, so the callback runs before the window
                        // hides.
                        button.onClick.AddListener( () => UIWindowGroup.HideWindow(this));
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region MonoBehaviour
        protected virtual void OnEnable()
        {
            // Clears any timer left from an earlier enable before a new one may start.
            StopAllCoroutines();

            if(closeButton != null)
            {
                // Paired with the RemoveListener in OnDisable, so enabling the window again does
                // not add the hide listener twice.
                closeButton.onClick.AddListener(HideWindow);
            }

            if(lifeTime > 0f)
            {
                StartCoroutine(LifetimeHide(lifeTime));
            }
        }

        protected virtual void OnDisable()
        {
            if(closeButton != null)
            {
                closeButton.onClick.RemoveListener(HideWindow);
            }

            StopAllCoroutines();
        }
        #endregion

        private void HideWindow()
        {
            UIWindowGroup.HideWindow(this);
        }

        private IEnumerator LifetimeHide(float waitTime = -1f)
        {
            // WaitForSeconds counts scaled time, so the delay stretches or pauses with
            // Time.timeScale.
            yield return new WaitForSeconds(waitTime);
            HideWindow();
        }
    }

    [Serializable]
    public class StringTextDictionary : UDictionary<string, Text> { }

    [Serializable]
    public class StringImagesDictionary : UDictionary<string, Image> { }

    [Serializable]
    public class StringButtonDictionary : UDictionary<string, Button> { }
}
