using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;

namespace Sydadex.Etl
{
    /// <summary>
    /// A SQL file of a project. Its schema is the name of the project folder it lies in (none for
    /// the project's root).
    /// </summary>
    public class SydadexFile
    {
        List<IInstruccion> _Instrucciones;

        public Proyecto Project { get; }
        public FileInfo File { get; }

        public SydadexFile(Proyecto project, FileInfo file)
        {
            Project = project;
            File = file;
        }

        public string FilePath => File.FullName;

        public string SchemaName => File.Directory.FullName.TrimEnd(Path.DirectorySeparatorChar) == Project.Directory.FullName.TrimEnd(Path.DirectorySeparatorChar)
            ? null : File.Directory.Name;

        public string Text => System.IO.File.ReadAllText(FilePath);

        public List<IInstruccion> Instrucciones => _Instrucciones ?? (_Instrucciones = SqlScript.Parse(Text));

        /// <summary>
        /// The file's statements that the project shows (tables, views, queries).
        /// </summary>
        public IEnumerable<InstruccionBase> Elementos() =>
            Instrucciones.Select(i => InstruccionBase.Create(this, i)).Where(e => e != null);

        public override string ToString() => File.Name;
    }
}
