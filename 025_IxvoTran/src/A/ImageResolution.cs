/*
 * Holds two resolution constants, Low at 64.0 and Standard at 96.0.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal static class ImageResolution
    {
        public const double Low = 64.0;
        public const double Standard = 96.0;
    }
}
