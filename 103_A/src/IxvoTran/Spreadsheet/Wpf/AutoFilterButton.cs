using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The drop-down button of an auto filter column: a press opens a menu of the column's values
	/// (checked ones stay shown) with "clear filter"; OK applies the checked values as the filter.
	/// The WPF form of 037's AutoFilterButton (its value list; the custom, top-10 and colour filters
	/// of the WinForms menu are not part of it), written from its caller (WorksheetView).
	/// </summary>
	public class AutoFilterButton : StateButton
	{
		static AutoFilterButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoFilterButton),
				new FrameworkPropertyMetadata(typeof(StateButton)));
		}

		internal AutoFilterButton(Worksheet worksheet, int field)
		{
			this.sheet = worksheet;
			this.fieldIndex = field;
			StateChanged += (s, e) =>
			{
				if (IsSelected)
					OpenMenu();
			};
		}

		void OpenMenu()
		{
			Filter filter = this.sheet.AutoFilter.Filters[this.fieldIndex];
			Localization loc = this.sheet.Workbook.Localization;
			var menu = new ContextMenu { PlacementTarget = this, Placement = PlacementMode.Bottom };
			menu.Closed += (s, e) => IsSelected = false;

			var clear = new MenuItem { Header = loc["Autofilter:ClearFilter"], IsEnabled = filter.On };
			clear.Click += (s, e) => ClearFilter();
			menu.Items.Add(clear);
			menu.Items.Add(new Separator());

			// A filter of values keeps its values checked; without a filter every value is.
			HashSet<AutoFilterValue> chosen = filter.On && filter.Criteria1 is Array
				? new HashSet<AutoFilterValue>(((Array)filter.Criteria1).OfType<AutoFilterValue>())
				: null;
			var items = new List<MenuItem>();
			foreach (AutoFilterValue value in GetValues(loc).Distinct().OrderBy(v => v))
			{
				var item = new MenuItem
				{
					Header = value.ToString(),
					Tag = value,
					IsCheckable = true,
					StaysOpenOnClick = true,
					IsChecked = !filter.On || (chosen != null && chosen.Contains(value))
				};
				items.Add(item);
				menu.Items.Add(item);
			}

			menu.Items.Add(new Separator());
			var ok = new MenuItem { Header = "OK" };
			ok.Click += (s, e) => ApplyValues(items);
			menu.Items.Add(ok);

			menu.IsOpen = true;
		}

		/// <summary>
		/// The values of the column's data rows, leaving out the rows that the other columns'
		/// filters hide.
		/// </summary>
		IEnumerable<AutoFilterValue> GetValues(Localization loc)
		{
			AutoFilter autoFilter = this.sheet.AutoFilter;
			CellRange range = autoFilter.GetActualRange();
			for (int index = 0; index < autoFilter.FilterList.Count; index++)
			{
				Filter f = autoFilter.FilterList[index];
				if (f.On)
					f.Prepare(this.sheet.CellStorage.GetRange(autoFilter.Range.Left + index, range.Top + 1, autoFilter.Range.Left + index, range.Bottom));
			}

			int column = autoFilter.Range.Left + this.fieldIndex;
			int count = 0;
			bool empty = false;
			foreach (CellStorage storage in this.sheet.CellStorage.GetRange(column, range.Top + 1, column, range.Bottom).ToList())
			{
				count++;
				if (this.sheet.Rows.IsHidden(storage.Row) && HiddenByOtherFilter(storage.Row))
					continue;

				Cell cell = this.sheet.Cells[storage.Column, storage.Row];
				object raw = cell.Value;
				int type = raw is DateTime ? 0 : raw is double || raw is bool || raw is TimeSpan ? 1 : raw != null ? 2 : 3;
				if (raw is bool)
					raw = (bool)raw ? 1d : 0d;
				if (raw is TimeSpan)
					raw = ((TimeSpan)raw).TotalDays;
				empty |= type == 3;
				yield return new AutoFilterValue(raw, cell.GetDisplayValue(), type, loc);
			}

			// Rows without storage are blank; one empty entry stands for them.
			if (count < range.Bottom - range.Top && !empty)
				yield return new AutoFilterValue(null, "", 3, loc);
		}

		bool HiddenByOtherFilter(int row)
		{
			AutoFilter autoFilter = this.sheet.AutoFilter;
			for (int index = 0; index < autoFilter.FilterList.Count; index++)
			{
				Filter f = autoFilter.FilterList[index];
				if (index != this.fieldIndex && f.On && !f.Match(this.sheet.Cells[autoFilter.Range.Left + index, row]))
					return true;
			}

			return false;
		}

		void ApplyValues(List<MenuItem> items)
		{
			// Every value checked means no filter.
			if (items.All(i => i.IsChecked))
			{
				ClearFilter();
				return;
			}

			this.sheet.BeginAutoFilterChange();
			Filter filter = this.sheet.AutoFilter.Filters[this.fieldIndex];
			filter.Criteria1 = items.Where(i => i.IsChecked).Select(i => (AutoFilterValue)i.Tag).ToArray();
			filter.Criteria2 = null;
			filter.Operator = AutoFilterOperator.FilterValues;
			filter.On = true;
			this.sheet.AutoFilter.DoApplyFilter();
			this.sheet.EndAutoFilterChange();
		}

		void ClearFilter()
		{
			this.sheet.BeginAutoFilterChange();
			Filter filter = this.sheet.AutoFilter.Filters[this.fieldIndex];
			filter.Criteria1 = null;
			filter.Criteria2 = null;
			filter.Operator = AutoFilterOperator.And;
			filter.On = false;
			this.sheet.AutoFilter.ClearFilter(filter);
			this.sheet.EndAutoFilterChange();
		}

		readonly Worksheet sheet;
		readonly int fieldIndex;
	}
}
