namespace DorsaVel
{
    /// <summary>
    /// Texts the applications show. The part ships no licence agreement text: EULA is empty.
    /// </summary>
    public static class CommonResources
    {
        public static string EULA => string.Empty;
    }
}
