/*
 * Tracks the running arrange position while layout nodes are placed: the current Offset, the space
 * granted to the node being arranged and to its parent, and a stack of rows. Nodes call PushRow
 * when a row starts and ExpandRow as items land in it, then PopRow to move the offset below the
 * row's tallest item. The fields are plain mutable state that callers save and restore around
 * nested arranges.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	internal sealed class ArrangeContext
	{
		/// <summary>
		/// One row of laid-out items: where it started and the tallest height placed in it so far.
		/// </summary>
		private class Row
		{
			private double height;

			private Point offset;

			public double Height
			{
				get
				{
					return this.height;
				}
				set
				{
					this.height = value;
				}
			}

			public Point Offset
			{
				get
				{
					return this.offset;
				}
			}

			public Row(Point offset)
			{
				this.height = 0.0;
				this.offset = offset;
			}
		}

		private Point offset;

		private Rect availableSpace;

		private Rect parentAvailableSpace;

		private Stack<ArrangeContext.Row> rows;

		private Point maxOffset;

		public Point Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public Point TopRowOffset
		{
			get
			{
				return this.rows.Peek().Offset;
			}
		}

		public Rect ParentAvailableSpace
		{
			get
			{
				return this.parentAvailableSpace;
			}
			set
			{
				this.parentAvailableSpace = value;
			}
		}

		public Rect AvailableSpace
		{
			get
			{
				return this.availableSpace;
			}
			set
			{
				this.availableSpace = value;
			}
		}

		public Point MaxOffset
		{
			get
			{
				return this.maxOffset;
			}
			set
			{
				this.maxOffset = value;
			}
		}

		public ArrangeContext()
		{
			this.offset = default(Point);
			this.availableSpace = default(Rect);
			this.parentAvailableSpace = default(Rect);
			this.rows = new Stack<ArrangeContext.Row>();
		}

		/// <summary>
		/// Pushes a row of zero height. Rows nest, so a container can open an inner row without
		/// losing the outer one.
		/// </summary>
		public void PushRow(Point offset)
		{
			this.rows.Push(new ArrangeContext.Row(offset));
		}

		/// <summary>
		/// Keeps the largest height seen. For example, ExpandRow(30) then ExpandRow(15) leaves
		/// Height at 30. With no open row the call does nothing.
		/// </summary>
		public void ExpandRow(double height)
		{
			if (this.rows.Count > 0)
			{
				ArrangeContext.Row row = this.rows.Peek();
				row.Height = Math.Max(row.Height, height);
			}
		}

		/// <summary>
		/// Moves Offset to the row's start plus its height. A row pushed at (10,20) with Height 30
		/// leaves Offset at (10,50), so the next content starts below the tallest item in that row.
		/// With no open row, Offset is unchanged.
		/// </summary>
		public void PopRow()
		{
			if (this.rows.Count > 0)
			{
				ArrangeContext.Row row = this.rows.Pop();
				this.offset = row.Offset;
				this.offset.Y += row.Height;
			}
		}
	}
}
