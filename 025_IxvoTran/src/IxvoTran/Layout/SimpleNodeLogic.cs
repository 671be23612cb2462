namespace IxvoTran.Layout

{
    /// <summary>
    /// Provides constants for the possible node logics.
    /// </summary>
    public class SimpleNodeLogic
    {
        /// <summary>
        /// Start node.
        /// </summary>
        public const string Start = "Start";

        /// <summary>
        /// End node.
        /// </summary>
        public const string End = "End";

        /// <summary>
        /// Action node.
        /// </summary>

        public const string Action = "Action";

        /// <summary>
        /// Not specified node.
        /// </summary>
        public const string NotSpecified = "NotSpecified";

        /// <summary>
        /// Rebuilds the same list on every read and returns the one shared instance, so an earlier
        /// result changes when the property is read again.
        /// </summary>
        internal System.Collections.ArrayList PossibleNodeLogic
        {
            get
            {
                nodeLogics.Clear();
                nodeLogics.Add(ResourceStrings.GetString(11646));
                nodeLogics.Add(ResourceStrings.GetString(11616));
                nodeLogics.Add(ResourceStrings.GetString(11620));
                nodeLogics.Add(ResourceStrings.GetString(11629));
                return nodeLogics;
            }
        }

        private System.Collections.ArrayList nodeLogics = new System.Collections.ArrayList();
    }
}
