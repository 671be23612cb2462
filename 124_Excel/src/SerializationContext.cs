/*
 * Holds the state shared while one package is saved: the options, the package, the style sheet,
 * the string table and the indexed colors. It also keeps three id counters and a map from saved
 * objects to their URIs.
 */
using System;
using System.Collections.Generic;

internal class SerializationContext
{
	private IxvoTran.Excel.SerializationOptions options;
	private OpcPackage package;
	private StyleSheet stylesheet;
	private SharedStringTable stringTable;
	private ColorTable indexedColors;
	private int relationId;
	private int drawingId;
	private int chartId;
	Dictionary<object, Uri> uris;

	public SerializationContext()
	{
		relationId = 0;
		drawingId = 0;
		chartId = 0;

		uris = new Dictionary<object, Uri>();
	}

	/// <summary>
	/// Pre-increment makes the first id 1. Each of the three counters runs on its own and is never
	/// reset.
	/// </summary>
	public int NextRelationId()
	{
		return ++relationId;
	}

	public int NextDrawingId()
	{
		return ++drawingId;
	}

	public int NextChartId()
	{
		return ++chartId;
	}

	/// <summary>
	/// Dictionary.Add throws if the same key, judged by its Equals, is added twice.
	/// </summary>
	public void AddUri(object rs, Uri uri)
	{
		uris.Add(rs, uri);
	}

	/// <summary>
	/// Returns null when the object was never registered.
	/// </summary>
	public Uri GetUri(object rs)
	{
		Uri uri = null;
		if (uris.TryGetValue(rs, out uri))
		{
			return uri;
		}
		return null;
	}

	public IxvoTran.Excel.SerializationOptions Options
	{
		get { return options; }
		set { options = value; }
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
		get { return stringTable; }
		set { stringTable = value; }
	}

	public ColorTable IndexedColors
	{
		get { return indexedColors; }
		set { indexedColors = value; }
	}
}
