/*
 * Describes an outline group over rows or columns from Start to End at a given level, with nested
 * groups in SubOutlines. Sorting orders groups by Start and, for equal starts, puts the longer
 * range first, so an enclosing group comes before the groups it contains.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class Outline : IComparable<Outline>
	{
		/// <summary>
		/// End is not set here and stays 0 until assigned; IsTopLevel starts true and IsImplicit
		/// false.
		/// </summary>
		public Outline(bool isRow, int startColumnOrRow, int outlineLevel)
		{
			this.IsRow = isRow;
			this.Start = startColumnOrRow;
			this.OutlineLevel = outlineLevel;
			this.SubOutlines = new List<Outline>();
			this.IsTopLevel = true;
		}

		/// <summary>
		/// Example: ranges 2-10, 2-5 and 3-4 sort as 2-10, 2-5, 3-4.
		/// </summary>
		public int CompareTo(Outline other)
		{
			if (this.Start == other.Start)
				return -this.End.CompareTo(other.End);
			else
				return this.Start.CompareTo(other.Start);
		}

		public override string ToString()
		{
			return string.Format("{0} - {1} (Level {2})", Start, End, OutlineLevel);
		}

		public bool IsRow
		{
			get { return this.isRow; }
			private set { this.isRow = value; }
		}

		public bool IsImplicit
		{
			get { return this.isImplicit; }
			set { this.isImplicit = value; }
		}

		public bool IsTopLevel
		{
			get { return this.isTopLevel; }
			set { this.isTopLevel = value; }
		}

		public int Start
		{
			get { return this.start; }
			private set { this.start = value; }
		}

		public int End
		{
			get { return this.end; }
			set { this.end = value; }
		}

		public int OutlineLevel
		{
			get { return this.outlineLevel; }
			private set { this.outlineLevel = value; }
		}

		public List<Outline> SubOutlines
		{
			get { return this.subOutlines; }
			private set { this.subOutlines = value; }
		}

		private bool isRow;
		private bool isImplicit;
		private bool isTopLevel;
		private int start;
		private int end;
		private int outlineLevel;
		private List<Outline> subOutlines;
	}
}
