/*
 * A button in the splash error modal that shows a translated label and runs one assigned action
 * per click. It can also take extra listeners that remove themselves after their first run.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SplashModalButtonViewController : MonoBehaviour
{
    private Button button;
    private System.Action dataAction;

    public Text textButton;

    private void Awake()
    {
        this.button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        this.button.onClick.AddListener(HandleOnButtonClicked);
    }

    private void OnDisable()
    {
        this.button.onClick.RemoveListener(HandleOnButtonClicked);
    }

    private void HandleOnButtonClicked()
    {
        if(dataAction != null)
        {
            dataAction();
        }
    }

    public void SetButtonData(InitialLoadErrorButtonData buttonData)
    {
        this.textButton.text = Fentaza.Dreamscapes.LocalizationWrapper.GetTranslation(buttonData.buttonMessage, false);
        // Replaces any previously assigned action rather than adding to it.
        this.dataAction = buttonData.buttonAction;
    }

    public void AddOneTimeAction(System.Action action)
    {
        // Declared as null first so the lambda can refer to its own delegate when it removes
        // itself.
        UnityEngine.Events.UnityAction buttonAction = null;
        buttonAction = () =>
        {
            if(action != null)
            {
                action();
            }

            this.button.onClick.RemoveListener(buttonAction);
        };

        this.button.onClick.AddListener(buttonAction);
    }
}
