using System;
#if !MAUI
using System.Drawing;
using System.Drawing.Printing;
#endif

using IxvoTran.Graphs;

#if !MAUI
using DrawingFont = System.Drawing.Font;
using System.Drawing.Drawing2D;
#endif

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a 3-dimensional point, structured by three float values, i.e. X, Y and Z.
	/// </summary>
	[Serializable]
	public struct Point3D
	{
		private float x;
		private float y;
		private float z;

		/// <summary>
		/// Initializes a new instance of the Point3D structure.
		/// </summary>
		public Point3D(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Gets or sets the float X coordinate of the point.
		/// </summary>
		public float X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// Gets or sets the float Y coordinate of the point.
		/// </summary>
		public float Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// Gets or sets the float Z coordinate of the point.
		/// </summary>
		public float Z
		{
			get
			{
				return z;
			}
			set
			{
				z = value;
			}
		}
	}
}
