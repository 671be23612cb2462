/*
 * Treats a double as zero when its magnitude is below 1e-10.
 */
using System;

internal static class DoubleExtensions
{
    const double EPSILON = 1e-10;

    public static bool IsNearZero(this double a)
    {
        // The comparison is strict, so exactly 1e-10 is not near zero.
        return Math.Abs(a) < EPSILON;
    }
}
