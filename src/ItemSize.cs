/*
 * Column and row pair, used both as an icon's cell size and as its grid position.
 */
using System;

[Serializable]
public struct ItemSize
{
    public int column;
    public int row;

    public ItemSize(int column, int row)
    {
        this.column = column;
        this.row = row;
    }

    public static ItemSize Zero
    {
        get { return new ItemSize(0, 0); }
    }
}
