using System;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Provides data for the events related to changes in the BrushCollection.
	/// </summary>
	public class BrushEventArgs : EventArgs
	{
		private readonly Brush brush;

		/// <summary>
		/// Initializes a new instance of a BrushEventArgs class with the specified Brush.
		/// </summary>
		public BrushEventArgs(Brush brush)
		{
			this.brush = brush;
		}

		/// <summary>
		/// Gets the changed brush.
		/// </summary>
		public Brush Brush { get { return brush; } }
	}
}
