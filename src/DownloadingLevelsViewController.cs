/*
 * Shows level download progress: while enabled, it listens to the config stream progress signal
 * and copies each update's percent into the slider and its message into the text.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using static InitialLoadSignal.PatchSystemSignal;

public class DownloadingLevelsViewController : PrefabBasedMono
{
    [SerializeField] private Slider progressBar;
    [SerializeField] Text textInfo;
    [Inject] ConfigStream_Progress_Signal configStreamProgressSignal;

    public override void Reset()
    {
        progressBar = this.transform.GetComponentByObjectID<Slider>("LevelDownloadingEvent/Slider/ProgressBar");
        textInfo = this.transform.GetComponentByObjectID<Text>("LevelDownloadingEvent/Text/Info");
    }

    void OnEnable()
    {
        // Unlistening in OnDisable keeps a hidden window from receiving updates.
        configStreamProgressSignal.Listen(HandleDownloadProgress);
    }

    void OnDisable()
    {
        configStreamProgressSignal.Unlisten(HandleDownloadProgress);
    }

    void HandleDownloadProgress(ProgressNotifier progress)
    {
        progressBar.value = progress.CurrentPercent;
        textInfo.text = progress.CurrentMessage;
    }
}
