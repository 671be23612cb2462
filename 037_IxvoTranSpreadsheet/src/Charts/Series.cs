using System;
using System.Globalization;
using IxvoTran.Spreadsheet.Expressions;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using System.Drawing;

namespace IxvoTran.Spreadsheet.Charts
{
	/// <summary>
	/// Implements a data series in a chart.
	/// </summary>
	public class Series
	{
		private Chart chart;

		private Expression fNameExpression;
		private Expression fLabelsExpression;
		private Expression fValuesExpression;
		private CellRef fNameRef;
		private CellRef fValuesRef;
		private CellRef fLabelsRef;

		private string fName;
		private string fValues;
		private string fLabels;
		private IxvoTran.Drawing.Brush fill;
		private Color? lineColor;
		private Measure lineSize;
		private DashStyle? lineStyle;

		internal Series(SeriesCollection collection)
		{
			this.chart = collection.Chart;
		}

		/// <summary>
		/// Rewrites each reference through func and returns a string[3] of the previous name,
		/// labels and values text, for RestoreReferences. A null slot means that part was left
		/// unchanged. Parsed formulas record their old text only when refactoring reported a
		/// change; plain references always record theirs.
		/// </summary>
		internal object RefactorReferences(Func<CellRef, CellRef> func)
		{
			string[] oldVals = new string[3];

			if (fNameExpression != null)
			{
				string oldName = fNameExpression.ToStringInvariant();
				if (fNameExpression.RefactorReferences(func))
				{
					oldVals[0] = oldName;
					fName = fNameExpression.ToString();
				}
			}
			else if (fNameRef != null)
			{
				oldVals[0] = fName;
				fNameRef = func(fNameRef);
				fName = fNameRef.ToString();
			}

			if (fLabelsExpression != null)
			{
				string oldLabels = fLabelsExpression.ToStringInvariant();
				if (fLabelsExpression.RefactorReferences(func))
				{
					oldVals[1] = oldLabels;
					fLabels = fLabelsExpression.ToString();
				}
			}
			else if (fLabelsRef != null)
			{
				oldVals[1] = fLabels;
				fLabelsRef = func(fLabelsRef);
				fLabels = fLabelsRef.ToString();
			}

			if (fValuesExpression != null)
			{
				string oldValues = fValuesExpression.ToStringInvariant();
				if (fValuesExpression.RefactorReferences(func))
				{
					oldVals[2] = oldValues;
					fValues = fValuesExpression.ToString();
				}
			}
			else if (fValuesRef != null)
			{
				oldVals[2] = fValues;
				fValuesRef = func(fValuesRef);
				fValues = fValuesRef.ToString();
			}

			return oldVals;
		}

		/// <summary>
		/// Puts back the texts saved by RefactorReferences through the invariant setters, so no
		/// undo record or redraw is raised and the cached expression or reference is rebuilt. A
		/// null state or null slot leaves that part as it is.
		/// </summary>
		internal void RestoreReferences(object state)
		{
			if (state == null)
				return;

			string[] vals = (string[])state;
			if (vals[0] != null)
				NameInvariant = vals[0];
			if (vals[1] != null)
				LabelsInvariant = vals[1];
			if (vals[2] != null)
				ValuesInvariant = vals[2];
		}

		/// <summary>
		/// Gets or sets the series name.
		/// </summary>
		public string Name
		{
			get { return fName; }
			set
			{
				// An equal value is ignored, so no undo entry or redraw is produced.
				if (fName == value)
					return;

				var oldVal = fName;
				fName = value;
				chart.OnPropertyChanged(this, "Name", oldVal, value);
				chart.InvalidateChart();

				// The refresh may rewrite fName into absolute form after the change was reported,
				// so the stored name can differ from the value assigned and from the one recorded
				// for undo.
				RefreshNameRef(chart.Worksheet.Locale);
			}
		}

