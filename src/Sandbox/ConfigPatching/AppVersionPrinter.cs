/*
 * Displays on the attached UI Text whether the player data reports the app version as out of date,
 * rewriting the text each time that observable emits a value.
 */
using Fentaza.Dreamscapes;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Sandbox.ConfigPatching
{
    public class AppVersionPrinter : MonoBehaviour
    {
        [Inject] BookKeepingPlayerData bookKeepingPlayerData;
        Text uiText;

        private void Awake()
        {
            uiText = GetComponent<Text>();
        }

        private void Start()
        {
            bookKeepingPlayerData.isAppVersionOutOfDate.Subscribe(val =>
            {
                uiText.text = string.Format("Is App Version OOD: {0}", val);
            });
        }
    }
}
