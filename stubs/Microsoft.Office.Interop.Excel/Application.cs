// Stand-in for the Excel host program (not served, can't run here): the application, its
// workbooks and their sheets, held in memory. No COM, no window, no calculation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	public class Application
	{
		public Application()
		{
			Workbooks = new Workbooks(this);
		}

		public Workbooks Workbooks { get; private set; }

		/// <summary>The workbook last added or whose sheet was last selected.</summary>
		public Workbook ActiveWorkbook { get; internal set; }

		public object ActiveSheet
		{
			get { return ActiveWorkbook?.ActiveSheet; }
		}

		/// <summary>What <see cref="Range.Select"/> last selected.</summary>
		public object Selection { get; internal set; }

		public object StatusBar { get; set; }
	}

	public class Workbooks : IEnumerable
	{
		readonly Application application;
		readonly List<Workbook> workbooks = new List<Workbook>();

		internal Workbooks(Application application)
		{
			this.application = application;
		}

		public int Count
		{
			get { return workbooks.Count; }
		}

		/// <summary>A new workbook with one empty sheet; it becomes the active workbook.</summary>
		public Workbook Add(object Template = null)
		{
			var wb = new Workbook(application, "Book" + (workbooks.Count + 1));
			wb.Sheets.Add();
			workbooks.Add(wb);
			application.ActiveWorkbook = wb;
			return wb;
		}

		public IEnumerator GetEnumerator()
		{
			return workbooks.GetEnumerator();
		}
	}

	public class Workbook
	{
		internal Workbook(Application application, string name)
		{
			Application = application;
			Name = name;
			Sheets = new Sheets(this);
			XmlMaps = new XmlMaps(this);
		}

		public Application Application { get; private set; }

		public string Name { get; private set; }

		public Sheets Sheets { get; private set; }

		public object ActiveSheet { get; internal set; }

		public XmlMaps XmlMaps { get; private set; }

		public CustomXMLParts CustomXMLParts { get; } = new CustomXMLParts();

		/// <summary>Defined names; the stand-in defines none.</summary>
		public IEnumerable Names { get; } = new object[0];

		/// <summary>Data connections; XML maps made from strings have none.</summary>
		public IEnumerable Connections { get; } = new WorkbookConnection[0];

		internal IEnumerable<ListObject> AllListObjects
		{
			get { return Sheets.Cast<Worksheet>().SelectMany(s => s.ListObjects.Cast<ListObject>()); }
		}
	}

	public class Sheets : IEnumerable<object>
	{
		readonly Workbook workbook;
		readonly List<Worksheet> sheets = new List<Worksheet>();

		internal Sheets(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public int Count
		{
			get { return sheets.Count; }
		}

		/// <summary>Adds a worksheet after the others; it becomes the active sheet.</summary>
		public object Add(object Before = null, object After = null, object Count = null, object Type = null)
		{
			var sheet = new Worksheet(workbook, "Sheet" + (sheets.Count + 1));
			sheets.Add(sheet);
			workbook.ActiveSheet = sheet;
			return sheet;
		}

		public IEnumerator<object> GetEnumerator()
		{
			return sheets.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
