namespace ValmeZo
{
    /// <summary>
    /// Defines the aggregation functions in a report result.
    /// </summary>
    public enum AggregationFunction
    {
        /// <summary>
        /// Sum is 0 here; this enum has no Default or None member, unlike AggregationTypes.
        /// </summary>
        Sum,
        Avg,
        Max,
        Min,
        Count
    }
}
