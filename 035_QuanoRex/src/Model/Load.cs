/*
 * Describes one load: an Excel table named SourceTableName, a target data source and destination
 * table name, and optional pre- and post-process code. The CustomXMLNode constructor reads the
 * same attribute names that ToXml writes. Connection is the one attribute stored as serialized
 * text and deserialized on reading. The parameterless constructor leaves every property null.
 * ReadDataTable pulls the source table out of a workbook as a DataTable.
 */
using System.Data;
using ValmeZo;
using ValmeZo.Language;
using QuanoRex;
using Sydadex.Sql;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.Xml.Linq;

namespace QuanoRex.Model
{
    public class Load 
    {
        IDataSource _Connection;
        string _SourceTableName;
        string _DestinationTableName;
        string _PreprocessCode;
        string _PostprocessCode;
        string _Name;

        public IDataSource Connection { get => _Connection; set => _Connection = value; }
        public string SourceTableName { get => _SourceTableName; set => _SourceTableName = value; }
        public string DestinationTableName { get => _DestinationTableName; set => _DestinationTableName = value; }
        public string PreprocessCode { get => _PreprocessCode; set => _PreprocessCode = value; }
        public string PostprocessCode { get => _PostprocessCode; set => _PostprocessCode = value; }
        public string Name { get => _Name; set => _Name = value; }
        /// <summary>
        /// When Name is null or empty, the Literals format string is filled with SourceTableName
        /// instead; e.g. Name "" and SourceTableName "Sales" puts "Sales" into the format's
        /// placeholder.
        /// </summary>
        public string DisplayName => Name.IsNotNullOrEmpty() ? Name : string.Format(Literals.LoadOfTableParameterBetweenQuotes, SourceTableName);
        
        public Load() { }
        public Load(CustomXMLNode node)
        {
            Name = node.GetAttribute("Name")?.ToString();
            // A missing attribute leaves Connection null, because the null-conditional operator
            // skips both ToString and SydadexDeserialize.
            Connection = node.GetAttribute("Connection")?.ToString().SydadexDeserialize<IDataSource>();
            
            SourceTableName = node.GetAttribute("SourceTableName")?.ToString();
            DestinationTableName = node.GetAttribute("DestinationTableName")?.ToString();
            PreprocessCode = node.GetAttribute("PreprocessCode")?.ToString();
            PostprocessCode = node.GetAttribute("PostprocessCode")?.ToString();
        }

        public XElement ToXml()
        {
            XElement node = new XElement("Load");
            node.AddAttribute("Name", Name);
            // With no connection the whole chain yields null, so the value handed to AddAttribute
            // is null.
            node.AddAttribute("Connection", Connection?.SydadexSerialize().EnUnaLinea());
            node.AddAttribute("SourceTableName", SourceTableName);
            node.AddAttribute("DestinationTableName", DestinationTableName);
            node.AddAttribute("PreprocessCode", PreprocessCode);
            node.AddAttribute("PostprocessCode", PostprocessCode);
            return node;
        }

        /// <summary>
        /// Lee la tabla
        /// </summary>
        /// <param name="wb">Excel workbook que contiene las tablas</param>
        /// <returns>DataTable con los datos de la tabla del Excel</returns>
        public DataTable ReadDataTable(Workbook wb)
        {
            // Stays null when the workbook has no table with that name, so callers get null rather
            // than an empty table.
            DataTable dt = null;
            var table = wb.FindTableByName(SourceTableName);
            if (table!=null)
            {
                dt = table.ToDataTable();
                // The DataTable takes the Excel table's name so later steps can tell which source
                // it came from.
                dt.TableName = SourceTableName;
            }
            return dt;
        }
    }
}
