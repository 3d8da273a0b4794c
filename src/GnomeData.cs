/*
 * Serializable gnome goal data holding its grid column, row and size in cells.
 */
using System;
using UnityEngine;

[Serializable]
public class GnomeData : IGoalObject
{
    public int rowPos;
    public int colPos;
    public int width;
    public int height;

    public GnomeData()
    {
    }

    public GnomeData(int c, int r, int w, int h)
    {
        colPos = c;
        rowPos = r;
        width = w;
        height = h;
    }

    public void SetGnomePosition(int col, int row)
    {
        colPos = col;
        rowPos = row;
    }

    public void SetGnomeSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Always reports GNOME; the setter discards values, so the goal type cannot change.
    /// </summary>
    public GoalType goalType
    {
        get { return GoalType.GNOME; }
        set { }
    }
}
