namespace Sydadex.Sql
{
    /// <summary>
    /// A stored procedure or function a catalog publishes.
    /// </summary>
    [SDL("ROUTINE")]
    public class Routine
    {
    }
}
