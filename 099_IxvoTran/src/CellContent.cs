/*
 * Holds one cell's text, font, string format, color and style, and reports any change through its
 * Changed event. Font and format are not stored unless set: the getters fall back to whatever a
 * QueryDefaultFont or QueryDefaultFormat handler supplies, which lets an owner share one default
 * across many cells. Changes raised by the current style are forwarded as this cell's own Changed.
 * The cell persists itself to binary, XML and JSON. In the binary path the style is written as a
 * reference and attached later through SetReference with id 1.
 */
using System;
using System.Drawing;
using IxvoTran.Diagramming;
using Lanes = IxvoTran.Diagramming.Lanes;

/// <summary>
/// The IPersists members are implemented explicitly, and each one forwards to an internal method of
/// the same purpose.
/// </summary>
internal class CellContent : Lanes.ICell, IPersists
{
	public CellContent()
		: base()
	{
		// The constructor creates and subscribes its own style so a fresh cell is usable at once;
		// a binary load later swaps this style out in RestoreReference.
		this.style = new Lanes.Style();
		this.style.Changed += this.OnStyleChanged;
		this.text = String.Empty;
		// Font and format stay null here, meaning use the queried default; color has no such
		// fallback and starts black.
		this.textColor = Color.Black;
	}

	int IPersists.GetClassId()
	{
		return this.GetCellClassId();
	}

	void IPersists.SaveTo(
	    System.IO.BinaryWriter writer,
	    PersistContext context)
	{
		this.SaveBinary(writer, context);
	}

	void IPersists.LoadFrom(
	    System.IO.BinaryReader reader,
	    PersistContext context)
	{
		this.LoadBinary(reader, context);
	}

	void IPersists.SetReference(
	    int id,
	    object target,
	    PersistContext context)
	{
		this.RestoreReference(id, target);
	}

	internal int GetCellClassId()
	{
		return 47;
	}

	internal void SaveBinary(System.IO.BinaryWriter writer, PersistContext context)
	{
		// The write order (style reference with id 1, text, font, format, color) must match the
		// read order in LoadBinary exactly, since the binary stream carries no field names.
		context.SaveReference(this, this.style, 1);
		writer.Write(this.text);
		// The raw fields are written rather than the properties, so an unset font or format is
		// passed as null instead of being replaced by the queried default.
		context.SaveFont(this.textFont);
		context.SaveStringFormat(this.textFormat);
		context.SaveColor(this.textColor);
	}

	internal void SaveToXml(System.Xml.XmlElement item, XmlPersistContext context)
	{
		System.Xml.XmlElement xstyle =
		    context.AddChildElement("Style", item);
		this.style.hup(xstyle, context);
		context.WriteString(this.text,
			"Text",
			item);
		context.WriteFont(this.textFont,
			"TextFont",
			item);
		context.WriteStringFormat(this.textFormat,
			"TextFormat",
			item);
		context.WriteColor(this.textColor,
			"TextColor",
			item);
	}

	internal void LoadBinary(System.IO.BinaryReader reader, PersistContext context)
	{
		// Only the style reference is read here; the style object itself is expected to arrive
		// through IPersists.SetReference with id 1, which RestoreReference handles.
		context.LoadReference(this);

		// Files below version 40 hold no text fields, so such cells keep the constructor defaults:
		// empty text, null font and format, black color.
		if (context.FileVersion >= 40)
		{
			this.text = reader.ReadString();
			this.textFont = context.LoadFont();
			this.textFormat = context.LoadStringFormat();
			this.textColor = context.LoadColor();
		}
	}

	internal void LoadFromXml(System.Xml.XmlElement item, XmlPersistContext context)
	{
		// SelectSingleNode gives null when there is no Style child, and the as cast also gives
		// null for a non-element; either value is passed on unchanged.
		System.Xml.XmlElement xstyle = (item.SelectSingleNode("Style") as System.Xml.XmlElement);

		this.style.hur(xstyle, context);
		this.text = context.ReadString("Text", item);
		this.textFont = context.ReadFont("TextFont", item);
		this.textFormat = context.ReadStringFormat("TextFormat", item);
		this.textColor = context.ReadColor("TextColor", item);
	}

