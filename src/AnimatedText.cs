/*
 * Plays typewriter text on the sibling Text. TypeText replaces the cached TextTyper with the one
 * that the SetTypeText extension returns. FinishText skips the typing when the typer allows it.
 */
using System.Linq;
using RedBlueGames.Tools.TextTyper;
using UnityEngine;
using Vellaro.Extension;
using UnityEngine.UI;
using Zenject;

[RequireComponent(typeof(Text))]
public class AnimatedText : MonoBehaviour
{

    private TextTyper _typer = null;
    public TextTyper Typer
    {
        get
        {
            if (_typer == null)
            {
                _typer = transform.GetOrAddComponent<TextTyper>();
            }

            return _typer;
        }
    }

    private Text textAnimated;
    public Text TextAnimated { get { return textAnimated; } }

    private bool isAnimating;
    public bool IsAnimating { get { return isAnimating; } }

    private void Awake()
    {

        textAnimated = GetComponent<Text>();

    }

    public void TypeText(string textToType, float speed = -1f)
    {
        _typer = this.textAnimated.SetTypeText(textToType, speed);
    }

    public void FinishText()
    {
        // Reads _typer directly, so TypeText or the Typer property must have set it before this
        // call.
        if (_typer.IsSkippable())
        {
            _typer.Skip();
        }
    }

}
