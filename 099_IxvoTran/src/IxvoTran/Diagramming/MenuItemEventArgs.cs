using System;

namespace IxvoTran.Diagramming
{
	// This class is used when the user uses a radial menu.
	// In it are stored the clicked item and the position of the pointer.
	public class MenuItemEventArgs : EventArgs
	{
		/// <summary>
		/// The coordinates are kept as given, with no conversion.
		/// </summary>
		internal MenuItemEventArgs (DiagramItem item, double x, double y)
		{
            Item = item;
            X = x;
            Y = y;
		}
	
		private DiagramItem citem;
		/// <summary>
		/// Gets or sets the item which has been clicked by the user.
		/// </summary>
		public DiagramItem Item
		{
			get { return citem; }
			set { citem = value; }
		} 

		private double cx; 
		/// <summary>
		/// Gets or sets the x coordinate of the pointer.
		/// </summary>
		public double X 
		{
			get { return cx; }
			set { cx = value; }
		}

		private double cy;
		/// <summary>
		/// Gets or sets the y coordinate of the pointer.
		/// </summary>
		public double Y
		{
			get { return cy; }
			set { cy = value; }
		}
	}

}
