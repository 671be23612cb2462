/*
 * Holds one Style and reports both changes inside that style and its replacement through a single
 * Changed event, which CellGrid listens to. Saving and loading write and read the style under a
 * "style" child. Loading updates the existing Style in place instead of replacing it, so the
 * cell's subscription to that style stays intact.
 */
using System;
using System.Xml;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Lanes;
using IxvoTran.Json.Wpf;

internal class GridCell : ICell
{
	private EventHandler _onCellChanged;

	/// <summary>
	/// Never null: the constructor creates one and the setter rejects null, which lets the setter
	/// unsubscribe from the old style without a null check.
	/// </summary>
	private Style _style;

	public Style Style
	{
		get
		{
			return _style;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException(ResourceStrings.GetString(8484));
			}
			// Moving the subscription from the old style to the new one stops the discarded style
			// from raising this cell's Changed event.
			if (_style != value)
			{
				_style.Changed -= CellStyleChanged;
				_style = value;
				_style.Changed += CellStyleChanged;
				OnCellChange(EventArgs.Empty);
			}
		}
	}

	public GridCell()
	{
		_style = new Style();
		_style.Changed += CellStyleChanged;
	}

	internal event EventHandler Changed
	{
		add
		{
			_onCellChanged = (EventHandler)System.Delegate.Combine(_onCellChanged, value);
		}
		remove
		{
			_onCellChanged = (EventHandler)System.Delegate.Remove(_onCellChanged, value);
		}
	}

	internal void WriteXml(XmlElement xmlCell, XmlPersistContext context)
	{
		XmlElement xmlStyle = context.AddChildElement("style", xmlCell);
		_style.Xmlify(xmlStyle, context);
	}

	internal void ReadXml(XmlElement xmlCell, XmlPersistContext context)
	{
		XmlElement xmlStyle = xmlCell.SelectSingleNode("style") as XmlElement;
		_style.UnXmlify(xmlStyle, context);
	}

	internal void WriteJson(JsonObject jsonCell, JsonPersistContext context)
	{
		JsonObject style = new JsonObject();
		_style.Jsonify(style, context);
		jsonCell.Add("style", style);
	}

	/// <summary>
	/// A cell without a "style" entry keeps the style it already has.
	/// </summary>
	internal void ReadJson(JsonObject jsonCell, JsonPersistContext context)
	{
		if (jsonCell.GetValue("style") != null)
		{
			_style.UnJsonify((JsonObject)jsonCell["style"], context);
		}
	}

	private void CellStyleChanged(object sender, EventArgs ea)
	{
		OnCellChange(EventArgs.Empty);
	}

	/// <summary>
	/// Raises Changed with the cell itself as sender.
	/// </summary>
	private void OnCellChange(EventArgs ea)
	{
		if (_onCellChanged != null)
		{
			_onCellChanged(this, ea);
		}
	}
}
