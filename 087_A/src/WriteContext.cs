/*
 * Carries the mutable state for one write operation. It holds the id counters, the package,
 * stylesheet, string table, palette and options, and a map from objects to URIs. StringItem.ToXml
 * reads Options.ThrowOnError, so Options must be set before string items are written.
 */
using System;
using System.IO.Compression;
using A;
using System.Collections.Generic;
using IxvoTran.Excel.Wpf;

class WriteContext
{
	int fonts;
	int fills;
	int borders;
	int drawings;
	int charts;
	OpcPackage package;
	StyleSheet stylesheet;
	SharedStringTable stringTable;
	ColorPalette indexedColors;

	SerializationOptions options;
	public SerializationOptions Options
	{
		get { return options; }
		set { options = value; }
	}

	public WriteContext()
	{
		fonts = 0;
		fills = 0;
		borders = 0;
		extensionUriMap = new Dictionary<object, Uri>();
	}

	/// <summary>
	/// Each counter is pre-incremented and kept apart from the others, so the first call returns 1
	/// and the next returns 2.
	/// </summary>
	public int NextFontId()
	{
		return ++fonts;
	}

	public int NextFillId()
	{
		return ++fills;
	}

	public int NextBorderId()
	{
		return ++borders;
	}

	public int NextDrawingId()
	{
		return ++drawings;
	}

	public int NextChartId()
	{
		return ++charts;
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if the same object is registered twice.
	/// </summary>
	public void RegisterUri(object obj, Uri uri)
	{
		extensionUriMap.Add(obj, uri);
	}

	/// <summary>
	/// Returns null for an object that was never registered.
	/// </summary>
	public Uri FindUri(object obj)
	{
		Uri uri = null;
		if (extensionUriMap.TryGetValue(obj, out uri))
			return uri;
		else
			return null;
	}

	public OpcPackage Package
	{
		get { return package; }
		set { package = value; }
	}
	public StyleSheet Stylesheet
	{
		get { return stylesheet; }
		set { stylesheet = value; }
	}

	public SharedStringTable StringTable
	{
		get
		{
			return stringTable;
		}
		set
		{
			stringTable = value;
		}
	}

	public ColorPalette IndexedColors
	{
		get
		{
			return indexedColors;
		}
		set
		{
			indexedColors = value;
		}
	}

	/// <summary>
	/// Keys are matched with each object's own Equals and GetHashCode.
	/// </summary>
	Dictionary<object, Uri> extensionUriMap;
}
