/*
 * A debug panel that appends analytics messages to a scrolling text log. Create loads it from a
 * Resources prefab on first use and keeps it across scene loads. It also has helpers to clear
 * PlayerPrefs, clear the log and force the win state.
 */
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;

public class CanvasAnalytics : MonoBehaviour
{
    static CanvasAnalytics _instance;
    public bool isInitialized;

    public static CanvasAnalytics Instance
    {
        get
        {
            return _instance;
        }
    }

    public ScrollRect scroll;
    public Text textLog;

    public int maxTextLength = 1000;

    void Reset()
    {
        scroll = transform.Find("Container/Scroll View").GetComponent<ScrollRect>();
        textLog = transform.Find("Container/Scroll View/Viewport/Analytics Log").GetComponent<Text>();
    }

    public static CanvasAnalytics Create()
    {
        if (_instance == null)
        {
            if (_instance == null)
            {
                _instance = GameObject.Instantiate(Resources.Load<GameObject>("Services/Canvas Analytics")).GetComponent<CanvasAnalytics>();
                DontDestroyOnLoad(_instance.gameObject);
            }
        }

        return _instance;
    }

    public void DebugAnalytics(string message)
    {
        // Once the log reaches maxTextLength it is wiped before appending: with the default 1000,
        // a 1000-character log is cleared and the new message becomes its only line.
        if (textLog.text.Length >= maxTextLength)
        {
            textLog.text = string.Empty;
        }

        if (!string.IsNullOrEmpty(textLog.text))
        {
            textLog.text += "\n";
        }

        textLog.text += message;
        // 0 is the bottom of a ScrollRect, so the newest line stays in view.
        scroll.verticalNormalizedPosition = 0f;
    }

    public void ClearAllKey()
    {
        PlayerPrefs.DeleteAll();
    }

    public void ClearText()
    {
        textLog.text = string.Empty;
    }

    public void WinMatchThree()
    {
        if (GameController.Instance != null)
        {
            GameController.Instance.ChangeGameState(GameState.ON_WIN);
        }
    }
}
