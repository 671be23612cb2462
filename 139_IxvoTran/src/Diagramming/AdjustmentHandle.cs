using System;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Stores temporary mouse click results which are used for item resizing.
	/// </summary>
	/// <remarks>
	/// <b>AdjustmentHandle</b>'s are necessary in order to replace dynamically value of 
	/// the <b>int</b> return argument, used to store adjustment handle value - resize points 
	/// of nodes that are using either predefined <b>Shape</b>'s or arbitrary images.
	/// </remarks>
	public class AdjustmentHandle
	{
		DiagramItem item;
		/// <summary>
		/// The position of the handle within its item. Selection treats index 8 as the move handle
		/// and anything else as a resize handle.
		/// </summary>
		int index;

		/// <include file='Docs/DiagramItem.xml' path='doc/construct/init' />
        public AdjustmentHandle(DiagramItem item, int index)
		{
			this.item = item;
			this.index = index;
		}

		/// <summary>
		/// Gets or sets the <see cref="DiagramItem"/> object for the current adjustment handle.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
			set { item = value; }
		}

		/// <summary>
		/// Gets or sets the index of the current handle (in node).
		/// </summary>
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
	}
}
