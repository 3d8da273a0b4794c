/*
 * Positions a UI arrow beside its own spot, turns it to face arrowDirection, then bobs it. On
 * Start it shifts the local position by the arrow's size plus offsetDistance, rotates it around Z,
 * and starts an endless back-and-forth local move. The steps run in that order so the tween starts
 * from the shifted position. With MoveDirection.None neither the position nor the rotation
 * changes, and the tween target stays Vector3.zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vellaro.Extension;

public class TutorialArrow : MonoBehaviour
{
    [SerializeField]
    private float offsetDistance;

    [SerializeField]
    private MoveDirection arrowDirection = MoveDirection.None;

    private void Start()
    {
        Reposition();

        RotateSprite();

        TweenArrow();
    }

    /// <summary>
    /// Replaces one axis of the local position outright. For example, Up with sizeDelta.y 100 and
    /// offsetDistance 20 puts local y at -120, while Down with the same values gives 120.
    /// </summary>
    private void Reposition()
    {
        switch (arrowDirection)
        {
            case MoveDirection.Up:
                this.transform.localPosition = this.transform.localPosition.WithY(-this.rectTransform().sizeDelta.y - this.offsetDistance);
                break;
            case MoveDirection.Down:
                this.transform.localPosition = this.transform.localPosition.WithY(this.rectTransform().sizeDelta.y + this.offsetDistance);
                break;
            case MoveDirection.Left:
                this.transform.localPosition = this.transform.localPosition.WithX(this.rectTransform().sizeDelta.x + this.offsetDistance);
                break;
            case MoveDirection.Right:
                this.transform.localPosition = this.transform.localPosition.WithX(-this.rectTransform().sizeDelta.y - this.offsetDistance);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only Z changes: Right 0, Up 90, Down -90, Left 180 degrees.
    /// </summary>
    private void RotateSprite()
    {
        switch (arrowDirection)
        {
            case MoveDirection.Up:
                this.transform.eulerAngles = this.transform.eulerAngles.WithZ(90f);
                break;
            case MoveDirection.Down:
                this.transform.eulerAngles = this.transform.eulerAngles.WithZ(-90f);
                break;
            case MoveDirection.Left:
                this.transform.eulerAngles = this.transform.eulerAngles.WithZ(180f);
                break;
            case MoveDirection.Right:
                this.transform.eulerAngles = this.transform.eulerAngles.WithZ(0f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The target is the current, already shifted position moved by a tenth of the arrow's size.
    /// With size.y 100 and direction Up, the offset passed to ByY is -10.
    /// </summary>
    private void TweenArrow()
    {
        var size = this.rectTransform().sizeDelta;
        var targetPos = Vector3.zero;

        switch (arrowDirection)
        {
            case MoveDirection.Up:
                targetPos = this.transform.localPosition.ByY(-size.y * 0.1f);
                break;
            case MoveDirection.Down:
                targetPos = this.transform.localPosition.ByY(-size.y * 0.1f);
                break;
            case MoveDirection.Left:
                targetPos = this.transform.localPosition.ByX(size.x * 0.1f);
                break;
            case MoveDirection.Right:
                targetPos = this.transform.localPosition.ByX(-size.x * 0.1f);
                break;
            default:
                break;
        }

        // A half-second move; -1 loops forever and Yoyo plays each loop back, so the arrow swings
        // between its start and the target.
        this.transform.DOLocalMove(targetPos, 0.5f).SetLoops(-1, LoopType.Yoyo).Play();
    }
}
