namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Class represents an adjustment handle for the segments of a polyline or a bezier curve.
	/// </summary>
	public class SegmentAdjustmentHandle : AdjustmentHandle
	{
		private int segmentIndex;

		/// <summary>
		/// Creates a new instance of the <see cref="SegmentAdjustmentHandle"/> class.
		/// </summary>
		/// <param name="segmentIndex"></param>
		public SegmentAdjustmentHandle(int segmentIndex)
		{
			// Goes through the property setter, which stores the value without validation;
			// negative indices are accepted.
			this.SegmentIndex = segmentIndex;
		}

		/// <summary>
		/// Gets or sets the index of the segment.
		/// </summary>
		public int SegmentIndex
		{
			get
			{
				return this.segmentIndex;
			}
			set
			{
				this.segmentIndex = value;
			}
		}

		/// <summary>
		/// The index is not range-checked; callers must keep it within the link's segment count.
		/// </summary>
		internal override AdjustmentHandle CreateNext()
		{
			return new SegmentAdjustmentHandle(SegmentIndex + 1);
		}
		internal override AdjustmentHandle CreatePrevious()
		{
			return new SegmentAdjustmentHandle(SegmentIndex - 1);
		}
		internal override int GetIndex()
		{
			return SegmentIndex;
		}
	}
}
