using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;
using ValmeZo.Language;
using QuanoRex.Model;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Runs a load: its preprocess code, the rows of its workbook table inserted into its
    /// destination table, then its postprocess code, all on the load's connection (else the
    /// context's, else the workbook's default data source).
    /// </summary>
    public class LoadTableAction : EngineAction
    {
        public Load Load { get; set; }
        public Excel.Workbook Workbook { get; set; }

        public LoadTableAction(Load load, Excel.Workbook wb)
        {
            Load = load;
            Workbook = wb;
        }

        public override void Invoke(EngineContext engine)
        {
            var dataSource = Load.Connection ?? engine?.Connection ?? Workbook.ExcelConfiguration().DefaultDataSource;
            using (var cn = dataSource.CreateConnection())
            {
                cn.Open();
                Run(cn, Load.PreprocessCode);
                if (Load.SourceTableName.IsNotNullOrEmpty())
                {
                    var dt = Load.ReadDataTable(Workbook);
                    if (dt == null)
                    {
                        AddException(new SydadexException(string.Format(Literals.CouldNotFindTableParameterBetweenQuotesInThisWorkbook, Load.SourceTableName)));
                        return;
                    }
                    Insert(cn, dt);
                }
                Run(cn, Load.PostprocessCode);
            }
        }

        static void Run(DbConnection cn, string code)
        {
            foreach (var instruction in code.ToInstructions())
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = instruction.Text;
                    cmd.ExecuteNonQuery();
                }
        }

        void Insert(DbConnection cn, DataTable dt)
        {
            var columns = dt.Columns.Cast<DataColumn>().ToList();
            var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Load.DestinationTableName.EncorchetaSiToca(),
                string.Join(", ", columns.Select(c => c.ColumnName.EncorchetaSiToca())), string.Join(", ", columns.Select(c => "@p" + c.Ordinal)));
            foreach (DataRow row in dt.Rows)
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    foreach (var c in columns)
                    {
                        var p = cmd.CreateParameter();
                        p.ParameterName = "@p" + c.Ordinal;
                        p.Value = row[c];
                        cmd.Parameters.Add(p);
                    }
                    cmd.ExecuteNonQuery();
                }
            Log(string.Format("{0}: {1} -> {2}", Load.DisplayName, dt.Rows.Count, Load.DestinationTableName));
        }

        public override string ToString()
        {
            return Load.DisplayName;
        }
    }
}
