/*
 * Two positions, At (0) and After, which implicitly takes the value 1.
 */
namespace A
{
    enum RelativePosition
    {
        At = 0,

        After,
    }
}
