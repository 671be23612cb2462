namespace IxvoTran.Diagramming
{
	// The handle of a FreeFormNode's point, as 025's WPF copy stands (IxvoTran.Diagramming.Wpf.FreeFormHandle),
	// for the Xamarin.Forms touch behaviors and TouchController_FreeFormVertex of this namespace.
	/// <summary>
	/// Represents an adjustment handle that is associated with a point of FreeFormNode.
	/// </summary>
	public class FreeFormHandle : AdjustmentHandle
	{
		/// <summary>
		/// Gets or sets the index of the point being adjusted.
		/// </summary>
		public int PointIndex
		{
			get { return pointIndex; }
			set { pointIndex = value; }
		}

		internal override int GetPointIndex()
		{
			return pointIndex;
		}

		private int pointIndex = 0;
	}
}
