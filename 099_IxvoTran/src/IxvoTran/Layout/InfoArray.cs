using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Holds a list for dealing with indexing operations.
	/// </summary>
	class InfoArray
	{
		#region Private Fields
		List<object> array;
		#endregion

		#region Constructors
		public InfoArray()
		{
			array = new List<object>();
		}
		#endregion

		#region Private and Internal Methods
		/// <summary>
		/// Returns the boundaries of the items held by this InfoArray
		/// </summary>
		public Rect aku()
		{
			// For an empty list the result is a zero-size Rect at the origin, not Rect.Empty.
			double xRightBoundary = 0d;
			double yBottomBoundary = 0d;
			double xLeftBoundary = 0d;
			double yTopBoundary = 0d;
			Rect infoRect;
			object item;

			if (array.Count > 0)
			{
				// Seeding from the first item keeps the origin from being counted; otherwise a box
				// away from (0,0) would stretch to reach it.
				item = array[0];
				if (item is INode)
					infoRect = ((INode)item).Bounds;
				else if (item is InfoArray)
					infoRect = ((InfoArray)item).gpy;
				else if (item is Rect)
					infoRect = (Rect)item;
				else
					return Rect.Empty;
				// Items may be nodes, nested InfoArrays (measured recursively) or Rects; any other
				// type makes the whole result Rect.Empty.
				xRightBoundary = infoRect.Right;
				yBottomBoundary = infoRect.Bottom;
				xLeftBoundary = infoRect.Left;
				yTopBoundary = infoRect.Top;
			}

			// Index 0 is visited again, which does no harm because min and max are unchanged by
			// it.
			for (int i = 0; i < array.Count; i++)
			{
				item = array[i];
				if (item is INode)
					infoRect = ((INode)item).Bounds;
				else if (item is InfoArray)
					infoRect = ((InfoArray)item).gpy;
				else if (item is Rect)
					infoRect = (Rect)item;
				else
					return Rect.Empty;

				if (xRightBoundary < infoRect.Right)
					xRightBoundary = infoRect.Right;
				if (yBottomBoundary < infoRect.Bottom)
					yBottomBoundary = infoRect.Bottom;
				if (xLeftBoundary > infoRect.Left)
					xLeftBoundary = infoRect.Left;
				if (yTopBoundary > infoRect.Top)
					yTopBoundary = infoRect.Top;
			}

			return new Rect(xLeftBoundary, yTopBoundary, Math.Abs(xRightBoundary - xLeftBoundary), Math.Abs(yBottomBoundary - yTopBoundary));
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the Info array.
		/// </summary>
		public List<object> gpx
		{
			get
			{
				return array;
			}
			set
			{
				array = value;
			}
		}

		/// <summary>
        /// Gets the boundaries of the specified area.
        /// </summary>
		public Rect gpy
		{
			// Computed on every read by going through the whole list, so it is never cached.
			get
			{
				return aku();
			}
		}

		/// <summary>
        /// Gets the middle point of the specified area.
        /// </summary>
		public Point gpz
		{
			get
			{
				var rect = gpy;
				return new Point(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2));
			}
		}
		#endregion
	}

	/// <summary>
	/// Defines a row and column.
	/// </summary>
	class InfoTensor
	{
		#region Private Fields
		List<object> rows;
		List<object> columns;
		#endregion

		#region Constructors
		public InfoTensor()
		{
			rows = new List<object>();
			columns = new List<object>();
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Gets array rows.
		/// </summary>
		public List<object> gqa
		{
			get
			{
				return rows;
			}
			set
			{
				rows = value;
			}
		}
		
		/// <summary>
		/// gets array columns.
		/// </summary>
		public List<object> gqb
		{
			get
			{
				return columns;
			}
			set
			{
				columns = value;
			}
		}
		
		/// <summary>
		/// Retrieves the row containing the specified item
		/// </summary>
		/// <param name="a">the item</param>
		/// <param name="b">the row found</param>
		/// <returns></returns>
		public bool alj(object a, out InfoArray b)
		{
			// When no row matches, b is a fresh empty InfoArray, never null.
			b = new InfoArray();
			for (int i = 0; i < rows.Count; i++)
			{
				// Every row entry must be an InfoArray or the cast throws; the first row holding
				// the item wins.
				InfoArray row = (InfoArray)rows[i];
				if (row.gpx.Contains(a))
				{
					b = row;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Retrieves the column containing the specified item
		/// </summary>
		/// <param name="a">the item</param>
		/// <param name="b">the column found</param>
		/// <returns></returns>
		public bool alk(object a, out InfoArray b)
		{
			// Same contract as the row search: first match wins, and an empty InfoArray is
			// returned on failure.
			b = new InfoArray();
			for (int i = 0; i < columns.Count; i++)
			{
				InfoArray column = (InfoArray)columns[i];
				if (column.gpx.Contains(a))
				{
					b = column;
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
