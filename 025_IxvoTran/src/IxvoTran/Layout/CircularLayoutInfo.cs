using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Identifies layout information for circular layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class CircularLayoutInfo
	{
		private Size margins;
		private double radius;
		/// <summary>
		/// Not set by the constructor, so it starts at 0.
		/// </summary>
		private int siftingRounds;
		private double autoRadiusFactor;

		/// <summary>
		/// Initializes a new instance of the <b>CircularLayoutInfo</b> class.
		/// </summary>
		public CircularLayoutInfo()
		{
			this.margins = new Size(5, 5);
			// Used as is unless it is set to zero, which makes the layout compute a radius.
			this.radius = 225;
			this.autoRadiusFactor = 1;
		}
		
		/// <summary>
		/// Gets or sets the spacing between adjacent vertices.
		/// </summary>
		public Size Margins
		{
			get { return margins; }
			set { margins = value; }
		}
		
		/// <summary>
		/// Gets or sets the radius of the circular layout. If zero, the radius
		/// will be automatically computed and adjusted with <b>AutoRadiusFactor</b>.
		/// </summary>
		public double Radius
		{
			get { return radius; }
			set { radius = value; }
		}
		
		/// <summary>
		/// Gets or sets the number of sifting rounds used to minimize crossings between
		/// connectors. Higher values produce better results, at the expense of
		/// additional time.
		/// </summary>
		public int SiftingRounds
		{
			get { return siftingRounds; }
			set { siftingRounds = value; }
		}
		
		/// <summary>
		/// Gets or sets a factor used when generating a new radius. Each time a new layout
		/// radius is calculated, it is multiplied by <b>AutoRadiusFactor</b> and the nodes are
		/// rearranged until there is enough visible space between each node.
		/// </summary>
		public double AutoRadiusFactor
		{
			get { return autoRadiusFactor; }
			set { autoRadiusFactor = value; }
		}
	}
}
