using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Identifies layout information for cascade layout algorithm.
	/// </summary>
	[Access(AccessType.Public)]
	internal class CascadeLayoutInfo
	{
		private Orientation orientation;
		private double padding;
		/// <summary>
		/// Used to scale the millimeter offsets of the connector bends.
		/// </summary>
		private double unitsPerMillimeter;

		/// <summary>
		/// Initializes a new instance of the <b>CascadeLayoutInfo</b> class.
		/// </summary>
		public CascadeLayoutInfo()
		{
			this.orientation = Orientation.Vertical;
			// Default gap, in diagram units, added around each grid cell.
			this.padding = 55;
			// Close to 96 DPI pixels per millimeter.
			this.unitsPerMillimeter = 3.78;
		}
		
		/// <summary>
		/// Gets or sets a value indicating the orientation of paths for links.
		/// </summary>
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating the minimal distance between two nodes in the layout.
		/// </summary>
		public double Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		/// <summary>
		/// Gets or sets the length of one millimeter, expressed in diagram document units.
		/// </summary>
		public double UnitsPerMillimeter
		{
			get { return unitsPerMillimeter; }
			set { unitsPerMillimeter = value; }
		}
	}
}
