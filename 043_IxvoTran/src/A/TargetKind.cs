/*
 * Distinguishes an Item target from a Band target, with explicit values 0 and 1.
 */
namespace A
{
    enum TargetKind
    {
        Item = 0,

        Band = 1,
    }
}