	internal void SaveToJson(IxvoTran.Json.JsonObject item, JsonPersistContext context)
	{
		item.Add("Text", this.Text);
		// Font and format go in from the raw fields, so an unset value is saved as null rather
		// than as the owner's default.
		item.Add("TextFont", context.WriteFont(this.textFont));
		item.Add("TextFormat", context.WriteStringFormat(this.textFormat));
		item.Add("TextColor", context.WriteColor(this.textColor));

		var xstyle =
		    new IxvoTran.Json.JsonObject();
		this.style.hus(xstyle, context);
		item.Add("Style", xstyle);
	}

	internal void LoadFromJson(IxvoTran.Json.JsonObject item, JsonPersistContext context)
	{
		// Each key is optional, and a missing key leaves the current value, so a fresh cell keeps
		// its constructor defaults. Values go through the property setters, which clone font and
		// format and raise Changed.
		if (item.GetValue("Text") != null)
		{
			this.Text = (string)item["Text"];
		}
		if (item.GetValue("TextFont") != null)
		{
			this.TextFont = context.ReadFont(
				item["TextFont"] as IxvoTran.Json.JsonObject);
		}
		if (item.GetValue("TextFormat") != null)
		{
			this.TextFormat = context.ReadStringFormat(
				item["TextFormat"]);
		}
		if (item.GetValue("TextColor") != null)
		{
			this.TextColor = context.ReadColor(
				item["TextColor"]);
		}
		if (item.GetValue("Style") != null)
		{
			this.style.hut(item["Style"] as IxvoTran.Json.JsonObject, context);
		}
	}

	internal void RestoreReference(int id, object target)
	{
		// Only id 1, the style reference written by SaveBinary, is handled; any other id is
		// ignored. The old style is unsubscribed before the swap so it stops forwarding changes to
		// this cell.
		switch (id)
		{
		case 1:
			this.style.Changed -= this.OnStyleChanged;
			this.style = target as Lanes.Style;
			this.style.Changed += this.OnStyleChanged;
			break;
		}
	}

	private void OnStyleChanged(object sender, EventArgs e)
	{
		// Any change inside the style is reported as a change of the cell itself, with empty
		// arguments.
		this.OnChanged(EventArgs.Empty);
	}

	private void OnChanged(EventArgs e)
	{
		if (this.changed != null)
		{
			this.changed(this, e);
		}
	}

	private void OnQueryDefaultFont(FontEventArgs e)
	{
		if (this.queryDefaultFont != null)
		{
			this.queryDefaultFont(this, e);
		}
	}

	private void OnQueryDefaultFormat(StringFormatEventArgs e)
	{
		if (this.queryDefaultFormat != null)
		{
			this.queryDefaultFormat(this, e);
		}
	}

