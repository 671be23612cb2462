namespace Sydadex.Sql
{
    /// <summary>
    /// Where a statement names an object: the object it creates or writes, a FROM or a JOIN, or
    /// the table a foreign key REFERENCES.
    /// </summary>
    public enum IdentifierType
    {
        Main,
        From,
        Join,
        References
    }
}
