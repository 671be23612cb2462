/*
 * Declares an internal enumeration with five members, valued 0 through 4.
 */
namespace A;

internal enum PasteOperation
{
    V,
    K,
    J,
    W,
    U
}
