namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Represents a row in a <see cref="GridPanel"/>.
	/// </summary>
	public class GridRow : ILayoutElement
	{
		private double yInParent;
		private double? measuredHeight;
		private LengthType lengthType;
		private double? height;

		internal double YInParent
		{
			get { return yInParent; }
			set { yInParent = value; }
		}
		internal double? MeasuredHeight
		{
			get { return measuredHeight; }
			set { measuredHeight = value; }
		}
		public double? MeasuredSize()
		{
			// An explicit Height always wins over the height measured from children.
			return Height != null ? Height : MeasuredHeight;
		}
		public void SetPos(double value)
		{
			YInParent = value;
		}

		/// <summary>
		/// Gets or sets the row's <see cref="LengthType"/>.
		/// </summary>
		public LengthType LengthType
		{
			get { return lengthType; }
			set { lengthType = value; }
		}

		/// <summary>
		/// Indicates whether the size of the row can be increased over it's preferred height.
		/// </summary>
		public bool RelativeSize()
		{
			// A row stretches when it has no fixed Height and is either empty (nothing measured)
			// or marked Relative.
			return 
				Height == null && 
				(MeasuredHeight == null || 
				LengthType == IxvoTran.Charting.Components.LengthType.Relative);
		}

		/// <summary>
		/// Gets or sets how much height the row needs.
		/// It could be larger if there are components that need more space, 
		/// depending on the <see cref="GridRow.LengthType"/> settings.
		/// </summary>
		public double? Height
		{
			get { return height; }
			set { height = value; }
		}
	}
}
