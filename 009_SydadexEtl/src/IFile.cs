/*
 * Describes a project file by its path, tagged with light serialization mode.
 */
using Sydadex.Sql;

namespace Sydadex.Etl
{
    [SDL("PROJECT FILE", SerializationModes.Light)]
    public interface IFile
    {
        string FilePath { get; set; }
    }
}
