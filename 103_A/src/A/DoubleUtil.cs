/*
 * Compares doubles so that values within a small relative tolerance count as equal, and builds the
 * ordering tests on that equality, so near-equal values are neither less nor greater.
 */
namespace A
{
    using System;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    internal static class DoubleUtil
    {
        public static bool IsZero(IxvoTran.Spreadsheet.Wpf.Expressions.Number value) => Math.Abs(value.Value) < 1.1102230246251567E-15;

        public static bool IsZero(double value) => Math.Abs(value) < 1.1102230246251567E-15;

        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
                return true;
            // Tolerance is (|a| + |b| + 10) times about 1.11e-16. For 1 and 1 + 1e-15 it is about
            // 1.3e-15, so they are close; the +10 keeps it near 1.1e-15 around zero, the threshold
            // IsZero uses.
            double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 1.1102230246251568E-16;
            double difference = value1 - value2;
            return -tolerance < difference && tolerance > difference;
        }

        public static bool IsGreater(double value1, double value2) => value1 > value2 && !DoubleUtil.AreClose(value1, value2);

        /// <summary>
        /// If either argument is NaN, !(value1 &lt;= value2) is true, so this returns true;
        /// IsLessOrClose behaves the same way.
        /// </summary>
        public static bool IsGreaterOrClose(double value1, double value2) => !(value1 <= value2) || DoubleUtil.AreClose(value1, value2);

        public static bool IsLess(double value1, double value2) => value1 < value2 && !DoubleUtil.AreClose(value1, value2);

        public static bool IsLessOrClose(double value1, double value2) => !(value1 >= value2) || DoubleUtil.AreClose(value1, value2);
    }
}
