namespace DorsaVel.Themes
{
    /// <summary>
    /// The namespace the programs import for DorsaVel's themes (its XAML dictionaries are read by
    /// their pack addresses); nothing of it is used.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
