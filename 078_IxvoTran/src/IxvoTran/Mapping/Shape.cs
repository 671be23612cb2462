using System;
using System.Collections.Generic;
using System.IO;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// One record of a map: a shapefile geometry or a street map feature, with its attribute row.
	/// </summary>
	public abstract class Shape : MapElement
	{
		/// <summary>
		/// Distance within which a point hits a shape, in map units; canvases set it to four
		/// pixels.
		/// </summary>
		public static double HitTestDistance;

		protected Shape(int id)
		{
			Id = id;
		}

		/// <summary>
		/// Gets the record number of the shape.
		/// </summary>
		public int Id { get; private set; }

		public abstract ShapeType Type { get; }

		/// <summary>
		/// Gets or sets the index of the palette fill color.
		/// </summary>
		public int Color { get; set; }

		/// <summary>
		/// Gets or sets the drawing order of street shapes: 0 areas, 1 lines, 2 points.
		/// </summary>
		public int ZIndex { get; set; }

		/// <summary>
		/// Gets or sets the street map feature whose pen draws the shape.
		/// </summary>
		public MapFeature PenKey { get; set; }

		/// <summary>
		/// Gets whether the shape comes from a street map.
		/// </summary>
		public bool IsStreetShape { get; internal set; }

		/// <summary>
		/// Gets or sets the attribute row of the shape.
		/// </summary>
		public Row DatabaseRow { get; set; }

		public virtual float Size
		{
			get { return 0; }
		}

		public abstract Point GetCenter();

		public abstract Rect GetBoundingBox();

		public virtual List<Point> GetPoints()
		{
			return new List<Point>();
		}

		public virtual void SaveTo(BinaryWriter writer)
		{
			throw new NotSupportedException();
		}

		protected internal virtual void ClearCache()
		{
		}
	}
}
