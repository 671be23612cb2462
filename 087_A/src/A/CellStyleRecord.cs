/*
 * Serializes one named cell style into an XML element added to a given parent. It follows the same
 * build-then-attach pattern as the cell format record, and the short Save overload supplies a
 * default element name.
 */
using System.Xml.Linq;

/// <exclude/>
namespace A {
internal class CellStyleRecord {
	private string name;
	private int formatId;
	private int? builtinStyleId;
	private int? outlineStyle;
	private bool? hidden;
	private bool? customBuiltin;

	public CellStyleRecord () {}

	internal XElement Save (XElement parent, VHY context) {
		return Save (parent, FHY.Main + StringTable.Get (476), context);
	}

	internal XElement Save (XElement parent, XName elementName, VHY context) {
		XElement result = new XElement (elementName);
		// Name is skipped when it is null or empty. FormatId is a plain int and is always written,
		// so a fresh record still emits it as 0. The remaining nullable values appear only when
		// set.
		if (! string.IsNullOrEmpty (Name))
			result.Add (new XAttribute (StringTable.Get (495), Name));
		result.Add (new XAttribute (StringTable.Get (504), FormatId));
		if (BuiltinStyleId != null)
			result.Add (new XAttribute (StringTable.Get (513), (int)BuiltinStyleId));

		if (OutlineStyle != null)
			result.Add (new XAttribute (StringTable.Get (532), (int)OutlineStyle));

		if (Hidden != null)
			result.Add (new XAttribute (StringTable.Get (545), (bool)Hidden));

		if (CustomBuiltin != null)
			result.Add (new XAttribute (StringTable.Get (558), (bool)CustomBuiltin));

		parent.Add (result);
		return result;
	}

	public string Name {
		get { return name; }
		set { name = value; }
	}

	public int FormatId {
		get { return formatId; }
		set { formatId = value; }
	}

	public int? BuiltinStyleId {
		get { return builtinStyleId; }
		set { builtinStyleId = value; }
	}

	public int? OutlineStyle {
		get { return outlineStyle; }
		set { outlineStyle = value; }
	}

	public bool? Hidden {
		get { return hidden; }
		set { hidden = value; }
	}

	public bool? CustomBuiltin {
		get { return customBuiltin; }
		set { customBuiltin = value; }
	}
}
}
