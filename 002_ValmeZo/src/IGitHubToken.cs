namespace ValmeZo
{
    /// <summary>
    /// A personal access token of GitHub, for the updates and the issues the applications send.
    /// </summary>
    public interface IGitHubToken
    {
        string UserName { get; set; }
        string Token { get; set; }
    }
}
