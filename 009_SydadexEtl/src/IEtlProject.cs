/*
 * Describes an ETL project by its list of configured environments.
 */
using ValmeZo;
using Sydadex.Sql;
using System.Collections.Generic;

namespace Sydadex.Etl
{
    [SDL("SYDADEX ETL PROJECT")]
    interface IEtlProject
    {
        List<IEnvironment> Environments { get; set; }
    }
}
