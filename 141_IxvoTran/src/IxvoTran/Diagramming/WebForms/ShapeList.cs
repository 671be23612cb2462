using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using App.DiagramWeb;


namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Represents a list of Shapes.
	/// </summary>
	[TypeConverter(typeof(ShapeListConverter))]
	public class ShapeList : List<Shape>
	{
		/// <summary>
		/// Initializes a new instance of the ShapeList class.
		/// </summary>
		public ShapeList()
		{
		}


		/// <summary>
		/// Instantiates a new ShapeList from a comma-separated list of ids.
		/// </summary>
		/// <param name="value">The comma-separated list of ids to instantiate shapes from</param>
		/// <returns>A ShapeList instance that holds the specified shapes.</returns>
		public static ShapeList FromString(string value)
		{
			// Every part is kept, including empty ones, so an empty string yields a list with one
			// entry made from an empty id. A null value throws.
			string[] ids = value.Split(',');
			ShapeList list = new ShapeList();
			foreach (string s in ids)
				list.Add(Shape.FromId(s.Trim()));

			return list;
		}


		/// <summary>
		/// Returns a string representation of the ShapeList.
		/// </summary>
		/// <param name="shapes">The ShapeList to get string of</param>
		/// <returns>Comma-separated list of Shapes ids.</returns>
		public static string ToString(ShapeList shapes)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			foreach (Shape shape in shapes)
			{
				// A separator is added only between ids, so a list with one shape has none and an
				// empty list gives an empty string.
				if (sb.Length > 0)
					sb.Append(ResourceStrings.GetString(19608));
				sb.Append(shape.Id);
			}
			return sb.ToString();
		}
	}
}
