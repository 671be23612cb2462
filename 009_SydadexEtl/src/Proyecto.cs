using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;

namespace Sydadex.Etl
{
    /// <summary>
    /// An ETL project: a project file (.etlproj) with its environments, beside the SQL files that
    /// build and load the warehouse (one folder a schema) and the catalogs (.metadata) defined on it.
    /// </summary>
    public class Proyecto
    {
        List<SydadexFile> _SydadexFiles;

        public FileInfo ProjectFile { get; }
        public List<IEnvironment> Environments { get; }

        public Proyecto(FileInfo projectFile)
        {
            ProjectFile = projectFile;
            Environments = projectFile.SydadexDeserialize<IEtlProject>().Environments ?? new List<IEnvironment>();
        }

        /// <summary>
        /// The project of the first project file in a folder.
        /// </summary>
        public static Proyecto Open(DirectoryInfo dir) => new Proyecto(dir.GetFiles("*.etlproj").First());

        public DirectoryInfo Directory => ProjectFile.Directory;

        /// <summary>
        /// The project's SQL files, by path.
        /// </summary>
        public List<SydadexFile> SydadexFiles => _SydadexFiles ?? (_SydadexFiles =
            Directory.GetFiles("*.sql", SearchOption.AllDirectories).OrderBy(f => f.FullName).Select(f => new SydadexFile(this, f)).ToList());

        public IEnumerable<ICommonCatalog> Catalogs =>
            Directory.GetFiles("*.metadata", SearchOption.AllDirectories).Select(f => f.SydadexDeserialize<ICommonCatalog>()).ToList();

        public IEnumerable<Schema> Schemas =>
            SydadexFiles.Select(f => f.SchemaName).Distinct().Select(s => s == null ? new Schema(this) : new Schema(this, s));

        public IEnumerable<InstruccionBase> Elementos => SydadexFiles.SelectMany(f => f.Elementos());

        /// <summary>
        /// The table or view the project creates under a name; null when it creates none.
        /// </summary>
        public TableInstructionBase Buscar(string name) =>
            Elementos.OfType<TableInstructionBase>().FirstOrDefault(e => e.MainIdentifier != null && e.MainIdentifier.EsIgualA(name));

        /// <summary>
        /// Runs every statement of the project's files, in order, on the environment's database,
        /// each {Key} of its replacements put in place. Gives the number of statements run.
        /// </summary>
        public int Execute(IEnvironment environment)
        {
            int count = 0;
            using (var cn = environment.Datasource.CreateConnection())
            {
                cn.Open();
                foreach (var i in SydadexFiles.SelectMany(f => f.Instrucciones))
                    using (var cmd = cn.CreateCommand())
                    {
                        cmd.CommandText = Replacement.Apply(i.Text, environment.Replacements);
                        cmd.ExecuteNonQuery();
                        count++;
                    }
            }
            return count;
        }
    }
}
