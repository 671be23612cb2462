using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A running instance of an application and the document it has open.
    /// </summary>
    [SDL("INSTANCE")]
    public class InstanceInfo
    {
        public int ProcessId { get; set; }
        public IFileLocation Location { get; set; }
    }
}
