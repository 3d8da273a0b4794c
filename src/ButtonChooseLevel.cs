using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// One level button of the debug level picker: shows the level's name and opens the booster
/// loadout for it, whose Play loads the level straight into the match-three scene.
/// </summary>
public class ButtonChooseLevel : MonoBehaviour
{
    [Inject] CanvasLoadoutBooster _canvasLoadoutBooster;

    public Text textLevelName;

    TextAsset _levelTextAsset;
    Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    public void SetLevelData(TextAsset levelTextAsset)
    {
        _levelTextAsset = levelTextAsset;
        textLevelName.text = levelTextAsset.name;
        _animator.SetBool("On", true);
    }

    /// <summary>
    /// Plays the button's closing animation while the picker goes back to the main menu.
    /// </summary>
    public void Closing()
    {
        _animator.SetBool("On", false);
    }

    void OnClicked()
    {
        _canvasLoadoutBooster.Open(_levelTextAsset);
    }
}
