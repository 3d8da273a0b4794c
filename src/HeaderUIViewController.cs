using Fentaza.Dreamscapes;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The header window's view: the coin, star and life labels, which follow the player's values and
/// which screens also bind and animate.
/// </summary>
public class HeaderUIViewController : MonoBehaviour
{
    public Text labelCoin;
    public Text labelStar;
    public Text labelLife;

    [Inject] private PlayerStateData playerStateData;

    private readonly CompositeDisposable disposables = new CompositeDisposable();

    private void Start()
    {
        playerStateData.coin.SubscribeToText(labelCoin).AddTo(disposables);
        playerStateData.star.SubscribeToText(labelStar).AddTo(disposables);
        playerStateData.life.SubscribeToText(labelLife).AddTo(disposables);
    }

    private void OnDestroy()
    {
        disposables.Dispose();
    }
}
