using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

/// <summary>
/// Sets the mode the ask/send lives window (Lives_AskSendLives) opens in: asking friends for lives or sending them lives.
/// The button that opens the window calls Apply first.
/// </summary>
public class AskLifeWindowStateSetter : MonoBehaviour
{
    public BookKeepingSocialData.AskLifeWindowState state;

    [Inject] private BookKeepingSocialData _bookKeepingSocialData;

    public void Apply()
    {
        _bookKeepingSocialData.currentAskLifeWindowState = state;
    }
}
