using System;
using System.Windows;
using System.Xml.Serialization;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents an adjustment handle. An adjustment handle is similar to an adjustment point
	/// (returned by DiagramItem.GetAdjustmentPoint) but has a reference to the item for and
	/// an auxiliary index that specifies which particular adjustment handle (out of possibly many)
	/// is to the given item.
	/// </summary>
	public class AdjustmentHandle
	{
		private DiagramItem item;
		/// <summary>
		/// Identifies which of the item's handles is meant; for a Selection, 8 is used as the
		/// whole-selection move handle.
		/// </summary>
		private int index;

		/// <summary>
		/// Initializes a new instance of the AdjustmentHandle class.
		/// </summary>
		/// <param name="item">The diagram item to which the handle belongs.</param>
		/// <param name="index">The zero-based index of the handle.</param>
		public AdjustmentHandle(DiagramItem item, int index)
		{
			this.item = item;
			this.index = index;
		}

		/// <summary>
		/// Gets or sets the diagram item to which the handle belongs.
		/// </summary>
		public DiagramItem Item
		{
			get
			{
				return item;
			}
			set
			{
				item = value;
			}
		}

		/// <summary>
		/// Gets or sets the zero-based index of the handle.
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
	}
}
