using System.IO;
using Sydadex.Sql;

namespace TalteTix
{
    /// <summary>
    /// A job file registered under a name (the job runner starts it by that name).
    /// </summary>
    [SDL("REGISTERED JOB")]
    public class RegisteredJob
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public FileInfo File => new FileInfo(Path);

        public override string ToString() => Name;
    }
}
