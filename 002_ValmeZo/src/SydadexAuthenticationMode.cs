namespace ValmeZo
{
    /// <summary>
    /// Defines how the users of a site are authenticated.
    /// </summary>
    public enum SydadexAuthenticationMode
    {
        None,
        Windows,
        Sydadex,
        Google
    }
}
