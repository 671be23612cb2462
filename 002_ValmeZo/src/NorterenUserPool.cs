namespace ValmeZo
{
    /// <summary>
    /// The sign-in service's user pool (a hosted identity service that can't be reached here):
    /// its application client for the desktop applications.
    /// </summary>
    public static class NorterenUserPool
    {
        public static object DesktopApplicationClient { get; } = new CognitoApplicationClient();
    }
}
