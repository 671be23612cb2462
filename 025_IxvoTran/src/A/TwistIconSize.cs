namespace A
{
    /// <summary>
    /// Fixed size of the twist symbol.
    /// </summary>
    internal static class TwistIconSize
    {
        public const double Width = 64d;

        public const double Height = 96d;
    }
}
