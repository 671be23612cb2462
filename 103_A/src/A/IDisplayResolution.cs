/*
 * Exposes two read-only double values, DpiX and DpiY, for horizontal and vertical resolution.
 */
namespace A;

internal interface IDisplayResolution
{
    double DpiX { get; }

    double DpiY { get; }
}
