#if XAMARIN
/// <summary>
/// The built-in themes (Theme.Standard, Dark, Light). No part holds their style tables, so
/// each is made with the settings' defaults.
/// </summary>
internal static class BuiltInThemes
{
    internal static readonly DefaultSettingsTheme Standard = new DefaultSettingsTheme();
    internal static readonly DefaultSettingsTheme Dark = new DefaultSettingsTheme();
    internal static readonly DefaultSettingsTheme Light = new DefaultSettingsTheme();
}
#endif
