using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The header window's view: the coin and star labels that screens bind and animate.
/// </summary>
public class HeaderUIViewController : MonoBehaviour
{
    public Text labelCoin;
    public Text labelStar;
}
