using System;
using Sydadex.Sql;

namespace Sydadex.Etl
{
    /// <summary>
    /// The columns a load keeps a row's history in, and the expression of the current date.
    /// </summary>
    public class EtlOptions
    {
        public string InsertedDateColumnName { get; set; }
        public string UpdatedDateColumnName { get; set; }
        public string DeletedDateColumnName { get; set; }
        public string StartDateColumnName { get; set; }
        public string EndDateColumnName { get; set; }
        public DateTime DefaultEndDate { get; set; }
        public IExpression CurrentDateExpression { get; set; }
    }
}
