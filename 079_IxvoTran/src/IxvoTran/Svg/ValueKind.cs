/*
 * Classifies how a value is given; None is zero, so it is the default.
 */
namespace IxvoTran.Svg
{
    internal enum ValueKind
    {
        None = 0,
        Absolute = 1,
        Relative = 2,
        Percentage = 3,
        Inherited = 4
    }
}
