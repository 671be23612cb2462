namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Specifies which framework the client-side runtime requires.
    /// </summary>
    public enum ClientSideMode
    {
        /// <summary>
        /// The client-side runtime requires MS AJAX to work.
        /// </summary>
        MsAjax,
        /// <summary>
        /// The client-side runtime requires jQuery to work.
        /// </summary>
        JQuery
    }
}
