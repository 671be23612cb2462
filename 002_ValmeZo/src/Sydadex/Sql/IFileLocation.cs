namespace Sydadex.Sql
{
    [SDL("FILE LOCATION", SerializationModes.SimpleValue)]
    public interface IFileLocation : ILocation
    {
    }
}
