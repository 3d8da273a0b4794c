/*
 * Fills a popup view from PopupData and wires its buttons. UpdatePopupData copies the handlers and
 * shows either the two-button choice container or the single notification button. It clears the
 * labels of the hidden layout, then subscribes click streams that call the handler at the matching
 * index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using UnityEngine.Serialization;

public class ViewCanvasPopup
{
    #region Views

    [Space(10)] [Header("General")]
    public Button closeButton;

    public Text titleText;
    public Text descText;

    [Space(10)] [Header("Dynamic Components")]
    public GameObject containerButtonChoice;

    public GameObject containerButtonNotification;

    public Button buttonChoiceLeft;
    public Button buttonChoiceRight;
    public Button buttonNotification;

    public Text textChoiceLeft;
    public Text textChoiceRight;
    public Text textNotification;

    #endregion

    #region Container

    [Header("Blocker/Mask")]
    [Space(10)]
    public Button blockerArea;
    #endregion

    private PopupType type;
    private ButtonDelegate[] buttonHandler;

    /// <summary>
    /// Choice popups need at least two labels and handlers, and notification popups at least one;
    /// any other type only updates the title and text and wires no buttons.
    /// </summary>
    public void UpdatePopupData(PopupData data)
    {
        type = data.type;

        titleText.text = data.title;
        descText.text = data.desc;

        // Copied so later edits to the data's array do not change what the buttons call. The
        // subscriptions read this field at click time, so a later UpdatePopupData replaces the
        // handlers they use.
        buttonHandler = data.buttonHandler.ToArray();

        switch (type)
        {
            case PopupType.POPUP_CHOICE:
                containerButtonChoice.SetActive(true);
                containerButtonNotification.SetActive(false);
                textNotification.text = string.Empty;

                textChoiceLeft.text = data.buttonText[0];
                textChoiceRight.text = data.buttonText[1];

                break;

            case PopupType.POPUP_NOTIFICATION:
                containerButtonChoice.SetActive(false);
                containerButtonNotification.SetActive(true);
                textChoiceLeft.text = string.Empty;
                textChoiceRight.text = string.Empty;

                textNotification.text = data.buttonText[0];
                break;
        }

        AssignButtonHandler(type);
    }

    private void AssignButtonHandler(PopupType type)
    {
        switch (type)
        {
            // Left calls handler 0 and right calls handler 1, matching the label order. Each
            // subscription ends when its button is disabled, so after the popup is hidden the next
            // UpdatePopupData must subscribe again.
            case PopupType.POPUP_CHOICE:
                
                //choice
                buttonChoiceLeft.OnClickAsObservable()
                    .TakeUntilDisable(buttonChoiceLeft)
                    .Subscribe(_ => { buttonHandler[0](); });

                buttonChoiceRight.OnClickAsObservable()
                    .TakeUntilDisable(buttonChoiceRight)
                    .Subscribe(_ => { buttonHandler[1](); });

                break;

            // The single notification button calls handler 0, matching its one label.
            case PopupType.POPUP_NOTIFICATION:
                buttonNotification.OnClickAsObservable()
                    .TakeUntilDisable(buttonNotification)
                    .Subscribe(_ => { buttonHandler[0](); });

                break;
        }
    }
    
}
