/*
 * Carries an ICell with its rectangle before and after a bounds change. All three values are set
 * once by the internal constructor and exposed read-only.
 */
namespace IxvoTran.Diagramming.Silverlight.Lanes
{
	public class CellBoundsEventArgs : System.EventArgs
	{
		internal CellBoundsEventArgs(ICell cell, System.Windows.Rect oldBounds, System.Windows.Rect newBounds)
		{
			this.cell = cell;
			this.oldBounds = oldBounds;
			this.newBounds = newBounds;
		}


		public ICell Cell
		{
			get { return cell; }
		}

		public System.Windows.Rect OldBounds
		{
			get { return oldBounds; }
		}

		public System.Windows.Rect NewBounds
		{
			get { return newBounds; }
		}


		private ICell cell;
		private System.Windows.Rect oldBounds;
		private System.Windows.Rect newBounds;
	}
}
