namespace IxvoTran.Common.WebForms
{
    /// <summary>
    /// Specifies client-side script library to use.
    /// </summary>
    public enum ClientScriptMode
    {
        /// <summary>
        /// Use Microsoft Ajax Framework.
        /// </summary>
        MsAjax,

        /// <summary>
        /// Use jQuery.
        /// </summary>
        JQuery,

        /// <summary>
        /// Use standalone JavaScript.
        /// </summary>
        StandAlone,

        /// <summary>
        /// Use no client-side script library.
        /// </summary>
        NoScript
    }
}
