namespace ValmeZo
{
    /// <summary>
    /// What a query may do when it is parsed.
    /// </summary>
    public class ParseOptions
    {
        /// <summary>
        /// Whether tables with no join between them may be crossed.
        /// </summary>
        public bool AllowCrossJoins { get; set; } = true;
    }
}
