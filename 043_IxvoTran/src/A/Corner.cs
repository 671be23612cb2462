/*
 * Names the four corners of a rectangle, numbered clockwise from top-left.
 */
namespace A
{
    enum Corner
    {
        TopLeft = 0,
        TopRight = 1,
        BottomRight = 2,
        BottomLeft = 3,
    }
}
