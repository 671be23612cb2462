namespace Sydadex.Sql
{
    /// <summary>
    /// The value a list of values reports when "all" is chosen instead of single values.
    /// </summary>
    public sealed class SelectAll
    {
        public static readonly SelectAll Value = new SelectAll();

        SelectAll() { }

        public override string ToString() => "*";
    }
}
