/*
 * Abstract base that holds an IDataSource connection, passed to the constructor or assigned later.
 */
using Sydadex.Sql;

namespace ValmeZo
{
    public abstract class SqlDatabase
    {
        public IDataSource Connection { get; set; }
        /// <summary>
        /// Connection stays unset until the property is assigned.
        /// </summary>
        public SqlDatabase()
        {

        }
        public SqlDatabase(IDataSource connection)
        {
            this.Connection = connection;
        }
    }
}
