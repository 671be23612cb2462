/*
 * Declares an internal enumeration with thirteen members, valued 0 through 12.
 */
namespace A;

internal enum BinaryOperatorKind
{
    V,
    K,
    J,
    W,
    U,
    O,
    I,
    P,
    SQ,
    QQ,
    VQ,
    NQ,
    HQ
}
