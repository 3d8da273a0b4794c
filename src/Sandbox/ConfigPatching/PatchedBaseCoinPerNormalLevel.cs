/*
 * Shows the configured base coin reward for a normal level on a UI Text and keeps it current by
 * polling the economy config every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Sandbox.ConfigPatching
{
    public class PatchedBaseCoinPerNormalLevel : MonoBehaviour
    {
        [Inject] GameEconomyConfig gameEconomyConfig;

        Text text;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt BaseCoinPerNormalLevel
        {
            get => gameEconomyConfig.GamePlayCurrencyConstant.baseCoinPerNormalLevel;
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt currentValue;

        void Start()
        {
            text = GetComponent<Text>();
            currentValue = BaseCoinPerNormalLevel;
            UpdateText();
        }

        void Update()
        {
            // Only a changed value rewrites and logs the text, so a value altered at runtime
            // appears within one frame.
            if (currentValue != BaseCoinPerNormalLevel)
            {
                currentValue = BaseCoinPerNormalLevel;
                UpdateText();
            }
        }

        void UpdateText()
        {
            Debug.LogFormat("Start Text: {0}", BaseCoinPerNormalLevel);
            text.text = string.Format("Base Coin Per Normal Level: {0}", BaseCoinPerNormalLevel);
           
        }
    }
}
