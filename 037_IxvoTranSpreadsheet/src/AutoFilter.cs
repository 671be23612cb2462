/*
 * Keeps one Filter per column of the filtered range, in column order, so a filter's list index
 * plus the range's Left gives its column. Applying first unhides every data row below the range's
 * first row, then each active filter hides the rows whose cell in its column fails Match, so a row
 * stays visible only if every active filter accepts it. GetActualRange extends the stored range
 * downward over rows that have stored cells. The state is written and read in binary and XML
 * forms, and SaveState and RestoreState use the binary form to snapshot the filter before
 * RefactorRange changes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a filter that can be applied over a worksheet range.
	/// </summary>
	public class AutoFilter
	{
		Worksheet worksheet;
		CellRange range;
		List<Filter> filters;

		/// <summary>
		/// Creates one Filter for each column from Left to Right inclusive; for example, Left = 2
		/// and Right = 4 gives three filters.
		/// </summary>
		internal AutoFilter(Worksheet worksheet, CellRange range)
		{
			this.worksheet = worksheet;
			this.range = range;

			this.filters = new List<Filter>();
			for (int i = range.Left; i <= range.Right; i++)
				this.filters.Add(new Filter());
		}

		/// <summary>
		/// Leaves the range unset, so LoadFrom or LoadFromXml must be called before the range is
		/// used.
		/// </summary>
		internal AutoFilter(Worksheet worksheet)
		{
			this.worksheet = worksheet;
			this.filters = new List<Filter>();
		}

		/// <summary>
		/// LoadFrom reads the same order: four range bounds, the filter count, then On, ShowButton,
		/// Operator as an int and the two criteria for each filter.
		/// </summary>
		internal void SaveTo(BinaryWriter writer, BinaryContext context)
		{
			writer.Write(this.range.Left);
			writer.Write(this.range.Top);
			writer.Write(this.range.Right);
			writer.Write(this.range.Bottom);

			writer.Write(this.filters.Count);
			foreach (Filter filter in this.filters)
			{
				writer.Write(filter.On);
				writer.Write(filter.ShowButton);
				writer.Write((int)filter.Operator);
				context.WriteObjectOrNull(filter.Criteria1);
				context.WriteObjectOrNull(filter.Criteria2);
			}
		}

		internal void LoadFrom(BinaryReader reader, BinaryContext context)
		{
			int fromLeft = reader.ReadInt32();
			int fromTop = reader.ReadInt32();
			int toRight = reader.ReadInt32();
			int toBottom = reader.ReadInt32();
			this.range = this.worksheet.CellRanges[fromLeft, fromTop, toRight, toBottom];

			this.filters = new List<Filter>();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Filter filter = new Filter();
				filter.On = reader.ReadBoolean();
				filter.ShowButton = reader.ReadBoolean();
				filter.Operator = (AutoFilterOperator)reader.ReadInt32();
				filter.Criteria1 = context.ReadObjectOrNull();
				filter.Criteria2 = context.ReadObjectOrNull();

				this.filters.Add(filter);
			}
		}

		internal void SaveToXml(XElement element, XmlContext context)
		{
			context.WriteStringAttribute(this.range.CellRef.ToString(), XName.Get("rangeRef"), element);
			XElement filters = context.AddChildElement(XName.Get("filters"), element);
			foreach (Filter filter in this.filters)
			{
				XElement xfilter = context.AddChildElement(XName.Get("filter"), filters);
				context.WriteBoolAttribute(filter.On, XName.Get("on"), xfilter);
				context.WriteBoolAttribute(filter.ShowButton, XName.Get("showButton"), xfilter);
				context.WriteIntAttribute((int)filter.Operator, XName.Get("operator"), xfilter);
				context.WriteObject(filter.Criteria1, XName.Get("criteria1"), xfilter);
				context.WriteObject(filter.Criteria2, XName.Get("criteria2"), xfilter);
			}
		}

		internal void LoadFromXml(XElement element, XmlContext context)
		{
			// The XML form stores the range as a single cell-reference string rather than four
			// bounds.
			this.range = this.worksheet.CellRanges[context.ReadStringAttribute(XName.Get("rangeRef"), element)];

			this.filters = new List<Filter>();
			XElement filters = element.Element(XName.Get("filters"));
			foreach (XElement xfilter in filters.Elements(XName.Get("filter")))
			{
				Filter filter = new Filter();
				filter.On = context.ReadBoolAttribute(XName.Get("on"), xfilter).Value;
				filter.ShowButton = context.ReadBoolAttribute(XName.Get("showButton"), xfilter).Value;
				filter.Operator = (AutoFilterOperator)context.ReadIntAttribute(XName.Get("operator"), xfilter).Value;
				filter.Criteria1 = context.ReadObject(XName.Get("criteria1"), xfilter);
				filter.Criteria2 = context.ReadObject(XName.Get("criteria2"), xfilter);

				this.filters.Add(filter);
			}
		}

		/// <summary>
		/// Applies all active filters to the autofiltered range.
		/// </summary>
		public void ApplyFilter()
		{
			this.worksheet.BeginAutoFilterChange();
			DoApplyFilter();
			this.worksheet.EndAutoFilterChange();
		}

		/// <summary>
		/// The range's first row is treated as the header row, so unhiding starts at Top + 1.
		/// </summary>
		internal void DoApplyFilter()
		{
			CellRange filterRange = GetActualRange();
			using (this.worksheet.TrackChanges())
			{
				this.worksheet.Rows[filterRange.Top + 1, filterRange.Bottom].IsHidden = false;
			}

			foreach (Filter filter in this.filters)
				if (filter.On)
					ApplyFilter(filter);
		}

		/// <summary>
		/// Shows all filtered rows in the autofiltered range.
		/// </summary>
		public void ShowAllData()
		{
			this.worksheet.BeginAutoFilterChange();

			foreach (Filter filter in this.filters)
				filter.On = false;

			CellRange filterRange = GetActualRange();
			using (this.worksheet.TrackChanges())
			{
				this.worksheet.Rows[filterRange.Top + 1, filterRange.Bottom].IsHidden = false;
			}

			this.worksheet.EndAutoFilterChange();
		}

		internal void ApplyFilter(Filter filter)
		{
			if (!filter.On)
				return;

			CellRange filterRange = GetActualRange();
			// For example, the filter at index 1 of a range with Left = 3 works on column 4.
			int column = filterRange.Left + this.filters.IndexOf(filter);

			// Only stored cells are enumerated, so rows with no stored cell in this column are not
			// visited by the loop below.
			IEnumerable<CellStorage> visibleCells = this.worksheet.CellStorage.GetRange(column, filterRange.Top + 1, 
				column, filterRange.Bottom);

			filter.Prepare(visibleCells);

			// When an empty cell fails the filter, rows with no stored cell must also be hidden,
			// so they are found as gaps between stored rows.
			bool isCustom = !filter.Match(null);
			List<int> hiddenChunks = new List<int>();
			if (isCustom)
				visibleCells = visibleCells.OrderBy(cell => cell.Row);

			// TrackChanges may return null, so Commit is called only on a returned command, after
			// EndInit.
			TrackChangesCommand trackChanges = this.worksheet.TrackChanges();
			this.worksheet.BeginInit();

			int row = filterRange.Top + 1;
			foreach (CellStorage cell in visibleCells)
			{
				int cellRow = cell.Row;
				if (!filter.Match(this.worksheet.Cells[column, cellRow]))
					this.worksheet.Rows[cellRow].IsHidden = true;

				if (isCustom)
				{
					// For example, with row = 5 and the next stored cell in row 8, the gap from
					// row 5 to row 7 is recorded.
					if (cell.Row > row)
					{
						hiddenChunks.Add(row);
						hiddenChunks.Add(cell.Row - 1);
					}
					row = cell.Row + 1;
				}
			}

			if (isCustom)
			{
				// Covers the rows after the last stored cell down to the bottom of the actual
				// range.
				if(row <= filterRange.Bottom)
				{
					hiddenChunks.Add(row);
					hiddenChunks.Add(filterRange.Bottom);
				}

				if (hiddenChunks.Count > 0)
				{
					for (int i = 0; i < hiddenChunks.Count; i += 2)
						this.worksheet.Rows[hiddenChunks[i], hiddenChunks[i + 1]].IsHidden = true;
				}
			}

			this.worksheet.EndInit();
			if (trackChanges != null)
				trackChanges.Commit();
		}

		internal void ClearFilter(Filter filter)
		{
			// Acts only on a filter that has just been turned off: all rows are unhidden and the
			// other filters are applied again inside one composite operation.
			if (filter.On)
				return;
			using (this.worksheet.Workbook.StartCompositeOperation())
			{
				using (this.worksheet.TrackChanges())
				{
					CellRange filterRange = GetActualRange();
					this.worksheet.Rows[filterRange.Top + 1, filterRange.Bottom].IsHidden = false;
				}

				foreach (Filter fltr in this.filters)
					if (fltr != filter)
						ApplyFilter(fltr);
			}
		}

		internal CellRange GetActualRange()
		{
			int left = this.range.Left;
			int right = this.range.Right;
			int bottom = this.range.Bottom;
			// Grows the bottom one row at a time while the row below has any stored cell between
			// Left and Right; for example, a bottom of 10 with cells in rows 11 and 12 but not 13
			// gives 12.
			while (this.worksheet.CellStorage.GetRange(left, bottom + 1, right, bottom + 1).Count() != 0)
				bottom++;
			return this.worksheet.CellRanges[left, this.range.Top, right, bottom];
		}

		internal object RefactorRange(bool insert, bool rows, int index, int count, CellRef newRange)
		{
			// The snapshot is taken before any change and returned, so the caller can hand it to
			// RestoreState.
			object state = SaveState();

			if (!newRange.IsValid)
				this.worksheet.AutoFilterMode = false;
			else
			{
				if (!rows)
					if (insert)
					{
						// A column inserted inside the range, but not at its Left, adds count new
						// filters at the matching position; for example, Left = 2, index = 4 and
						// count = 2 insert two filters at position 2.
						if (index > this.range.Left && index <= this.range.Right)
							for (int i = 0; i < count; i++)
								this.filters.Insert(index - this.range.Left, new Filter());
					}
					else if (this.range.Right - this.range.Left != newRange.Right - newRange.Left)
					{
						// Removes the filters of the deleted columns that overlap the range; for
						// example, Left = 2, Right = 6, index = 5 and count = 3 give positions 3
						// to 4, so two filters are removed.
						int fromFilter = System.Math.Max(this.range.Left, index) - this.range.Left;
						int toFilter = System.Math.Min(this.range.Right, index + count - 1) - this.range.Left;
						this.filters.RemoveRange(fromFilter, toFilter - fromFilter + 1);
					}

				this.range = this.worksheet.CellRanges[newRange];
			}

			return state;
		}

		internal object SaveState()
		{
			object state = null;

			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				BinaryContext context = new BinaryContext(null, stream, BinaryContext.LatestFormat);
				// The header is written first because RestoreState reads it before LoadFrom.
				context.WriteHeader();
				this.SaveTo(writer, context);
				stream.Flush();
				state = stream.ToArray();
			}
			return state;
		}

		internal void RestoreState(object state)
		{
			if (state == null)
				return;

			MemoryStream stream = new MemoryStream((byte[])state);
			using (BinaryReader reader = new BinaryReader(stream))
			{
				BinaryContext context = new BinaryContext(null, stream, BinaryContext.LatestFormat);
				context.ReadHeader();
				this.LoadFrom(reader, context);
			}
		}

		/// <summary>
		/// Gets or sets the range to which the filter is applied.
		/// </summary>
		public CellRange Range
		{
			get { return this.range; }
			internal set { this.range = value; }
		}

		/// <summary>
		/// Gets a collection of all filters assigned to the AutoFilter.
		/// </summary>
		public System.Collections.Generic.IList<Filter> Filters
		{
			get
			{ 
				// Returns a read-only copy, so changes to the internal list after this call do not
				// show in it.
				return this.filters.ToList().AsReadOnly();
			}
		}

		internal System.Collections.Generic.IList<Filter> FilterList
		{
			// Exposes the live list for internal callers that change filters in place.
			get { return this.filters; }
		}

		/// <summary>
		/// Gets a value indicating whether any of the AutoFilter's Filters are on.
		/// </summary>
		public bool On
		{
			get
			{
				foreach (Filter f in this.filters)
				{
					// Null entries are skipped rather than counted as off or on.
					if (f == null)
						continue;
					if (f.On)
						return true;
				}
				return false;
			}
		}
	}
}
