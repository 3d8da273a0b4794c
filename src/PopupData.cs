/*
 * Holds a popup's content: its kind, title, description, and parallel arrays of button labels and
 * click handlers, which both constructors copy into new arrays.
 */
using System.Linq;

public enum PopupType
{
    NONE,
    POPUP_CHOICE,
    POPUP_NOTIFICATION,
    POPUP_INPUT_NUMBER
}

public class PopupData
{
    public PopupType type;

    public string title;
    public string desc;

    public string[] buttonText;
    public ButtonDelegate[] buttonHandler;

    protected PopupData(PopupType type, string title, string desc, string[] buttonText, ButtonDelegate[] buttonHandler)
    {
        this.type = type;

        this.title = title;
        this.desc = desc;

        // ToArray makes new arrays, so later changes to the caller's arrays do not reach this
        // popup; a null array throws here.
        this.buttonText = buttonText.ToArray();
        this.buttonHandler = buttonHandler.ToArray();
    }
    
    public PopupData(PopupData data)
    {
        type = data.type;
        title = data.title;
        desc = data.desc;

        buttonText = data.buttonText.ToArray();
        buttonHandler = data.buttonHandler.ToArray();
    }
}
