namespace ValmeZo
{
    /// <summary>
    /// How a filter set from a value compares the column with it: equal to it, or other than it.
    /// </summary>
    public enum OperatorType
    {
        Igual,
        Distinto
    }
}
