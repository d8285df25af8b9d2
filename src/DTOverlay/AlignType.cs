/*
 * Four corner positions; the overlay defaults choose one for each window kind.
 */
namespace DTOverlay
{
    public enum AlignType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
