/*
 * Defines three anchor kinds, Start, Middle and End, backed by int values 0 to 2.
 */
namespace A
{
internal enum AnchorKind : int
{
    Start = 0,
    Middle = 1,
    End = 2
}
}