	internal event EventHandler Changed
	{
		// Lock-free add: Combine builds a new list from a snapshot, and CompareExchange installs
		// it only if the field still holds that snapshot. Otherwise the loop retries with the
		// newer value, so a concurrent subscriber is not lost.
		add
		{
			EventHandler h =
			    this.changed;
			EventHandler i;
			do
			{
				i = h;
				EventHandler j = (EventHandler)System.Delegate.Combine(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.changed,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}

		remove
		{
			EventHandler h =
			    this.changed;
			EventHandler i;
			do
			{
				i = h;
				EventHandler j = (EventHandler)System.Delegate.Remove(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.changed,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}
	}

	internal event EventHandler<FontEventArgs> QueryDefaultFont
	{
		// Uses the same compare-and-swap loop as Changed.
		add
		{
			EventHandler<FontEventArgs> h =
			    this.queryDefaultFont;
			EventHandler<FontEventArgs> i;
			do
			{
				i = h;
				EventHandler<FontEventArgs> j = (EventHandler<FontEventArgs>)System.Delegate.Combine(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.queryDefaultFont,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}

		remove
		{
			EventHandler<FontEventArgs> h =
			    this.queryDefaultFont;
			EventHandler<FontEventArgs> i;
			do
			{
				i = h;
				EventHandler<FontEventArgs> j = (EventHandler<FontEventArgs>)System.Delegate.Remove(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.queryDefaultFont,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}
	}

	internal event EventHandler<StringFormatEventArgs> QueryDefaultFormat
	{
		// Uses the same compare-and-swap loop as Changed.
		add
		{
			EventHandler<StringFormatEventArgs> h =
			    this.queryDefaultFormat;
			EventHandler<StringFormatEventArgs> i;
			do
			{
				i = h;
				EventHandler<StringFormatEventArgs> j = (EventHandler<StringFormatEventArgs>)System.Delegate.Combine(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.queryDefaultFormat,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}

		remove
		{
			EventHandler<StringFormatEventArgs> h =
			    this.queryDefaultFormat;
			EventHandler<StringFormatEventArgs> i;
			do
			{
				i = h;
				EventHandler<StringFormatEventArgs> j = (EventHandler<StringFormatEventArgs>)System.Delegate.Remove(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.queryDefaultFormat,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}
	}

	public Lanes.Style Style
	{
		get
		{
			return this.style;
		}

		set
		{
			// Null is rejected because the cell subscribes to the style's Changed event. Assigning
			// the same instance is a no-op and raises nothing.
			if (value == null)
				throw new ArgumentNullException("Style",
				                                "Value cannot be null.");
			if (this.style == value)
				return;
			this.style.Changed -= this.OnStyleChanged;
			this.style = value;
			this.style.Changed += this.OnStyleChanged;
			this.OnChanged(EventArgs.Empty);
		}
	}

	public string Text
	{
		get
		{
			return this.text;
		}

		set
		{
			if (this.text == value)
				return;
			this.text = value;
			this.OnChanged(EventArgs.Empty);
		}
	}

	private Font DefaultTextFont
	{
		get
		{
			// A fresh argument object is passed to the handlers, and whatever they leave in Font
			// is returned.
			FontEventArgs qfea =
			    new FontEventArgs();
			this.OnQueryDefaultFont(qfea);
			return qfea.Font;
		}
	}

	public Font TextFont
	{
		get
		{
			// A null field means the cell has no font of its own, so the default is queried again
			// on every read rather than cached.
			if (this.textFont == (Font)null)
				return this.DefaultTextFont;
			return this.textFont;
		}

		set
		{
			if (this.textFont == value)
				return;
			// A non-null font is cloned so the cell keeps its own copy apart from the caller's
			// object; null clears the override and brings back the default.
			if (value != (Font)null)
			{
				this.textFont = value.Clone() as Font;
			}
			else
			{
				this.textFont = value;
			}
			this.OnChanged(EventArgs.Empty);
		}
	}

	private StringFormat DefaultTextFormat
	{
		get
		{
			StringFormatEventArgs qfea =
			    new StringFormatEventArgs();
			this.OnQueryDefaultFormat(qfea);
			return qfea.Format;
		}
	}

	public StringFormat TextFormat
	{
		get
		{
			if (this.textFormat == (StringFormat)null)
				return this.DefaultTextFormat;
			return this.textFormat;
		}

		set
		{
			if (this.textFormat == value)
				return;
			// Cloned for the same reason as TextFont; null brings back the queried default.
			if (value != (StringFormat)null)
			{
				this.textFormat = value.Clone() as StringFormat;
			}
			else
			{
				this.textFormat = value;
			}
			this.OnChanged(EventArgs.Empty);
		}
	}

	public Color TextColor
	{
		get
		{
			return this.textColor;
		}

		set
		{
			// An equal color leaves the cell unchanged and raises no Changed.
			if (this.textColor == value)
				return;
			this.textColor = value;
			this.OnChanged(EventArgs.Empty);
		}
	}

	private EventHandler changed;

	private EventHandler<FontEventArgs> queryDefaultFont;

	private EventHandler<StringFormatEventArgs> queryDefaultFormat;

	private Lanes.Style style;

	private string text;

	private Font textFont;

	private StringFormat textFormat;

	private Color textColor;
}
