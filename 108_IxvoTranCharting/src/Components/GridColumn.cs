namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Represents a column in a <see cref="GridPanel"/>.
	/// </summary>
	public class GridColumn : ILayoutElement
	{
		private double xInParent;
		private double? measuredWidth;
		private LengthType lengthType;
		private double? width;

		internal double XInParent
		{
			get { return xInParent; }
			set { xInParent = value; }
		}
		internal double? MeasuredWidth
		{
			get { return measuredWidth; }
			set { measuredWidth = value; }
		}
		public double? MeasuredSize()
		{
			// An explicit Width always wins over the width measured from children.
			return Width != null ? Width : MeasuredWidth;
		}
		public void SetPos(double value)
		{
			XInParent = value;
		}

		/// <summary>
		/// Gets or sets the column's <see cref="LengthType"/>.
		/// </summary>
		public LengthType LengthType
		{
			get { return lengthType; }
			set { lengthType = value; }
		}

		/// <summary>
		/// Indicates whether the size of the column can be increased over it's preferred width.
		/// </summary>
		public bool RelativeSize()
		{
			// A column stretches when it has no fixed Width and is either empty (nothing measured)
			// or marked Relative.
			return
				Width == null &&
				(MeasuredWidth == null || 
				LengthType == IxvoTran.Charting.Components.LengthType.Relative);
		}

		/// <summary>
		/// Gets or sets how much width the column needs.
		/// It could be larger if some components need more space, 
		/// depending on the <see cref="GridColumn.LengthType"/> setting.
		/// </summary>
		public double? Width
		{
			get { return width; }
			set { width = value; }
		}
	}
}
