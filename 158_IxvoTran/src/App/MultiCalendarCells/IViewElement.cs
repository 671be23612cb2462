/*
 * Contract for a node in a tree of calendar view elements. Each node reaches its Parent and
 * Children, fills Children through BuildChildren, and produces WPF content through Render. It
 * answers date queries for its whole range and for its visible range, and reports row and column
 * counts together with their visible counts. It can hand back the item, grid and resource elements
 * it holds. Update takes an UpdateType and a parameter whose meaning depends on that type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal interface IViewElement
	{
		FrameworkElement Render();
		FrameworkElement GetScrollableContent();
		void TryDispose();
		void BuildChildren();
		DateTime GetFirstDate();
		DateTime GetLastDate();
		DateTime GetFirstEndDate();
		DateTime GetLastStartDate();
		DateTime GetFirstVisibleDate();
		DateTime GetLastVisibleDate();

		IViewElement Parent
		{
			get;
		}
		
		Point ScrollPosition
		{
			get;
			set;
		}

		List<IViewElement> Children
		{
			get;
		}

		void Accept(ICellVisitor visitor);

		int ColumnCount
		{
			get;
		}

		int RowCount
		{
			get;
		}

		bool IsVisible(IViewElement child);
		bool Contains(DateTime date);
		void OverrideVisibleRange(int rows, int columns);

		int VisibleRowCount
		{
			get;
		}

		int VisibleColumnCount
		{
			get;
		}

		Orientation Orientation
		{
			get;
		}

		Orientation ItemOrientation
		{
			get;
		}

		IxvoTran.Scheduling.Silverlight.TimeUnit TimeUnit
		{
			get;
		}

		List<FrameworkElement> GetAllItemElements(IxvoTran.Scheduling.Item item);
		List<FrameworkElement> GetAllItemElementsInRoot();
		List<FrameworkElement> GetAllGridElements();
		IxvoTran.Scheduling.Resource GetResource();

		Size ContentBounds
		{
			get;
		}

		Size MainHeaderBounds
		{
			get;
		}

		void DeleteItems(System.Collections.ICollection items);
		bool EnsureVisible(DateTime date, IxvoTran.Scheduling.Resource param, IxvoTran.Scheduling.Item item);
		void SetScrollbarVisibility(ScrollBarVisibility horizontalScrollBarVisibility, ScrollBarVisibility verticalScrollBarVisibility);
		/// <summary>
		/// The parameter is untyped, so each UpdateType sets what callers must pass.
		/// </summary>
		void Update(UpdateType type, object parameter);

		/// <summary>
		/// Returns null when the point maps to no date.
		/// </summary>
		Nullable<DateTime> GetDateAt(Point point);
	}
}
