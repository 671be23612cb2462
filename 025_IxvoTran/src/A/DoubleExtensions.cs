using System.Windows;


using System.Windows.Controls;

namespace A
{
    /// <summary>
    /// Contains extension methods for doubles.
    /// </summary>
    internal static class DoubleExtensions
    {
        /// <summary>
        /// This is an exact equality test with no tolerance.
        /// </summary>
        internal static bool AreEqual(double value1, double value2)
        {
            return value1 == value2;
        }

        /// <summary>
        /// Compares two doubles with a precision of 10^-5.
        /// </summary>
        /// <returns>True if the two values are equal.</returns>
        internal static bool AreClose(double value1, double value2)
        {
            double diff = value1 - value2;
            // The 0.00001f tolerance is a float literal that is widened to double, so the exact
            // threshold differs slightly from 1e-5. NaN input always gives false.
            return ((diff >= 0) && (diff < 0.00001f)) || (((diff < 0) && (-diff < 0.00001f)));
        }

        /// <summary>
        /// Compares two points with a precision of 10^-5.
        /// </summary>
        /// <returns>True if the two points are equal.</returns>
        internal static bool AreClose(Point point1, Point point2)
        {
            return AreClose(point1.X, point2.X) && AreClose(point1.Y, point2.Y);
        }
    }
}
