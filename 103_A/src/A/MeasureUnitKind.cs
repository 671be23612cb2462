/*
 * Declares an internal enumeration with three members, valued 0 through 2.
 */
namespace A;

internal enum MeasureUnitKind
{
    V,
    K,
    J
}
