using System;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Provide arguments when an item on a RadialMenu is selected.
	/// </summary>
	public class MenuItemEventArgs : EventArgs
	{
		/// <summary>
		/// These fields back the X and Y properties, which hold the data coordinates of the series
		/// element the item is placed on.
		/// </summary>
		double itemX, itemY;

		internal MenuItemEventArgs(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		/// <summary>
		/// The X coordinate of the element in the data series on which the item is placed.
		/// </summary>
		public double X
		{
			get { return itemX; }
			set { itemX = value; }
		}

		/// <summary>
		/// The Y coordinate of the element in the data series on which the item is placed.
		/// </summary>
		public double Y
		{
			get { return itemY; }
			set { itemY = value; }
		}
	}
}
