using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Layout.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Describes options for the cascade layout algorithm.
	/// </summary>
	[Access(AccessType.Public)]
	class CascadeLayoutInfo
	{
		private Orientation orientation;
		private double padding;
		private double unitsPerMillimeter;

		/// <summary>
		/// Initializes a new instance of the CascadeLayoutInfo class.
		/// </summary>
		public CascadeLayoutInfo()
		{
			// These defaults hold until a setter runs. No setter checks its value, so a zero or
			// negative padding or scale is stored as given.
			this.orientation = Orientation.Vertical;
			this.padding = 55.0;
			// Only the name ties this factor to millimetres; nothing in this class applies it.
			this.unitsPerMillimeter = 3.78;
		}

		/// <summary>
		/// Sets or gets the orientation for the cascade algorithm.
		/// </summary>
		public Orientation Orientation 
		{
			get{ return orientation;}
			set{ orientation = value; }
		}

		/// <summary>
		/// Sets or gets the distance (in model coordinates) 
		/// between nodes in the generated layout.
		/// </summary>
		public double Padding 
		{
			get{ return padding;}
			set{ padding = value; }
		}

		/// <summary>
		/// Sets or gets the scale factor in Bezier mode for translation of new node 
		/// position into model coordinates.
		/// </summary>
		public double UnitsPerMillimeter 
		{
			get{ return unitsPerMillimeter;}
			set{ unitsPerMillimeter = value; }
		}
	}
}
