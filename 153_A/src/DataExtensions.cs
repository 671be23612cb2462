using System.Data;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

internal static class DataExtensions
{
	/// <summary>
	/// XML is tried first, then DataRowView, then DataRow, and any other object falls back to
	/// reading its properties.
	/// </summary>
	public static IxvoTran.Reporting.IValueProvider AsAccessor(this object obj)
	{
		XContainer container = obj as XContainer;
		if (container != null)
		{
			return new XmlElementSource(container);
		}

		DataRowView rowView = obj as DataRowView;
		if (rowView != null)
		{
			return new DataRowViewAccessor(rowView);
		}

		DataRow row = obj as DataRow;
		if (row != null)
		{
			return new DataRowAccessor(row);
		}

		return new PropertyReader(obj);
	}

	/// <summary>
	/// Returns the first rectangle extended vertically to cover the second one.
	/// Its horizontal position and width are those of the first rectangle.
	/// </summary>
	public static Rect UnionRect(this Rect target, Rect other)
	{
		Rect result = target;
		result.Union(other);
		// Only the vertical extent comes from the union; for example, (0,10,50,20) with
		// (30,0,100,5) gives (0,0,50,30).
		result.X = target.X;
		result.Width = target.Width;

		return result;
	}
}
