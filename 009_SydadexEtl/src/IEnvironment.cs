using ValmeZo;
using Sydadex.Sql;
using System.Collections.Generic;
namespace Sydadex.Etl
{
    /// <summary>
    /// SDL tag persisted in project files; the spelling must stay as is for existing files to load.
    /// </summary>
    [SDL("ENVIROMENT")]
    public interface IEnvironment
    {
        /// <summary>
        /// Name of the enviroment
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Replacements that apply only to this enviroment
        /// </summary>
        List<IReplacement> Replacements { get; set; }

        /// <summary>
        /// Datasource that apply only to this enviroment
        /// </summary>
        IDataSource Datasource { get; set; }

        /// <summary>
        /// Colour shown in the interface so environments can be told apart.
        /// </summary>
        NamedColor BackgroundColor { get; set; }

        /// <summary>
        /// SQL dialect used for scripts run in this environment.
        /// </summary>
        SqlDialect Dialect { get; set; }
    }
}
