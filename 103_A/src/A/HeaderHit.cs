/*
 * Declares three outcomes, None, Resize and Inside, where None is the default zero value.
 */
namespace A;

internal enum HeaderHit
{
    None,
    Resize,
    Inside
}
