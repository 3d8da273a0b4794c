/*
 * Shows one friend as a selectable row. PopulateData stores the id and info, fills in the name and
 * the localized level text, and streams the avatar texture from the downloader's cache or the
 * network into the raw image. Selection state lives in isSelected, and the check icon mirrors it.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Zenject;
using UniRx;

namespace Fentaza.Dreamscapes.UI
{
    public class FriendSelectLayoutElementViewController : PrefabBasedMono
    {
        public Button selectButton;
        public Text nameText;
        public Text levelText;
        public Image checkIcon;
        public RawImage avatarImage;

        [HideInInspector] public string friendId;
        [HideInInspector] public FriendInfo friendInfo;
        [HideInInspector] public bool isSelected = false;

        [Inject] private ImageDownloader _imageDownloader;
        [Inject] private LocalizationSystem _localizationSystem;


        public override void Reset()
        {
        }

        private void OnEnable()
        {
            // Enabling and disabling both clear the selection, so a reused or reopened row never
            // shows a stale check mark.
            OnSelected(false);
        }

        private void OnDisable()
        {
            OnSelected(false);
        }

        public void PopulateData(string friendId, FriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
            this.friendId = friendId;

            nameText.text = friendInfo.firstName;
            levelText.text = _localizationSystem.ParseFriendLevelCount("UI-new/loadout/window/title", friendInfo.lastClearedLevel.ToString());
            
            // The texture arrives asynchronously. A failed download is only logged, and the image
            // keeps whatever texture it already had.
            _imageDownloader.LoadTextureFromCacheOrDownload(friendInfo.avatarUrl)
                .Subscribe(res =>
                {
                    avatarImage.texture = res;
                }, ex =>
                {
                    Debug.LogException(ex);
                });
        }

        public void OnSelected(bool isTrue)
        {
            isSelected = isTrue;
            checkIcon.gameObject.SetActive(isSelected);
        }
    }
}
