/*
 * Holds the geometry tolerance of 3 used by OJ elements.
 */
using System.Windows;

namespace A
{
    internal static class OJGeometryDefaults
    {
        public const double Tolerance = 3d;
    }
}