		internal string NameInvariant
		{
			get
			{
				// Parsed formulas are rendered culture-invariant. Plain references and text are
				// returned as stored.
				if (fNameExpression != null)
					return fNameExpression.ToStringInvariant();
				else
					return fName;
			}
			set
			{
				fName = value;
				// Invariant culture is used because this text comes from saved or restored state,
				// not user input. No change is reported and the chart is not redrawn.
				RefreshNameRef(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Both caches are cleared first so a stale expression or reference never outlives a text
		/// change. A formula that fails to parse, or text that is not a valid cell reference,
		/// leaves both null and keeps fName as plain text.
		/// </summary>
		private void RefreshNameRef(CultureInfo locale)
		{
			// refresh cached values
			fNameExpression = null;
			fNameRef = null;

			if (Utilities.IsFormula(fName))
			{
				fNameExpression = Utilities.CreateExpression(fName, locale);
				if (fNameExpression != null)
				{
					// convert to absolute reference
					if (fNameExpression.RefactorReferences(MakeChartSheetRefAbsolute))
						fName = fNameExpression.ToString();
				}
			}
			else
			{
				// A constructor exception and an invalid reference are handled alike: no reference
				// is cached.
				try
				{
					fNameRef = new CellRef(fName);
					if (!fNameRef.IsValid)
						fNameRef = null;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Gets the expression for the series name.
		/// </summary>
		public Expression NameExpression
		{
			get { return fNameExpression; }
		}

		internal CellRef NameRef
		{
			get { return fNameRef; }
		}

		/// <summary>
		/// Gets or sets the series cell values.
		/// </summary>
		public string Values
		{
			get { return fValues; }
			set
			{
				if (fValues == value)
					return;

				var oldVal = fValues;
				fValues = value;
				chart.OnPropertyChanged(this, "Values", oldVal, value);
				chart.InvalidateChart();

				RefreshValuesRef(chart.Worksheet.Locale);
			}
		}

		internal string ValuesInvariant
		{
			get
			{
				if (fValuesExpression != null)
					return fValuesExpression.ToStringInvariant();
				else
					return fValues;
			}
			set
			{
				fValues = value;
				RefreshValuesRef(CultureInfo.InvariantCulture);
			}
		}

		private void RefreshValuesRef(CultureInfo locale)
		{
			// refresh cached values
			fValuesExpression = null;
			fValuesRef = null;

			if (Utilities.IsFormula(fValues))
			{
				fValuesExpression = Utilities.CreateExpression(fValues, locale);
				if (fValuesExpression != null)
				{
					// convert to absolute reference
					if (fValuesExpression.RefactorReferences(MakeChartSheetRefAbsolute))
						fValues = fValuesExpression.ToString();
				}
			}
			else
			{
				try
				{
					fValuesRef = new CellRef(fValues);
					if (!fValuesRef.IsValid)
						fValuesRef = null;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Gets the expression for the series cell values.
		/// </summary>
		internal Expression ValuesExpression
		{
			get { return fValuesExpression; }
		}

		internal CellRef ValuesRef
		{
			get { return fValuesRef; }
		}

		/// <summary>
		/// Gets or sets the series cell labels.
		/// </summary>
		public string Labels
		{
			get { return fLabels; }
			set
			{
				if (fLabels == value)
					return;

				var oldVal = fLabels;
				fLabels = value;
				chart.OnPropertyChanged(this, "Labels", oldVal, value);
				chart.InvalidateChart();

				RefreshLabelsRef(chart.Worksheet.Locale);
			}
		}

		internal string LabelsInvariant
		{
			get
			{
				if (fLabelsExpression != null)
					return fLabelsExpression.ToStringInvariant();
				else
					return fLabels;
			}
			set
			{
				fLabels = value;
				RefreshLabelsRef(CultureInfo.InvariantCulture);
			}
		}

		private void RefreshLabelsRef(CultureInfo locale)
		{
			// refresh cached values
			fLabelsExpression = null;
			fLabelsRef = null;

			if (Utilities.IsFormula(fLabels))
			{
				fLabelsExpression = Utilities.CreateExpression(fLabels, locale);
				if (fLabelsExpression != null)
				{
					// convert to absolute reference
					if (fLabelsExpression.RefactorReferences(MakeChartSheetRefAbsolute))
						fLabels = fLabelsExpression.ToString();
				}
			}
			else
			{
				try
				{
					fLabelsRef = new CellRef(fLabels);
					if (!fLabelsRef.IsValid)
						fLabelsRef = null;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Gets the expression for the series cell labels.
		/// </summary>
		internal Expression LabelsExpression
		{
			get { return fLabelsExpression; }
		}

		internal CellRef LabelsRef
		{
			get { return fLabelsRef; }
		}

		/// <summary>
		/// Gets or sets the fill of the data points in the series.
		/// </summary>
		public IxvoTran.Drawing.Brush Fill
		{
			get { return fill; }
			set
			{
				if (this.fill == value)
					return;

				var oldVal = fill;
				fill = value;
				chart.OnPropertyChanged(this, "Fill", oldVal, value);
				chart.InvalidateChart();
			}
		}

		/// <summary>
		/// Gets or sets the color of the lines in each series.
		/// </summary>
		/// <remarks>
		/// Assigning the value of this property to null makes series
		/// inherit the chart's setting.
		/// </remarks>
		public Color? LineColor
		{
			get { return lineColor; }
			set
			{
				if (this.lineColor == value)
					return;

				var oldVal = lineColor;
				lineColor = value;
				chart.OnPropertyChanged(this, "LineColor", oldVal, value);
				chart.InvalidateChart();
			}
		}

		/// <summary>
		/// Gets or sets the width of the lines in each series.
		/// </summary>
		public Measure LineSize
		{
			get { return lineSize; }
			set
			{
				// The static Object.Equals compares without throwing when either side is null.
				if (Object.Equals(this.lineSize, value))
					return;

				var oldVal = lineSize;
				lineSize = value;
				chart.OnPropertyChanged(this, "LineSize", oldVal, value);
				chart.InvalidateChart();
			}
		}

		/// <summary>
		/// Gets or sets the style of the lines in each series.
		/// </summary>
		/// <remarks>
		/// Assigning the value of this property to null makes series
		/// inherit the chart's setting.
		/// </remarks>
		public DashStyle? LineStyle
		{
			get { return lineStyle; }
			set
			{
				if (lineStyle == value)
					return;

				var oldVal = lineStyle;
				lineStyle = value;
				chart.OnPropertyChanged(this, "LineStyle", oldVal, value);
				chart.InvalidateChart();
			}
		}

		/// <summary>
		/// References without a sheet get the chart's worksheet name, so the series keeps pointing
		/// at that sheet wherever the formula is evaluated. ToAbsolute is applied again after
		/// renaming so the result is absolute on either path.
		/// </summary>
		private CellRef MakeChartSheetRefAbsolute(CellRef reference)
		{
			reference = reference.ToAbsolute();
			if (string.IsNullOrEmpty(reference.SheetRef))
				reference = reference.RenameSheet(chart.Worksheet.Name);

			return reference.ToAbsolute();
		}
	}


	/// <summary>
	/// Represents a collection of <see cref="Series"/> objects.
	/// </summary>
	public class SeriesCollection : UndoableCollection<Series>
	{
		private Chart chart;

		internal SeriesCollection(Workbook workbook, Chart chart)
			: base(workbook)
		{
			this.chart = chart;
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		public new Series Add()
		{
			Series series = new Series(this);
			// Appends at the end through tracking so the addition can be undone.
			TrackAdd(Count, series);
			return series;
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		public void Remove(Series series)
		{
			int i = IndexOf(series);
			// A series that is not in the collection is ignored.
			if (i == -1)
				return;

			TrackRemove(i, series);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public new void Clear()
		{
			TrackClear();
		}

		internal Chart Chart
		{
			get { return chart; }
		}
	}
}
