namespace Sydadex.Sql
{
    /// <summary>
    /// A route ("customers/{id}") a component answers on.
    /// </summary>
    [SDL("ROUTE", SerializationModes.SimpleValue)]
    public class RouteString
    {
    }
}
