/*
 * Declares an internal enumeration with two members, valued 0 and 1.
 */
namespace A;

internal enum RNV
{
    V,
    K
}
