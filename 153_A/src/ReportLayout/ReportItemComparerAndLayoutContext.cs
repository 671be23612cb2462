namespace ReportLayout {
	/// <summary>
	/// Orders report items: items without UseDesignOrder come first, top to bottom by Location.Y,
	/// then left to right by X, with the index from indices breaking exact ties; items with
	/// UseDesignOrder follow in index order. Both items must be keys of indices.
	/// </summary>
	internal class ReportItemComparer : System.Collections.Generic.IComparer<IxvoTran.Reporting.Wpf.ReportItem> {
		private System.Collections.Generic.IList<IxvoTran.Reporting.Wpf.ReportItem> items;
		private System.Collections.Generic.IDictionary<IxvoTran.Reporting.Wpf.ReportItem, System.Int32> indices;

		public ReportItemComparer (System.Collections.Generic.IList<IxvoTran.Reporting.Wpf.ReportItem> items, System.Collections.Generic.IDictionary<IxvoTran.Reporting.Wpf.ReportItem, System.Int32> indices) {
			this.items = items;
			this.indices = indices;
		}

		public System.Int32 Compare (IxvoTran.Reporting.Wpf.ReportItem item1, IxvoTran.Reporting.Wpf.ReportItem item2) {
			if (item1.UseDesignOrder && !item2.UseDesignOrder)
				return 1;
			if (!item1.UseDesignOrder && item2.UseDesignOrder)
				return -1;

			if (item1.UseDesignOrder && item2.UseDesignOrder)
				return indices[item1].CompareTo(indices[item2]);

			// Example: (10,5) against (3,5) has equal Y, so the X test puts (3,5) first.
			if (item1.Location.Y < item2.Location.Y)
				return -1;
			if (item1.Location.Y > item2.Location.Y)
				return 1;
			if (item1.Location.X < item2.Location.X)
				return -1;
			if (item1.Location.X > item2.Location.X)
				return 1;

			// At the same position, the stored index keeps equal items in a fixed order.
			return indices[item1].CompareTo(indices[item2]);
		}

	}

	/// <summary>
	/// Tracks the layout position while items are placed in rows; rows sit on a stack, so ending an
	/// inner row returns to the enclosing one.
	/// </summary>
	internal sealed class LayoutContext {
		private System.Windows.Point offset;
		private System.Windows.Rect availableSpace;
		private System.Windows.Rect parentAvailableSpace;
		private System.Collections.Generic.Stack<LayoutContext.RowInfo> rows;
		private System.Windows.Point maxOffset;

		public LayoutContext () {
			offset = default(System.Windows.Point);
			availableSpace = default(System.Windows.Rect);
			parentAvailableSpace = default(System.Windows.Rect);
			rows = new System.Collections.Generic.Stack<LayoutContext.RowInfo>();
		}

		public void BeginRow (System.Windows.Point rowOffset) {
			rows.Push(new LayoutContext.RowInfo(rowOffset));
		}

		/// <summary>
		/// RowInfo is a class, so changing the peeked instance updates the row held in the stack;
		/// with no open row the call is ignored.
		/// </summary>
		public void UpdateRowHeight (System.Double height) {
			if (rows.Count == 0)
				return;
			LayoutContext.RowInfo row = rows.Peek();
			row.Height = System.Math.Max(row.Height, height);
		}

		/// <summary>
		/// Sets the offset to the closed row's start, moved down by its tallest height: a row begun
		/// at (0,40) with heights 12 and 20 ends at (0,60). With no open row the offset is
		/// unchanged.
		/// </summary>
		public void EndRow () {
			if (rows.Count == 0)
				return;
			LayoutContext.RowInfo row = rows.Pop();
			offset = row.Offset;
			offset.Y += row.Height;
		}

		public System.Windows.Point Offset {
			get {
				return offset;
			}

			set {
				offset = value;
			}
		}

		/// <summary>
		/// Throws InvalidOperationException when no row is open, because Stack.Peek does so on an
		/// empty stack.
		/// </summary>
		public System.Windows.Point TopRowOffset {
			get {
				return rows.Peek().Offset;
			}
		}

		public System.Windows.Rect ParentAvailableSpace {
			get {
				return parentAvailableSpace;
			}

			set {
				parentAvailableSpace = value;
			}
		}

		public System.Windows.Rect AvailableSpace {
			get {
				return availableSpace;
			}

			set {
				availableSpace = value;
			}
		}

		public System.Windows.Point MaxOffset {
			get {
				return maxOffset;
			}

			set {
				maxOffset = value;
			}
		}

		private class RowInfo {
			private System.Double height;
			private System.Windows.Point offset;

			public RowInfo (System.Windows.Point offset) {
				this.height = 0d;
				this.offset = offset;
			}

			public System.Double Height {
				get {
					return height;
				}

				set {
					height = value;
				}
			}

			public System.Windows.Point Offset {
				get {
					return offset;
				}
			}

		}

	}

}
