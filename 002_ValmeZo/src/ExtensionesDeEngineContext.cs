using System;
using System.Collections.Generic;
using System.Data.Common;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeEngineContext
    {
        /// <summary>
        /// The rows of a query run on the context's connection, each a dictionary by column name.
        /// </summary>
        public static List<Dictionary<string, object>> ExecuteQuery(this EngineContext engine, string sql) =>
            engine.ExecuteReader(sql, r =>
            {
                var rows = new List<Dictionary<string, object>>();
                while (r.Read())
                {
                    var row = new Dictionary<string, object>();
                    for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                    rows.Add(row);
                }
                return rows;
            });

        /// <summary>
        /// Runs a query on the context's connection and hands its reader to read (the catalog's
        /// ExecuteQuery reads it into a DataTable).
        /// </summary>
        internal static T ExecuteReader<T>(this EngineContext engine, string sql, Func<DbDataReader, T> read)
        {
            using (var cn = engine.OpenConnection())
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = sql;
                using (var r = cmd.ExecuteReader())
                    return read(r);
            }
        }

        /// <summary>
        /// Runs a statement on the context's connection, with its parameters' values (@name).
        /// </summary>
        public static int ExecuteNonQuery(this EngineContext engine, string sql, IDictionary<string, object> parameters = null)
        {
            using (var cn = engine.OpenConnection())
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var p in parameters ?? new Dictionary<string, object>())
                {
                    var parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@" + p.Key;
                    parameter.Value = p.Value ?? DBNull.Value;
                    cmd.Parameters.Add(parameter);
                }
                return cmd.ExecuteNonQuery();
            }
        }

        static DbConnection OpenConnection(this EngineContext engine)
        {
            if (engine?.Connection == null) throw new SydadexException(Language.Literals.ConnectionToTheDatabase);
            var cn = engine.Connection.CreateConnection();
            cn.Open();
            return cn;
        }

        /// <summary>
        /// A context whose queries go to the catalog's data source and read its names.
        /// </summary>
        public static EngineContext EngineContext(this ICommonCatalog catalog) =>
            new EngineContext { Connection = catalog.DataSource, Catalogs = new[] { catalog } };

        public static EngineContext NewEngineContext(this IDataSource dataSource) => new EngineContext { Connection = dataSource };

        /// <summary>
        /// The context an action file (a job) runs in: the configuration's environment.
        /// </summary>
        public static EngineContext EngineContext(this System.IO.FileInfo actionFile) => Config.Common.Environment ?? ValmeZo.EngineContext.Default();
    }
}
