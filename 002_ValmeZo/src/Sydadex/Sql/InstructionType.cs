namespace Sydadex.Sql
{
    /// <summary>
    /// The kind of a statement of a script.
    /// </summary>
    public enum InstructionType
    {
        Other,
        Select,
        CreateTable,
        CreateView,
        CreateProcedure,
        Insert,
        Update,
        Delete,
        Truncate,
        Drop,
        Execute
    }
}
