using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The loading screen: shows one tip from TipsSystem under tipsParent when it starts.
/// </summary>
public class LoadingViewController : MonoBehaviour
{
    [Inject]
    private TipsSystem tipsSystem;

    public Transform tipsParent;
    /// <summary>
    /// The picture handed to the tip; a tip that shows pictures hides its image when this is null.
    /// </summary>
    public Image tipsImage;

    private void Start()
    {
        tipsSystem.ShowRandomTips();
    }
}
