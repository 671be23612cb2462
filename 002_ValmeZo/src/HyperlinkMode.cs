namespace ValmeZo
{
    /// <summary>
    /// Represents a link protocol.
    /// </summary>
    public enum HyperlinkMode
    {
        /// <summary>
        /// Opens the file using the OS browser.
        /// </summary>
        [Sql.Description(typeof(Language.Literals), "OpenBrowser")]
        Browser,

        /// <summary>
        /// Calls a Sydadex action file virtual path using GET protocol. This file contains an action TSQL script that could contains
        /// parameters to be passed on the call.
        /// </summary>
        [Sql.Description(typeof(Language.Literals), "GetCall")]
        GET,

        /// <summary>
        /// Calls a Sydadex action file virtual path using POST protocol. This file contains an action TSQL script that could contains
        /// parameters to be passed on the call.
        /// </summary>
        [Sql.Description(typeof(Language.Literals), "PostCall")]
        POST
    }
}
