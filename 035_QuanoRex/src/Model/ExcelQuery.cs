/*
 * Links a query, kept as a string, to one XML map of an Excel workbook and to a catalog location,
 * and converts it to and from XML. It is either rebuilt from a custom XML node plus the workbook,
 * where the map is looked up by its stored name, or built from a Query object through Update.
 * ToXml writes the same three attribute names that the node constructor reads back.
 */
using System.Linq;
using Microsoft.Office.Core;
using Sydadex.Sql;
using ValmeZo;
using Microsoft.Office.Interop.Excel;
using System.Xml.Linq;

namespace QuanoRex.Model
{
    public class ExcelQuery
    {
        XmlMap _XmlMap;
        string _XmlMapName;
        IReadableFileLocation _CatalogLocation;
        string _Query;

        public XmlMap XmlMap { get => _XmlMap; set => _XmlMap = value; }
        public string XmlMapName { get => _XmlMapName; set => _XmlMapName = value; }
        public IReadableFileLocation CatalogLocation { get => _CatalogLocation; set => _CatalogLocation = value; }
        public string Query { get => _Query; set => _Query = value; }

        public ExcelQuery(Workbook wb, CustomXMLNode nodo)
        {
            XmlMapName = nodo.GetAttribute("XmlMapName")?.ToString();
            // SingleOrDefault gives null when no map has the stored name and throws when several
            // share it; XmlMapName is kept either way.
            XmlMap = wb.XmlMaps.Cast<XmlMap>().Select(map => ((XmlMap)map)).Where(map => map.Name == XmlMapName).SingleOrDefault();
            CatalogLocation = nodo.DeserializeAttribute<IReadableFileLocation>("CatalogLocation", null);
            Query = nodo.GetAttribute("Query")?.ToString();
        }

        public ExcelQuery(Query c, XmlMap xmlMap, IReadableFileLocation catLocation)
        {
            // Delegates to Update so both construction paths fill the fields the same way.
            Update(c, xmlMap, catLocation);
        }

        
        public void Update(Query c, XmlMap xmlMap, IReadableFileLocation catLocation)
        {
            XmlMap = xmlMap;
            XmlMapName = XmlMap?.Name;
            // The Query object itself is not kept; only the text from SydadexSqlSinGuids then Zip
            // is stored, and that is what ToXml writes.
            Query = c.SydadexSqlSinGuids().Zip();
            CatalogLocation = catLocation;
        }
        public XElement ToXml()
        {
            XElement node = new XElement("ExcelQuery");
            node.AddAttribute("XmlMapName", XmlMapName);
            node.AddAttribute("Query", Query);
            node.AddAttribute("CatalogLocation", CatalogLocation.SydadexSerialize().EnUnaLinea());
            return node;
        }
    }
}
