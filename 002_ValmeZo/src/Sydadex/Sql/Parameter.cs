namespace Sydadex.Sql
{
    /// <summary>
    /// A named value that queries read as @Name.
    /// </summary>
    [SDL("PARAMETER")]
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public override string ToString() => Name;
    }
}
