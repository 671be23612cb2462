namespace Sydadex.Sql
{
    /// <summary>
    /// Marks a class that only holds static members (resources, helpers).
    /// </summary>
    public interface IStatic
    {
    }
}
