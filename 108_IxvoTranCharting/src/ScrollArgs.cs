namespace IxvoTran.Charting
{
	/// <summary>
	/// Holds start and end values for a scrolled range on each axis; no start-not-above-end
	/// ordering is enforced.
	/// </summary>
	internal class ScrollArgs
	{
		private double startNumX;
		private double endNumX;
		private double startNumY;
		private double endNumY;

		/// <summary>
		/// Initializes a new instance of IxvoTran.Charting.ScrollArgs class.
		/// </summary>
		public ScrollArgs()
		{
			// All four bounds start at zero, giving an empty range on both axes until set.
			this.startNumX = 0; 
			this.endNumX = 0; 
			this.startNumY = 0; 
			this.endNumY = 0; 
		}
	
		/// <summary>
		/// Gets or sets the start value along the X axis.
		/// </summary>
		public double StartNumX
		{
			set 
			{
				this.startNumX = value;
			}
			get 
			{ 
				return this.startNumX;
			}
		}

		/// <summary>
		/// Gets or sets the end value along the X axis.
		/// </summary>
		public double EndNumX
		{
			set 
			{
				this.endNumX = value;
			}
			get 
			{ 
				return this.endNumX;
			}
		}

		/// <summary>
		/// Gets or sets the start value along the Y axis.
		/// </summary>
		public double StartNumY
		{
			set 
			{
				this.startNumY = value;
			}
			get 
			{ 
				return this.startNumY;
			}
		}

		/// <summary>
		/// Gets or sets the end value along the Y axis.
		/// </summary>
		public double EndNumY
		{
			set 
			{
				this.endNumY = value;
			}
			get 
			{ 
				return this.endNumY;
			}
		}
	}
}
