/*
 * Keeps a dialogue box above a target transform set through TalkballoonEvent, and each frame moves
 * and shows its pointer so it points toward that target. The box is placed first. The pointer's
 * direction is then chosen from the target-to-box offset, and finally both pointers slide
 * horizontally toward the target within limits set by the box image's width.
 */
using Fentaza.Dreamscapes.Cinematics.Manager;
using UnityEngine;


public class DialogueBoxPointerTracker : MonoBehaviour
{
    public GameObject pointerUp;
    public GameObject pointerDown;
    public GameObject box;
    public GameObject boxImage;

    [SerializeField]
    private Transform TargetToFollow;

    private Vector3 targetPos;

    private float offsetY;

    private void OnEnable()
    {
        TalkballoonEvent.OnTargetSetTransform_Event += SetTarget;
    }

    private void OnDisable()
    {
        TalkballoonEvent.OnTargetSetTransform_Event -= SetTarget;
    }

    private void Update()
    {
        UpdateFollow();
    }

    public void SetTarget(Transform target, float offsetY)
    {
        TargetToFollow = target;
        this.offsetY = offsetY;
    }

    private void UpdateFollow()
    {
        if (TargetToFollow == null)
        {
            return;
        }

        // The box sits offsetY above the target, and the direction below is measured after this
        // move.
        box.transform.position = new Vector3(TargetToFollow.position.x, TargetToFollow.position.y + offsetY, TargetToFollow.position.z);
        SetPointerDirectionFromDistance(DistanceBetween(TargetToFollow.gameObject, box));

        targetPos = TargetToFollow.position;

        // Clamps the pointer x to within 0.005 of the box image's rect width on either side of the
        // image's x; a 400-wide rect allows 2 units left or right.
        targetPos = new Vector3
               (Mathf.Clamp(targetPos.x, boxImage.transform.position.x + boxImage.GetComponent<RectTransform>().rect.width * -0.005f, boxImage.transform.position.x + boxImage.GetComponent<RectTransform>().rect.width * 0.005f),
               targetPos.y, targetPos.z);


        // The two-argument Vector3 sets z to 0.
        pointerDown.transform.position = new Vector3(targetPos.x, pointerDown.transform.position.y);
        pointerUp.transform.position = new Vector3(targetPos.x, pointerUp.transform.position.y);

    }

    Vector3 DistanceBetween(GameObject obj1, GameObject obj2)
    {
        return obj1.transform.position - obj2.transform.position;
    }

    void SetPointerDirectionFromDistance(Vector3 distance)
    {
        // With a positive offsetY the target is below the box, so distance.y is negative and the
        // UP case shows pointerDown.
        if (distance.y < 0)
        {
            SwitchDirection(Direction.UP);
        }
        else if (distance.y >= 0)
        {
            SwitchDirection(Direction.DOWN);
        }

        if (distance.x < 0)
        {
            SwitchDirection(Direction.LEFT);
        }
        else if (distance.x >= 0)
        {
            SwitchDirection(Direction.RIGHT);
        }
    }


    void SwitchDirection(Direction dir)
    {
        // UP and DOWN choose which pointer is visible, while LEFT and RIGHT mirror both pointers
        // horizontally through an x scale of 1 or -1.
        switch (dir)
        {
            case Direction.UP:
                pointerUp.SetActive(false);
                pointerDown.SetActive(true);
                break;
            case Direction.DOWN:
                pointerUp.SetActive(true);
                pointerDown.SetActive(false);
                break;
            case Direction.LEFT:
                pointerDown.transform.localScale = new Vector3(1, 1, 1);
                pointerUp.transform.localScale = new Vector3(1, 1, 1);
                break;
            case Direction.RIGHT:
                pointerDown.transform.localScale = new Vector3(-1, 1, 1);
                pointerUp.transform.localScale = new Vector3(-1, 1, 1);
                break;
        }
    }

}
