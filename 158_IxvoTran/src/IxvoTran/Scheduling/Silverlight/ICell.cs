/*
 * Contract for one node in a tree of calendar cells. A node builds its child nodes with
 * BuildChildren, produces its visual with Render, and reports its date span, layout counts,
 * orientations and item elements. Visitors reach the concrete node type through Accept. ListCell
 * below overrides members of the same names, building its Children in BuildChildren and its visual
 * in Render. ItemType is a separate two-valued enumeration.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections;
using System.Windows.Controls;

using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Silverlight
{
    internal interface ICell
	{
		// render this cell as native element
		FrameworkElement Render();
		FrameworkElement GetScrollableContent();
		void TryDispose();

		void BuildChildren();
        
		/// <summary>
		/// The first and last dates bound the node's whole span, while the visible variants bound
		/// only the part currently shown.
		/// </summary>
		DateTime GetFirstDate();
		DateTime GetLastDate();
		DateTime GetFirstEndDate();
		DateTime GetLastStartDate();
		DateTime GetFirstVisibleDate();
		DateTime GetLastVisibleDate();
		ICell Parent { get; }

		// scroll offset
		Point ScrollPosition { get; set; }

		List<ICell> Children { get; }

		void Accept(ICellVisitor visitor);

		// number of columns spanned
		int ColumnCount { get; }

		// number of rows spanned
		int RowCount { get; }

        bool IsVisible(ICell child);
        bool Contains(DateTime date);

        /// <summary>
        /// ListCell stores its own row and column limits and passes them to each column it creates
        /// through this call.
        /// </summary>
        void OverrideVisibleRange(int rows, int columns);
        int VisibleRowCount { get; }
        int VisibleColumnCount { get; }

        Orientation Orientation { get; }
        Orientation ItemOrientation { get; }

        TimeUnit TimeUnit { get; }

        List<FrameworkElement> GetAllItemElements( Item item );
        List<FrameworkElement> GetAllItemElementsInRoot();
        List<FrameworkElement> GetAllGridElements();

        Resource GetResource();

        Size ContentBounds { get; }
        Size MainHeaderBounds { get; }

		void DeleteItems(ICollection items);
		bool EnsureVisible(DateTime date, Resource param, Item item);
		void SetScrollbarVisibility(ScrollBarVisibility horizontalScrollBarVisibility, ScrollBarVisibility verticalScrollBarVisibility);
        void Update(UpdateType type, object parameter);
        DateTime? GetDateAt(Point point);
	}

    internal enum ItemType
    {
        Simple,
        Complex
    }
}
