using System;
using System.Collections.Generic;
using Sydadex.Sql;
using ValmeZo;
using ValmeZo.Ext;
using ValmeZo.Language;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Http;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    /// <summary>
    /// Defines a data source table post action.
    /// </summary>
    public interface IBulkAction
    {
        /// <summary>
        /// Connection the bulk action reads from; it is read-only in this contract.
        /// </summary>
        IDataSource SourceConnection { get; }

        /// <summary>
        /// If is mandatory clean the record set before the bulk operation.
        /// </summary>
        CleanTableMode CleanMode { get; set; }

        /// <summary>
        /// The timeout to execute the queries.
        /// </summary>
        int CommandTimeout { get; set; }

        /// <summary>
        /// Create the table if it does not exist.
        /// </summary>
        bool CreateIfNotExists { get; set; }

        /// <summary>
        /// If the tables without rows are skipped.
        /// </summary>
        bool SkipEmptyTables { get; set; }

        /// <summary>
        /// Queries run alongside the bulk load; the sequence may be empty.
        /// </summary>
        IEnumerable<ISydadexConsulta> Parameters { get; set; }
    }

    /// <summary>
    /// Represents the drive actions result form a C.R.UD+ operations.
    /// </summary>
    [SDL("RESULT", SerializationModes.SimpleValue)]
    public interface IActionResult
    {
        /// <summary>
        /// Time stamp of the action result.
        /// </summary>
        DateTime Datetime { get; set; }

        /// <summary>
        /// Message to show to final user in the user interface.
        /// </summary>
        string InfoMessage { get; set; }

        /// <summary>
        /// Message to show to administrator user (user with more privilegies) in the user interface.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Nullable: null leaves the exception state unknown, which is different from false.
        /// </summary>
        bool? IsException { get; set; }
    }

    /// <summary>
    /// Represents a cube column string properties.
    /// </summary>
    [SDL("CUBE")]
    public interface ICube
    {
        /// <summary>
        /// Identifies the cube as a string, not as a System.Guid.
        /// </summary>
        string Guid { get; set; }
        FileLocation SourceCatalogLocation { get; set; }
        IDataSource Connection { get;set; }
        /// <summary>
        /// Top-level dimensions and measures; each can hold Subitems.
        /// </summary>
        List<ICubeItem> CubeItems { get; set; }
        /// <summary>
        /// Predicates as a single query object; CubePredicates below exposes them as a sequence.
        /// </summary>
        ISydadexConsulta Predicates { get; set; }        

        /// <summary>
        /// Returns the predicates of a cube
        /// </summary>
        IEnumerable<IQueryPredicateBase> CubePredicates { get; set; }        
    }

    /// <summary>
    /// Represents a dimension or measure string property in a cube.
    /// </summary>
    public interface ICubeItem
    {
        string Guid { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Tells whether Name is generated rather than set by the user.
        /// </summary>
        bool AutomaticName { get; set; }
        IExpression Expression { get; set; }
        /// <summary>
        /// Nests ICubeItem recursively, so cube items form a tree.
        /// </summary>
        List<ICubeItem> Subitems { get; set; }
    }
}
