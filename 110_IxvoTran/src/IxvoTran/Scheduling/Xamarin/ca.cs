#if XAMARIN
/// <summary>
/// The built-in themes (Theme.Standard, Dark, Light). No part holds their style tables, so
/// each is made with the settings' defaults.
/// </summary>
internal static class ca
{
    internal static readonly cb djz = new cb();
    internal static readonly cb dka = new cb();
    internal static readonly cb dkb = new cb();
}
#endif
