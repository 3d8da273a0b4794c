/*
 * Wraps a UI Toggle that marks whether its clip should play.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileDecorationAudioToggle : MonoBehaviour
{
    Toggle toggle;

    public AudioClip clip;
    public Text textLabel;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    void Start()
    {
        // With a clip named Drip the label reads Drip and the object is renamed Toggle Drip;
        // without a clip both stay unchanged.
        if (clip != null)
        {
            textLabel.text = clip.name;
            gameObject.name = "Toggle " + clip.name;
        }
    }

    public bool IsToggleOn()
    {
        return toggle.isOn;
    }
}
