namespace Sydadex.Sql
{
    public enum SqlDialect
    {
        SqlServer,
        Generic
    }
}
