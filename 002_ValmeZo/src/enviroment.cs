/*
 * Declares the contracts for a project and its environments, each tagged with an SDL attribute
 * string. ProjectBase and EntornoBase provide plain property-backed implementations of them.
 */
using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo

{
    [SerializationPriority(SerializationPriorities.Low)]
    [SDL("SYDADEX ETL PROJECT")]
    public interface IProject
    {
        List<IEnvironment> Environments { get; set; }

    }

    [SDL("ENVIROMENT")]
    public interface IEnvironment
    {
        NamedColor BackgroundColor { get; set; }
        Sydadex.Sql.IDataSource Datasource { get; set; }
        string Name { get; set; }
        List<Sydadex.Sql.IReplacement> Replacements { get; set; }
        
    }

}
