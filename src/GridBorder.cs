/*
 * Shows the border pieces around one grid cell. It has sixteen sprite renderers: four outer sides,
 * four outer corners, four inner sides and four inner corners. Reset finds them by child path,
 * SetBorder gives them sprites from BorderData, and the Assign methods turn them on or off from
 * neighbour flags passed in by the caller. The behaviour depends on the cell's GridTile.IsNone:
 * empty cells recenter the outer sides and use the inner corners, while filled cells toggle the
 * outer sides and, when bordered, the outer corners.
 */
using UnityEngine;

public class GridBorder : MonoBehaviour
{

    /// <summary>
    /// Read by AssignBorder and AssignEdge to tell empty cells from filled ones. It is set in
    /// Awake, so those methods need Awake to have run first.
    /// </summary>
    private GridTile _gridTile;


    [Header("Borders")]
    public SpriteRenderer topBorder;
    public SpriteRenderer bottomBorder;
    public SpriteRenderer leftBorder;
    public SpriteRenderer rightBorder;

    [Header("Edges")]
    public SpriteRenderer topLeftEdge;
    public SpriteRenderer topRightEdge;
    public SpriteRenderer bottomLeftEdge;
    public SpriteRenderer bottomRightEdge;

    [Header("Borders")]
    public SpriteRenderer topInnerBorder;
    public SpriteRenderer bottomInnerBorder;
    public SpriteRenderer leftInnerBorder;
    public SpriteRenderer rightInnerBorder;

    [Header("Inner Edges")]
    public SpriteRenderer topLeftInnerEdge;
    public SpriteRenderer topRightInnerEdge;
    public SpriteRenderer bottomLeftInnerEdge;
    public SpriteRenderer bottomRightInnerEdge;


    /// <summary>
    /// Runs when the component is added or reset in the editor. Each lookup needs a child at that
    /// exact path, and a missing child throws.
    /// </summary>
    void Reset()
    {
        topBorder = transform.Find("Borders/top").GetComponent<SpriteRenderer>();
        bottomBorder = transform.Find("Borders/bottom").GetComponent<SpriteRenderer>();
        leftBorder = transform.Find("Borders/left").GetComponent<SpriteRenderer>();
        rightBorder = transform.Find("Borders/right").GetComponent<SpriteRenderer>();

        topLeftEdge = transform.Find("Edges/top left").GetComponent<SpriteRenderer>();
        topRightEdge = transform.Find("Edges/top right").GetComponent<SpriteRenderer>();
        bottomLeftEdge = transform.Find("Edges/bottom left").GetComponent<SpriteRenderer>();
        bottomRightEdge = transform.Find("Edges/bottom right").GetComponent<SpriteRenderer>();

        topInnerBorder = transform.Find("Inner Borders/top").GetComponent<SpriteRenderer>();
        bottomInnerBorder = transform.Find("Inner Borders/bottom").GetComponent<SpriteRenderer>();
        leftInnerBorder = transform.Find("Inner Borders/left").GetComponent<SpriteRenderer>();
        rightInnerBorder = transform.Find("Inner Borders/right").GetComponent<SpriteRenderer>();

        topLeftInnerEdge = transform.Find("Inner Edges/top left").GetComponent<SpriteRenderer>();
        topRightInnerEdge = transform.Find("Inner Edges/top right").GetComponent<SpriteRenderer>();
        bottomLeftInnerEdge = transform.Find("Inner Edges/bottom left").GetComponent<SpriteRenderer>();
        bottomRightInnerEdge = transform.Find("Inner Edges/bottom right").GetComponent<SpriteRenderer>();
    }


    private void Awake()
    {
        _gridTile = GetComponent<GridTile>();
    }

    /// <summary>
    /// Only assigns sprites; whether each piece is visible is left to the Assign methods.
    /// </summary>
    public void SetBorder(BorderData bd)
    {
        topBorder.sprite = bd.topBorder;
        bottomBorder.sprite = bd.bottomBorder;
        leftBorder.sprite = bd.leftBorder;
        rightBorder.sprite = bd.rightBorder;

        topLeftEdge.sprite = bd.topLeftBorder;
        topRightEdge.sprite = bd.topRightBorder;
        bottomLeftEdge.sprite = bd.bottomLeftBorder;
        bottomRightEdge.sprite = bd.bottomRightBorder;

        topInnerBorder.sprite = bd.topInnerBorder;
        bottomInnerBorder.sprite = bd.bottomInnerBorder;
        leftInnerBorder.sprite = bd.LeftInnerBorder;
        rightInnerBorder.sprite = bd.RightInnerBorder;

        topLeftInnerEdge.sprite = bd.topLeftInnerBorder;
        topRightInnerEdge.sprite = bd.topRightInnerBorder;
        bottomLeftInnerEdge.sprite = bd.bottomLeftInnerBorder;
        bottomRightInnerEdge.sprite = bd.bottomRightInnerBorder;
    }

    public void AssignBorder(
        bool top, bool bottom,
        bool left, bool right)
    {

        // For an empty cell, the outer sides are moved to the cell's center and their enabled
        // state is left unchanged. An inner corner shows only when both of its sides are flagged;
        // for example, top and left both true turns on topLeftInnerEdge.
        if (_gridTile.IsNone())
        {
            topBorder.transform.localPosition = Vector3.zero;
            bottomBorder.transform.localPosition = Vector3.zero;
            leftBorder.transform.localPosition = Vector3.zero;
            rightBorder.transform.localPosition = Vector3.zero;

            topLeftInnerEdge.enabled = (top && left);
            topRightInnerEdge.enabled = (top && right);
            bottomLeftInnerEdge.enabled = (bottom && left);
            bottomRightInnerEdge.enabled = (bottom && right);
        }
        else
        {
            topBorder.enabled = top;
            bottomBorder.enabled = bottom;
            leftBorder.enabled = left;
            rightBorder.enabled = right;
        }
    }

    public void AssignEdge(bool topLeft, bool topRight, bool bottomLeft, bool bottomRight)
    {
        // Outer corners are changed only for filled, bordered cells; otherwise they keep whatever
        // state they already had.
        if (!_gridTile.IsNone() && _gridTile.gridData.isBordered)
        {
            topLeftEdge.enabled = topLeft;
            topRightEdge.enabled = topRight;
            bottomLeftEdge.enabled = bottomLeft;
            bottomRightEdge.enabled = bottomRight;
        }
    }

    public void AssignInnerBorder(
        bool top, bool bottom,
        bool left, bool right)
    {

        // Applies to empty and filled cells alike, with no IsNone check.
        topInnerBorder.enabled = top;
        bottomInnerBorder.enabled = bottom;
        leftInnerBorder.enabled = left;
        rightInnerBorder.enabled = right;
    }

    public void AssignInnerEdge(bool topLeft, bool topRight, bool bottomLeft, bool bottomRight, bool top, bool bottom, bool left, bool right)
    {
        // An inner corner is hidden whenever either neighbouring side flag is set; otherwise it
        // follows its own flag. For example, topLeft true with top and left false shows it, but
        // top true hides it. AssignBorder also sets these corners for empty cells, so whichever of
        // the two is called later wins.
        topLeftInnerEdge.enabled = (top || left) ? false : topLeft;
        topRightInnerEdge.enabled = (top || right) ? false : topRight;
        bottomLeftInnerEdge.enabled = (bottom || left) ? false : bottomLeft;
        bottomRightInnerEdge.enabled = (bottom || right) ? false : bottomRight;
    }
}
