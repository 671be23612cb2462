namespace Sydadex.Sql
{
    [SDL("DIRECTORY LOCATION", SerializationModes.SimpleValue)]
    public interface IDirectoryLocation : ILocation
    {
    }
}
