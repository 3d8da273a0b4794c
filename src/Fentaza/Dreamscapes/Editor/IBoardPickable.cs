/*
 * An item that shows a label and reacts when picked at a board column and row.
 */
namespace Fentaza.Dreamscapes.Editor
{
    public interface IBoardPickable
    {
        string pickLabel { get; }

        void OnPickState(int col, int row);
    }
}
