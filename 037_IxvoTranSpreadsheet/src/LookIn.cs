namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Specifies whether to lookup a value or its formula.
    /// </summary>
    public enum LookIn
    {
        /// <summary>
        /// Cell formulas are examined.
        /// </summary>
        Formula,

        /// <summary>
        /// Cell values are examined.
        /// </summary>
        Value
    }
}
