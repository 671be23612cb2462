/*
 * Declares an internal enumeration with nine members, valued 0 through 8.
 */
namespace A;

internal enum INV
{
    V,
    K,
    J,
    W,
    U,
    O,
    I,
    P,
    SQ
}
