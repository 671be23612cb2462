/*
 * Declares a single-member enumeration whose only value, V, is 0 and is also its default.
 */
namespace A;

internal enum VertexTraitKey
{
    V
}
