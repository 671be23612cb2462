using System.Windows;

namespace Drarotro.Look.Infrastructure.Utilities
{
    /// <summary>
    /// Helpers for horizontal spans given as points (X the start, Y the end).
    /// </summary>
    public static class LineUtils
    {
        /// <summary>
        /// True when the two spans overlap or lie within the tolerance of each other.
        /// </summary>
        public static bool IntersectsOrTouches(Point aSpan, Point anotherSpan, double tolerance)
        {
            return aSpan.X <= anotherSpan.Y + tolerance && anotherSpan.X <= aSpan.Y + tolerance;
        }
    }
}
