namespace Sydadex.Sql
{
    /// <summary>
    /// How a column filters: by fixed values chosen from a list, or by a free predicate.
    /// </summary>
    public enum FilterType
    {
        FixedValue,
        Predicate
    }
}
