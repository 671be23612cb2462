namespace IxvoTran.Diagramming
{
	// 139's AdjustmentHandle (Silverlight) holds an item and a handle index; the WinForms kinds
	// (LinkAdjustmentHandle, SegmentAdjustmentHandle, ShapeAdjustmentHandle, NodeAdjustmentHandle)
	// each hold their own index and step to their neighbours. Written from those subclasses and
	// their callers (CascadeLinkRouter).
	/// <summary>
	/// Identifies the handle of an item that the user points at or drags.
	/// </summary>
	public abstract partial class AdjustmentHandle
	{
		protected AdjustmentHandle()
		{
		}

		/// <summary>
		/// Returns the handle after this one.
		/// </summary>
		internal virtual AdjustmentHandle CreateNext()
		{
			return this;
		}

		/// <summary>
		/// Returns the handle before this one.
		/// </summary>
		internal virtual AdjustmentHandle CreatePrevious()
		{
			return this;
		}

		/// <summary>
		/// Returns the index of the handle among its item's handles of the same kind, or -1.
		/// </summary>
		internal virtual int GetIndex()
		{
			return -1;
		}

		/// <summary>
		/// Returns the index of the point the handle moves; for most handles, their index.
		/// </summary>
		internal virtual int GetPointIndex()
		{
			return GetIndex();
		}

		/// <summary>
		/// Returns the point index of the next handle.
		/// </summary>
		internal int IncrementIndex()
		{
			return CreateNext().GetPointIndex();
		}

		/// <summary>
		/// Returns the point index of the previous handle.
		/// </summary>
		internal int DecrementIndex()
		{
			return CreatePrevious().GetPointIndex();
		}
	}
}
