namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Specifies how a length value will be interpreted for a Component.
    /// </summary>
    public enum LengthType
    {
        /// <summary>
        /// Indicates automatic scalling (resizing).
        /// </summary>
        Auto,

        /// <summary>
        /// Indicates that length value specifies the ratio of a relative scale of values.
        /// </summary>
        Relative
    }
}
