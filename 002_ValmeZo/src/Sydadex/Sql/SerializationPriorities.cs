namespace Sydadex.Sql
{
    public enum SerializationPriorities
    {
        Lowest,
        Low,
        Default,
        AuthorizationVM
    }
}
