/*
 * Shows load errors from the shared splash data in a modal. The message text is built from the
 * error, its code and the player ID, and one button is created per error button entry, each
 * closing the window after its own action. The window is shown and hidden by toggling its Canvas,
 * and the subscription lives from OnEnable to OnDisable.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UniRx;
using Zenject;
using Fentaza.Auth;

public class SplashModalWindowViewController : PrefabBasedMono
{
    [Inject]
    private Fentaza.Dreamscapes.BookKeepingSplashData bookKeepingSplashData;

    private CompositeDisposable disposables;

    public Text textMessage;

    public Transform buttonContainer;
    public GameObject buttonYesPrefab;
    public GameObject buttonNoPrefab;

    private Canvas canvas;

    public override void Reset()
    {
       
    }

    private void Awake()
    {
        this.canvas = GetComponent<Canvas>();
        this.disposables = new CompositeDisposable();
    }

    private void OnEnable()
    {
        this.bookKeepingSplashData.modalErrorData.Subscribe(this.ShowMessage).AddTo(this.disposables);
    }

    private void OnDisable()
    {
        this.disposables.Clear();
    }

    public void ClearButtons()
    {
        int count = this.buttonContainer.childCount;
        for (int i = count - 1; i > 0; --i)
        {
            Destroy(this.buttonContainer.GetChild(i).gameObject);
        }
    }

    public void AddButton(InitialLoadErrorButtonData buttonData)
    {
        GameObject buttonPrefab = this.buttonYesPrefab;
        // Any button type other than NO uses the yes prefab.
        if (buttonData.buttonType == InitialLoadErrorButtonData.ButtonType.NO)
        {
            buttonPrefab = this.buttonNoPrefab;
        }

        SplashModalButtonViewController newButton = Instantiate(buttonPrefab).GetComponent<SplashModalButtonViewController>();
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the container.
        newButton.transform.SetParent(this.buttonContainer, false);
        newButton.SetButtonData(buttonData);
        
        newButton.AddOneTimeAction(this.CloseWindow);
    }

    public void ShowMessage(InitialLoadError loadError)
    {
        if (loadError == null)
            return;

        this.canvas.enabled = true;

        string message = loadError.Message;
        if (!string.IsNullOrEmpty(loadError.ErrorCode))
        {
            // For example, message "Timeout" with code "E12" and player ID "abc" becomes "Timeout
            // (E12)" followed by a new line "PlayerID : abc".
            message += " (" + loadError.ErrorCode + ")";
        }

        if (TTAuth.Instance != null && !string.IsNullOrEmpty(TTAuth.Instance.PrimaryUserId))
        {
            message += "\nPlayerID : " + TTAuth.Instance.PrimaryUserId;
        }

        this.textMessage.text = message;

        // clean up all buttons first, then add button afterwards
        this.ClearButtons();

        for (int i = 0; i < loadError.initialLoadErrorButtonList.Count; ++i) 
        {
            AddButton(loadError.initialLoadErrorButtonList[i]);
        }
    }

    public void CloseWindow()
    {
        // Only the canvas is disabled, so the GameObject and its subscription stay active for the
        // next error.
        this.canvas.enabled = false;
    }
}
