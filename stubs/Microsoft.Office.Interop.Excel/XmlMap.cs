// Stand-in for the Excel host program (not served, can't run here): XML maps of a workbook held
// in memory. A map knows its root element and the types its schema gives the elements; importing
// XML data fills the table columns mapped to it, one table row per repeating element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
	public class XmlMaps : IEnumerable
	{
		readonly Workbook workbook;
		readonly List<XmlMap> maps = new List<XmlMap>();

		internal XmlMaps(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public int Count
		{
			get { return maps.Count; }
		}

		/// <summary>
		/// A map from a schema, or from XML data that carries its schema inline (elements without a
		/// type hold text). It is named after its root element: "Root_Map", then "Root_Map1"…
		/// </summary>
		public XmlMap Add(string Schema, object RootElementName = null)
		{
			XElement xml = XElement.Parse(Schema);
			XNamespace xs = "http://www.w3.org/2001/XMLSchema";
			XElement schema = xml.Name == xs + "schema" ? xml : xml.Descendants(xs + "schema").FirstOrDefault();
			string root = RootElementName as string
				?? (string)schema?.Elements(xs + "element").FirstOrDefault()?.Attribute("name")
				?? xml.Name.LocalName;
			var types = new Dictionary<string, string>();
			if (schema != null)
				foreach (XElement element in schema.Descendants(xs + "element").Where(e => e.Attribute("type") != null))
					types[(string)element.Attribute("name")] = ((string)element.Attribute("type")).Split(':').Last();
			string name = root + "_Map";
			for (int n = 1; maps.Any(m => m.Name == name); n++)
				name = root + "_Map" + n;
			var map = new XmlMap(workbook, name, root, types);
			maps.Add(map);
			return map;
		}

		internal void Remove(XmlMap map)
		{
			maps.Remove(map);
		}

		public IEnumerator GetEnumerator()
		{
			return maps.ToList().GetEnumerator();
		}
	}

	public class XmlMap
	{
		readonly Workbook workbook;
		readonly Dictionary<string, string> types;

		internal XmlMap(Workbook workbook, string name, string rootElementName, Dictionary<string, string> types)
		{
			this.workbook = workbook;
			Name = name;
			RootElementName = rootElementName;
			this.types = types;
		}

		public string Name { get; set; }

		public string RootElementName { get; private set; }

		public object Parent
		{
			get { return workbook; }
		}

		/// <summary>The data connection the map was made from; maps made from strings have none.</summary>
		public WorkbookConnection WorkbookConnection
		{
			get { return null; }
		}

		/// <summary>Removes the map; the columns mapped to it are unmapped and keep their data.</summary>
		public void Delete()
		{
			foreach (ListObject table in workbook.AllListObjects)
				foreach (ListColumn column in table.ListColumns)
					if (column.XPath.Map == this)
						column.XPath.Clear();
			workbook.XmlMaps.Remove(this);
		}

		/// <summary>
		/// Fills every table mapped to this map: one row per element at the columns' repeating path,
		/// each mapped column from its child element, typed by the schema. Overwrite replaces the
		/// table's data, else the rows are appended (an empty table counts as no rows).
		/// </summary>
		public XlXmlImportResult ImportXml(string XmlData, object Overwrite = null)
		{
			XElement data = XElement.Parse(XmlData);
			bool overwrite = Overwrite as bool? ?? true;
			foreach (ListObject table in workbook.AllListObjects)
			{
				var mapped = table.ListColumns.Cast<ListColumn>().Where(c => c.XPath.Map == this).ToList();
				if (mapped.Count == 0)
					continue;
				string[] path = mapped[0].XPath.Value.Trim('/').Split('/');
				if (data.Name.LocalName != path[0])
					continue;
				IEnumerable<XElement> rows = new[] { data };
				for (int i = 1; i < path.Length - 1; i++)
				{
					string step = path[i];
					rows = rows.Elements().Where(e => e.Name.LocalName == step);
				}
				List<XElement> rowList = rows.ToList();

				bool empty = mapped.All(c => ((IEnumerable)c.DataBodyRange).Cast<Range>().All(cell => cell.Value == null));
				int start = overwrite || empty ? 0 : table.DataRows;
				table.SetDataRows(start + rowList.Count);
				foreach (ListColumn column in mapped)
				{
					string field = column.XPath.Value.Split('/').Last();
					string type;
					types.TryGetValue(field, out type);
					Range cells = column.DataBodyRange;
					for (int i = 0; i < rowList.Count; i++)
					{
						XElement element = rowList[i].Elements().FirstOrDefault(e => e.Name.LocalName == field);
						cells[start + i + 1].Value = element == null ? null : Convert(element.Value, type);
					}
					if (overwrite)
						for (int i = rowList.Count; i < table.DataRows; i++)
							cells[i + 1].Value = null;
				}
			}
			return XlXmlImportResult.xlXmlImportSuccess;
		}

		/// <summary>Numbers are kept as doubles, dates as DateTime and booleans as bool, as Excel keeps them.</summary>
		static object Convert(string text, string type)
		{
			switch (type)
			{
				case "int": case "long": case "short": case "byte": case "decimal": case "double": case "float":
				case "unsignedInt": case "unsignedLong": case "unsignedShort": case "unsignedByte":
					return double.Parse(text, CultureInfo.InvariantCulture);
				case "dateTime": case "date":
					return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.Unspecified);
				case "boolean":
					return XmlConvert.ToBoolean(text);
				default:
					return text;
			}
		}
	}

	/// <summary>A data connection of the workbook; the stand-in makes none.</summary>
	public class WorkbookConnection
	{
		public ModelTables ModelTables
		{
			get { throw new InvalidOperationException("The connection has no data model."); }
		}

		public void Refresh()
		{
		}

		public void Delete()
		{
		}
	}

	public class ModelTables : IEnumerable
	{
		public IEnumerator GetEnumerator()
		{
			return new ModelTable[0].GetEnumerator();
		}
	}

	public class ModelTable
	{
		public string Name { get; internal set; }
	}

	/// <summary>The pivot tables of a sheet; the stand-in makes none.</summary>
	public class PivotTables : IEnumerable
	{
		public IEnumerator GetEnumerator()
		{
			return new PivotTable[0].GetEnumerator();
		}
	}

	public class PivotTable
	{
		public object SourceData { get; internal set; }

		public object RefreshTable()
		{
			return true;
		}
	}
}
