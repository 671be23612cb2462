/*
 * Holds one workbook's settings: a default catalog and data source, two flags, a list of loads and
 * a list of queries tied to the workbook's XML maps. It is built either empty from the workbook or
 * from a custom XML node whose attributes and "Loads"/"Queries" children match what ToXml writes.
 * Queries are keyed by XML map name: GetQueryOf finds one, UpdateQuery adds or changes it,
 * RemoveQueryOfMap drops it, and ConsolideQueriesFromXmlMaps discards those whose map is gone.
 * Every such change assigns a new list to Queries instead of mutating the old sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValmeZo;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using System.Xml.Linq;
using QuanoRex;
using Sydadex.Sql;
using ValmeZo.Language;

namespace QuanoRex.Model
{
    public class QuanoRexConfiguration
    {
        IReadableFileLocation _DefaultCatalog;
        IDataSource _DefaultDataSource;
        bool _ShowLoadsButton;
        bool _ExecuteQueriesAfterLoad;

        IEnumerable<Load> _Loads;
        IEnumerable<ExcelQuery> _Queries;
        Workbook _Workbook;

        
        public IReadableFileLocation DefaultCatalog { get => _DefaultCatalog; set => _DefaultCatalog = value; }
        public IDataSource DefaultDataSource { get => _DefaultDataSource; set => _DefaultDataSource = value; }
        public bool ShowLoadsButton { get => _ShowLoadsButton; set => _ShowLoadsButton = value; }
        public bool ExecuteQueriesAfterLoad { get => _ExecuteQueriesAfterLoad; set => _ExecuteQueriesAfterLoad = value; }
        public IEnumerable<Load> Loads { get => _Loads; set => _Loads = value; }
        public IEnumerable<ExcelQuery> Queries { get => _Queries; set => _Queries = value; }
        public Workbook Workbook => _Workbook;


        public QuanoRexConfiguration(Workbook wb)
        {
            // Queries starts as an empty array so Concat and Where have a sequence to work on;
            // Loads is left null here.
            Queries = new ExcelQuery[] { };
            _Workbook = wb;
        }

        public QuanoRexConfiguration(CustomXMLNode node, Workbook wb):this(wb)
        {
            DefaultCatalog = node.DeserializeAttribute<IReadableFileLocation>("DefaultCatalog", null);
            DefaultDataSource = node.DeserializeAttribute<IDataSource>("DefaultDataSource", null);
            ShowLoadsButton = node.DeserializeAttribute<bool>("ShowLoadsButton", false);
            ExecuteQueriesAfterLoad = node.DeserializeAttribute<bool>("ExecuteQueriesAfterLoad", false);
            // Only the first child named "Loads" is read; children with other base names are
            // skipped.
            var loadNode = (from subNode in node.ChildNodes.Cast<CustomXMLNode>() where subNode.BaseName == "Loads" select subNode).FirstOrDefault();
            if (loadNode!=null)
            {
                Loads = (from ln in loadNode.ChildNodes.Cast<CustomXMLNode>()
                         where ln.BaseName == "Load"
                         select ln).Select(ln => new Load(ln)).ToList();
            }
            var queryNode = (from subNode in node.ChildNodes.Cast<CustomXMLNode>() where subNode.BaseName == "Queries" select subNode).FirstOrDefault();
            if (queryNode!=null)
            {
                // Each query is given wb so its XmlMap is resolved by name while the configuration
                // loads.
                Queries = (from queryNode2 in queryNode.ChildNodes.Cast<CustomXMLNode>()
                           where queryNode2.BaseName == "ExcelQuery"
                           select queryNode2).Select(ln => new ExcelQuery(wb, ln)).ToList();
            }
        }

        public ExcelQuery GetQueryOf(XmlMap map)
        {
            // Matches on map name, not on the map object; with duplicate names the first query
            // wins, and a null Queries counts as empty.
            return Queries.EmptyIfNull().FirstOrDefault(q => q.XmlMapName.IsEqual(map.Name));
        }

        public void UpdateQuery(XmlMap map, Query c, IReadableFileLocation catLocation)
        {
            var xmlQuery = GetQueryOf(map);
            if (xmlQuery == null)
            {
                xmlQuery = new ExcelQuery(c, map, catLocation);
                // Concat plus ToList builds a new list, which works even while Queries is still
                // the fixed-size initial array.
                Queries = Queries.Concat(new ExcelQuery[] { xmlQuery }).ToList();
            }
            else
            {
                xmlQuery.Update(c, map, catLocation);
            }
        }

        public void RemoveQueryOfMap(XmlMap map)
        {
            var xmlQuery = GetQueryOf(map);
            if (xmlQuery != null)
            {
                // Except compares by reference here, since ExcelQuery does not override Equals,
                // and its result also drops duplicate entries.
                Queries = Queries.EmptyIfNull().Except(new ExcelQuery[] { xmlQuery }).ToList();
            }
        }

        public void ConsolideQueriesFromXmlMaps()
        {
            HashSet<XmlMap> xmlMaps = new HashSet<XmlMap>(Workbook.XmlMaps.Cast<XmlMap>());
            // Keeps only queries whose map was resolved and is still one of the workbook's
            // XmlMaps; a query whose map name was not found at load time is dropped here.
            Queries = Queries.Where(q => q.XmlMap != null && xmlMaps.Contains(q.XmlMap)).ToList();
        }

        public XElement ToXml()
        {
            XElement node = new XElement("QuanoRexConfiguration");
            // The default catalog and data source attributes are omitted when null, and the node
            // constructor then falls back to null for them.
            if (DefaultCatalog != null)
                node.AddAttribute("DefaultCatalog", DefaultCatalog.SydadexSerialize());
            if (DefaultDataSource != null)
                node.AddAttribute("DefaultDataSource", DefaultDataSource.SydadexSerialize());
            node.AddAttribute("ShowLoadsButton", ShowLoadsButton.SydadexSerialize());
            node.AddAttribute("ExecuteQueriesAfterLoad", ExecuteQueriesAfterLoad.SydadexSerialize());
            // The Loads and Queries elements are written only when they have items, so an empty
            // list reloads as null Loads or as the empty initial Queries array.
            if (Loads.IsNotNullOrEmpty())
            {
                XElement nodoLoads = new XElement("Loads");
                foreach (var ld in Loads)
                {
                    nodoLoads.AddElement(ld.ToXml());
                }
                node.AddElement(nodoLoads);
            }
            if (Queries.IsNotNullOrEmpty())
            {
                XElement nodoQueries = new XElement("Queries");
                foreach (var q in Queries)
                {
                    nodoQueries.AddElement(q.ToXml());
                }
                node.AddElement(nodoQueries);
            }
            return node;
        }
    }
}
