namespace Sydadex.Sql
{
    public enum AccessType
    {
        None,
        Read,
        Write
    }
}
