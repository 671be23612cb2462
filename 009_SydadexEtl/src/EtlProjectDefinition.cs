using System.Collections.Generic;
using Sydadex.Sql;

namespace Sydadex.Etl
{
    /// <summary>
    /// What a project file (.etlproj) holds.
    /// </summary>
    [SerializationPriority(SerializationPriorities.Default)]
    class EtlProjectDefinition : IEtlProject
    {
        public List<IEnvironment> Environments { get; set; }
    }
}
