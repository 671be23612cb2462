namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the format of serialized content.
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Binary format.
        /// </summary>
        Binary,

        /// <summary>
        /// XML format.
        /// </summary>
        Xml,

        /// <summary>
        /// JSON format.
        /// </summary>
        Json
    }
}
