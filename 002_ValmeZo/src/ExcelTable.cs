/*
 * Holds the settings for an Excel table: a file name, a table name and an optional target table
 * name. ActualTargetTableName works out the destination by using the target name when it is set
 * and the table name otherwise.
 */
using Sydadex;
using Sydadex.Sql;


namespace ValmeZo
{
    [SDL("EXCEL TABLE")]
    public class ExcelTable
    {
        /// <summary>
        /// All three properties start as null here, so ActualTargetTableName returns null until
        /// Name or TargetTableName is assigned.
        /// </summary>
        public ExcelTable() {}
        public ExcelTable(string name) { Name = name; }

        private string _Filename;

        public string Filename
        {
            get { return _Filename; }
            set { _Filename = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _TargetTableName;

        public string TargetTableName
        {
            get { return _TargetTableName; }
            set { _TargetTableName = value; }
        }

        /// <summary>
        /// Only null counts as unset, so a Name of "Sales" with no target gives "Sales".
        /// </summary>
        public string ActualTargetTableName() 
        {
            string result;

            if (TargetTableName == null) {
                result = Name;
            } else {
                result = TargetTableName;
            }

            return result;
        }
    }
}
