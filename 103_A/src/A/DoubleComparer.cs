/*
 * Compares doubles with a relative tolerance, so values that differ only by rounding count as
 * equal. The strict and non-strict orderings are built on AreClose, while IsZero uses a fixed
 * absolute threshold.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace A
{
    internal static class DoubleComparer
    {
        public static bool IsZero(Number value)
        {
            return Math.Abs(value.Value) < 1.1102230246251567E-15;
        }

        public static bool IsZero(double value)
        {
            return Math.Abs(value) < 1.1102230246251567E-15;
        }

        public static bool AreClose(double x, double y)
        {
            if (x == y)
                return true;
            // The tolerance grows with magnitude and has a floor of 10; e.g. x=1 and
            // y=1.000000000000001 give a tolerance of about 1.3e-15, so the pair is close.
            double tolerance = (Math.Abs(x) + Math.Abs(y) + 10.0) * 1.1102230246251568E-16;
            double difference = x - y;
            if (-tolerance < difference)
                return tolerance > difference;
            return false;
        }

        public static bool IsGreater(double x, double y)
        {
            // Strictly greater also requires the pair not to be close, so a tiny positive
            // difference returns false.
            if (x > y)
                return !DoubleComparer.AreClose(x, y);
            return false;
        }

        public static bool IsGreaterOrClose(double x, double y)
        {
            if (x <= y)
                return DoubleComparer.AreClose(x, y);
            return true;
        }

        public static bool IsLess(double x, double y)
        {
            if (x < y)
                return !DoubleComparer.AreClose(x, y);
            return false;
        }

        public static bool IsLessOrClose(double x, double y)
        {
            if (x >= y)
                return DoubleComparer.AreClose(x, y);
            return true;
        }
    }
}
