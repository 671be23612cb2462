namespace A;

/// <summary>
/// Gives the horizontal and vertical display resolution.
/// </summary>
internal interface NCV
{
    double DpiX { get; }

    double DpiY { get; }
}
