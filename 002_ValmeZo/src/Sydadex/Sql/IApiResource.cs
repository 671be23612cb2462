namespace Sydadex.Sql
{
    /// <summary>
    /// A resource of a catalog's API, under its route.
    /// </summary>
    [SDL("API RESOURCE")]
    public interface IApiResource
    {
    }
}
