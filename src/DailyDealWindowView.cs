/*
 * Renders the daily-deal window. It creates one injected list element per deal entry, gives each
 * its icons by position, and shows the countdown text.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class DailyDealWindowView : PrefabBasedMono
{
    [Inject] private DiContainer _container;

    public Text textCoin = null;
    public Text textTimer = null;

    public Transform dailyDealContainer = null;
    public GameObject dailyDealLayoutElementPrefab = null;

    public DailyDealSpriteData[] dealIconData = null;

    public override void Reset ()
    {

    }

    public void SetData (DailyDealFetchResultData dailyDealFetchResultData)
    {
        SetDealData (dailyDealFetchResultData.dailyDealData);
    }

    public void SetDealData (DailyDealData[] dailyDealData)
    {
        if (dailyDealContainer == null)
        {
            return;
        }

        if (dailyDealLayoutElementPrefab == null)
        {
            return;
        }

        // Old elements are removed first so each call shows only the given entries.
        dailyDealContainer.DestroyChildren (false);

        int dailyDealCount = dailyDealData.Length;

        for (int i = 0; i < dailyDealCount; i++)
        {
            // Created through the DI container so each element's injected services are filled
            // before SetData runs.
            GameObject dealObject = _container.InstantiatePrefab (dailyDealLayoutElementPrefab, dailyDealContainer);

            DailyDealLayoutElementController dailyDealLayoutElementController = dealObject.GetComponent<DailyDealLayoutElementController> ();

            dailyDealLayoutElementController.SetData (dailyDealData [i]);

            // Icons are matched by position; e.g. three deals with two icon entries leave the
            // third with the prefab's own icons.
            if (i < dealIconData.Length)
            {
                dailyDealLayoutElementController.SetSpriteIcon(dailyDealData[i], dealIconData[i]);
            }
        }
    }

    public void SetTimerText(string str)
    {
        textTimer.text = str;
    }
}
