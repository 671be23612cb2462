using System;
using System.ComponentModel;

namespace IxvoTran;

/// <summary>
/// Offers methods that help compare double values without loosing precision.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class DoubleUtils
{
    /// <summary>
    /// Represents a double that is 0.0000001.
    /// </summary>
    public static readonly double Epsilon = 1E-07;

    /// <summary>
    /// Returns true if the two values are same, otherwise false.
    /// </summary>
    /// <param name="a">The first value.</param>
    /// <param name="b">The second value.</param>
    /// <returns>True if the two values are same; otherwise false.</returns>
    public static bool AreClose(double a, double b)
    {
        // Exactly equal values, including equal infinities, return true at once and skip the
        // tolerance arithmetic.
        if (a != b)
        {
            // The tolerance grows with magnitude, and the +10 keeps it from collapsing near zero.
            // For a=1, b=1.0000005: (1+1.0000005+10)*1E-07 ≈ 1.2E-06, so the values count as
            // close.
            double tolerance = (Math.Abs(a) + Math.Abs(b) + 10.0) * Epsilon;

            double difference = a - b;
            // Both bounds are strict, so a difference of exactly ±tolerance is not close. A NaN
            // difference fails every comparison and yields false.
            if (-tolerance < difference)
            {
                return tolerance > difference;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true if the two values are equal, otherwise false.
    /// It compares the values with '==' operator.
    /// </summary>
    /// <param name="a">The first value.</param>
    /// <param name="b">The second value.</param>
    /// <returns>True if the two values are equal; otherwise false.</returns>
    public static bool Equals(double a, double b)
    {
        return a == b;
    }

    /// <summary>
    /// Determines whether the value is 0.
    /// </summary>
    /// <param name="a">The value.</param>
    /// <returns>True if the value is 0; otherwise false.</returns>
    public static bool IsZero(double a)
    {
        // This is an absolute test, independent of the scale of a. Values below 1E-07 in
        // magnitude, such as 5E-08, count as zero.
        return Math.Abs(a) < Epsilon;
    }
}
