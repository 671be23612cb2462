namespace Sydadex.Sql
{
    [SDL("DIRECTORY LOCATION", SerializationModes.SimpleValue)]
    public interface IDirectoryLocation : ILocation
    {
        /// <summary>
        /// The drive the folder is on; null for this machine's file system.
        /// </summary>
        IDrive Drive { get; }
    }
}
