/*
 * Reads and writes the add-in's configuration as custom XML parts stored inside an Excel workbook,
 * and lists the workbook's tables and pivot tables. Parts are picked by their root element name
 * and ordered newest first by a timestamp attribute, so readers take the first part.
 * ExcelConfiguration builds the configuration from that newest part, or builds an empty one, and
 * keeps it in Configs per workbook. Saving adds a fresh timestamped part and then deletes every
 * older configuration part, leaving one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ValmeZo;
using Sydadex.Sql;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic.CompilerServices;
using MsExcel = Microsoft.Office.Interop.Excel;

namespace QuanoRex
{
    public static class ExtensionesDeWorkBook
    {
        const string DateTimeAttributeName = "Datetime";

        /// <summary>
        /// Cache of configuration objects keyed by the workbook COM object; later edits to a
        /// configuration go to this shared instance until they are saved.
        /// </summary>
        internal static Dictionary<Workbook, Model.QuanoRexConfiguration> Configs = new Dictionary<Microsoft.Office.Interop.Excel.Workbook, Model.QuanoRexConfiguration>();

        static IEnumerable<CustomXMLPart> GetSydadexXMLParts(Workbook wb, string rootNodeName)
        {
            // Sorts on the raw attribute string, so the timestamps must be written in a format
            // whose text order matches time order, as the ISO 8601 value added in GenerarXMLPart
            // does.
            return wb.CustomXMLParts
                  .Cast<object>()
                  .Select(part => (CustomXMLPart)part)
                  .Select(part => new { part, doc = part.DocumentElement })
                  .Where(c => string.Equals(c.doc.BaseName, rootNodeName))
                  .OrderByDescending(c => c.doc.GetAttribute(DateTimeAttributeName))
                  .Select(c => c.part);
        }

        static IEnumerable<CustomXMLNode> GetCustomXMLNodes(Workbook wb, string rootNodeName, string elementNodeName)
        {
            // Only the newest matching part is read; its direct children are yielded when their
            // BaseName matches exactly, with case-sensitive binary comparison.
            var mold = GetSydadexXMLParts(wb, rootNodeName)
                       .FirstOrDefault();

            if (mold is null)
                yield break;

            foreach (var node in mold.DocumentElement.ChildNodes)
            {
                var type = (CustomXMLNode)node;
                if (Operators.CompareString(type.BaseName, elementNodeName, false) == 0)
                {
                    yield return type;
                }
            }
        }

        internal static CustomXMLNode QuanoRexConfigurationCustomXMLNode(Workbook wb)
        {
            return QuanoRexConfigCustomXMLParts(wb).FirstOrDefault()?.DocumentElement;
        }

        internal static IEnumerable<CustomXMLPart> QuanoRexConfigCustomXMLParts(Workbook wb)
        {
            return GetSydadexXMLParts(wb, "QuanoRexConfiguration");
        }

        public static Model.QuanoRexConfiguration ExcelConfiguration(this Workbook wb)
        {
            // The factory runs for a workbook with no cached entry; when the workbook has no saved
            // configuration part, a new configuration is built from the workbook alone.
            return Configs.GetOrAdd(wb, () =>
            {
                var configNode = QuanoRexConfigurationCustomXMLNode(wb);

                return configNode != null
                                       ? new Model.QuanoRexConfiguration(configNode, wb)
                                       : new Model.QuanoRexConfiguration(wb);
            });
        }

        public static IEnumerable<Model.Load> Loads(this Workbook wb)
        {
            return ExcelConfiguration(wb).Loads.EmptyIfNull();
        }

        public static IReadableFileLocation DefaultCatalogLocation(this Workbook wb)
        {
            return ExcelConfiguration(wb).DefaultCatalog;
        }

        /// <summary>
        /// Permite eliminar un mapa del archivo de Excel y de la configuración actual
        /// </summary>
        public static void RemoveXmlMap(this Workbook wb, XmlMap map)
        {
            var config = ExcelConfiguration(wb);

            // The query tied to the map is dropped from the configuration while the map still
            // exists; the connection is then deleted before the map itself.
            config.RemoveQueryOfMap(map);

            var connection = map.WorkbookConnection;

            if (connection != null)
            {
                connection.Delete();
            }
            map.Delete();
        }

        /// <summary>
        /// Guarda la metadata en el libro
        /// </summary>
        public static void SaveConfiguration(this Workbook wb)
        {
            if (wb != null)
            {
                var config = ExcelConfiguration(wb);
                // Queries are gathered from the XML maps first so the saved XML reflects the maps
                // now in the workbook.
                config.ConsolideQueriesFromXmlMaps();
                SaveConfiguration(wb, config);
            }
        }


        public static void SaveConfiguration(this Workbook wb, QuanoRex.Model.QuanoRexConfiguration config)
        {
            if (wb != null)
            {
                // The new part is added before the cleanup so that, carrying the latest timestamp,
                // it sorts first; Skip(1) keeps it and deletes all older configuration parts.
                wb.CustomXMLParts.Add(GenerateQuanoRexConfigurationCustomXml(wb, config));

                var existingConfigs = QuanoRexConfigCustomXMLParts(wb).Skip(1).ToList();

                foreach (var item in existingConfigs)
                {
                    item.Delete();
                }
            }
        }

        static XElement GenerarXMLPart(Workbook wb, XElement rootElement)
        {
            var now = CurrentDomain.IsTesting ? new DateTime(2020, 01, 23, 01, 02, 03, 004) : DateTime.Now;

            rootElement.AddAttribute(DateTimeAttributeName, now.Iso8601());

            var declaration = new XDeclaration("1.0", "utf-8", null);

            // Wrapping the root in an XDocument attaches it to a document, which is what makes
            // rootElement.Document non-null for the caller.
            new XDocument(declaration,rootElement);

            return rootElement;
        }

        /// <summary>
        /// Crea el Xml de Documento de configuración para guardar en el archivo de Excel
        /// </summary>
        public static string GenerateQuanoRexConfigurationCustomXml(this Workbook wb, Model.QuanoRexConfiguration config)
        {
            // The timestamp is added to the element from config.ToXml(), and the whole document,
            // declaration included, is turned into the string stored as the part.
            return GenerarXMLPart(wb, config.ToXml()).Document.ToXml();
        }

        public static string GenerateQuanoRexConfigurationCustomXml(this Workbook wb)
        {
            return GenerateQuanoRexConfigurationCustomXml(wb, ExcelConfiguration(wb));
        }

        public static IEnumerable<PivotTable> AllPivotTables(this Microsoft.Office.Interop.Excel.Workbook wb)
        {
            foreach (Microsoft.Office.Interop.Excel.Worksheet item in wb.Sheets)
            {
                // Each sheet's PivotTables() result is cast to the collection and walked in sheet
                // order.
                foreach (PivotTable table in (PivotTables)item.PivotTables())
                {
                    yield return table;
                }
            }
        }

        public static IEnumerable<ListObject> ListObjects(this Workbook wb)
        {
            foreach (Worksheet sheet in wb.Sheets)
            {
                wb.Names.FirstNotNull<object>();
                // Tables are yielded lazily, sheet by sheet in workbook order.
                foreach (ListObject table in sheet.ListObjects)
                {
                    yield return table;
                }
            }
        }

        /// <summary>
        /// PARA USO DE VSTO
        /// </summary>
        public static void UpdateAll(this Workbook wb, EngineContext engine)
        {
            // The configuration is saved after the update so any change the action makes to it is
            // written into the workbook.
            engine.Execute(new UpdateWorkBookAction(wb));
            SaveConfiguration(wb);
        }

        /// <summary>
        /// Busca una lista por el nombre
        /// </summary>
        public static ListObject FindTableByName(this Workbook wb, string tableName)
        {
            // Name matching is ordinal and case-sensitive; the first match in sheet order wins,
            // and null is returned when no table matches.
            return ListObjects(wb).FirstOrDefault(lo => string.Equals(lo.Name, tableName));
        }
    }
}
