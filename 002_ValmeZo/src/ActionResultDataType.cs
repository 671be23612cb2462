namespace ValmeZo
{
    /// <summary>
    /// Defines what type of data a sydadex action result contains.
    /// </summary>
    public enum ActionResultDataType
    {
        /// <summary>
        /// None means the result carries no data; the other members name the payload kind.
        /// </summary>
        None,
        Table,
        HTML,
        Excel
    }
}
