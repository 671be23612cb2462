using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Geometry2D
{
	/// <summary>
	/// Implements a collection of Point objects.
	/// </summary>
	public class ReadOnlyPointList : List<Point>
	{
		/// <summary>
		/// Initializes a new instance of the ReadOnlyPointList class.
		/// </summary>
		public ReadOnlyPointList(ICollection points)
		{
		}
	}
}
