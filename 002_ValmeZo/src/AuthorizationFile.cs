namespace ValmeZo
{
    /// <summary>
    /// The file of a server folder that holds its authorizations (a list of IAuthorization, in
    /// its Header property).
    /// </summary>
    public static class AuthorizationFile
    {
        public const string Name = "authorizations.config";
        public const string Header = "Auth";
    }
}
