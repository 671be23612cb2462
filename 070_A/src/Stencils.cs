/*
 * Holds evaluator-bound collections and a stencil style record whose line and fill settings are
 * loaded from and saved to XML and a binary stream. EvaluatorList and EvaluatorDictionary keep the
 * GeometryContext they were built with. The dictionary also keeps a second map keyed by integer
 * id. StencilStyle reads its settings from nested XML nodes or from flat values on one element,
 * writes them back as flat values, and round-trips them through a binary layout in a fixed field
 * order. It asks its owning stencil to read and write color values, and ModelUtils handles the
 * other values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using IxvoTran.Vsx;

/// <summary>
/// A List&lt;T1&gt; that also carries the GeometryContext passed to its constructor; the context
/// cannot be replaced afterwards.
/// </summary>
internal class EvaluatorList<T1> : List<T1>, GeometryList, System.Collections.IList
{
	public EvaluatorList(GeometryContext evaluator)
	{
		Evaluator = evaluator;
	}

	GeometryContext mEvaluator;
	public GeometryContext Evaluator
	{
		get { return mEvaluator; }
		private set { mEvaluator = value; }
	}
}

/// <summary>
/// A name-keyed dictionary with a parallel IdMap keyed by integer id, so one value can be reachable
/// through both keys.
/// </summary>
internal class EvaluatorDictionary<T1> : Dictionary<string, T1>, ControlSet, IDictionary
{
	public EvaluatorDictionary(GeometryContext evaluator)
	{
		Evaluator = evaluator;
		IdMap = new Dictionary<int, T1>();
	}

	/// <summary>
	/// Collects values from both the name map and IdMap into a set keyed by T1's own equality, so
	/// each value appears once. For example, an item stored under "a" and under id 5 is returned a
	/// single time. A null value throws, because Dictionary rejects null keys.
	/// </summary>
	public ICollection<T1> GetDistinctValues()
	{
		Dictionary<T1, object> result = new Dictionary<T1, object>();

		foreach (T1 item in this.Values)
			result[item] = null;

		foreach (T1 item in IdMap.Values)
			result[item] = null;

		return result.Keys;
	}

	GeometryContext mEvaluator;
	public GeometryContext Evaluator
	{
		get { return mEvaluator; }
		private set { mEvaluator = value; }
	}

	/// <summary>
	/// Exposes the same IdMap instance through the non-generic IDictionary, so changes made through
	/// ControlSet show up in the typed IdMap.
	/// </summary>
	System.Collections.IDictionary ControlSet.IdMap
	{
		get { return IdMap; }
	}

	Dictionary<int, T1> mIdMap;
	public Dictionary<int, T1> IdMap
	{
		get { return mIdMap; }
		private set { mIdMap = value; }
	}
}

/// <summary>
/// A stencil's line and fill style, kept as untyped raw values. Only the read methods can change
/// them.
/// </summary>
internal class StencilStyle<T1, T2> where T1 : struct
{
	public StencilStyle(IxvoTran.Vsx.Stencil<T1, T2> stencil)
	{
		mStencil = stencil;
	}

	/// <summary>
	/// Supplies color parsing and writing, so the stencil alone decides how colors are encoded.
	/// </summary>
	IxvoTran.Vsx.Stencil<T1, T2> mStencil;

	/// <summary>
	/// Reads the nested form, with child nodes under a line group and a fill group. Any value whose
	/// group or attribute is missing keeps its previous value.
	/// </summary>
	internal void ReadXml(XmlElement masterElement, XmlNamespaceManager namespaceManager)
	{
		XmlAttribute styleAttr = masterElement.Attributes[ResourceStrings.GetString(30369)];

		if (styleAttr != null)
		{
			// NumberStyles.Any with the invariant culture accepts text such as "1,024" as 1024.
			// Text that fails to parse leaves Id unchanged, which is 0 on a new instance.
			int id; if (int.TryParse(styleAttr.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out id))
			{
				Id = id;
			}
		}

		XmlNode linePattern = masterElement.SelectSingleNode(ResourceStrings.GetString(30399), namespaceManager);

		// When the line group is absent, all seven line values, the arrows included, keep their
		// current values.
		if (linePattern != null)
		{
			XmlNode colorElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30367), namespaceManager);
			LineColorRaw = mStencil.GetColorValue(colorElem);

			XmlNode colorTransparencyElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30572), namespaceManager);
			LineColorTransparencyRaw = ModelUtils.ParseXmlNode(colorTransparencyElem);

			XmlNode weightElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30170), namespaceManager);
			LineWeightRaw = ModelUtils.ParseXmlNode(weightElem);

			XmlNode patternElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30165), namespaceManager);
			LinePatternRaw = ModelUtils.ParseXmlNode(patternElem);

			XmlNode roundingElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30117), namespaceManager);
			LineRoundingRaw = ModelUtils.ParseXmlNode(roundingElem);

			XmlNode beginArrowElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30134), namespaceManager);
			LineBeginArrowRaw = ModelUtils.ParseXmlNode(beginArrowElem);

			XmlNode endArrowElem = linePattern.SelectSingleNode(ResourceStrings.GetString(30087), namespaceManager);
			LineEndArrowRaw = ModelUtils.ParseXmlNode(endArrowElem);
		}

		XmlNode fillFormat = masterElement.SelectSingleNode(ResourceStrings.GetString(31314), namespaceManager);

		// The fill group is read separately, so a style may have line data but no fill data.
		if (fillFormat != null)
		{
			XmlNode fillBackgroundElem = fillFormat.SelectSingleNode(ResourceStrings.GetString(31268), namespaceManager);
			BackgroundColorRaw = mStencil.GetColorValue(fillBackgroundElem);

			XmlNode fillBackgroundTransparencyElem = fillFormat.SelectSingleNode(ResourceStrings.GetString(31417), namespaceManager);
			BackgroundColorTransparencyRaw = ModelUtils.ParseXmlNode(fillBackgroundTransparencyElem);

			XmlNode fillForegroundElem = fillFormat.SelectSingleNode(ResourceStrings.GetString(31372), namespaceManager);
			ForegroundColorRaw = mStencil.GetColorValue(fillForegroundElem);

			XmlNode fillForegroundTransparencyElem = fillFormat.SelectSingleNode(ResourceStrings.GetString(31388), namespaceManager);
			ForegroundColorTransparencyRaw = ModelUtils.ParseXmlNode(fillForegroundTransparencyElem);

			XmlNode fillPatternElem = fillFormat.SelectSingleNode(ResourceStrings.GetString(31585), namespaceManager);
			FillPatternRaw = ModelUtils.ParseXmlNode(fillPatternElem);
		}
	}

	/// <summary>
	/// Writes every value onto the element itself instead of into nested groups. The arrows are
	/// written even when they were never read.
	/// </summary>
	internal void WriteXml(XmlElement masterElement)
	{
		// The invariant culture keeps the id free of group separators, so 1024 is written as
		// "1024".
		masterElement.SetAttribute(ResourceStrings.GetString(31601), Convert.ToString(Id, System.Globalization.CultureInfo.InvariantCulture));

		// Colors go through the stencil, while the other values go through ModelUtils.
		mStencil.SetAttributeValue(masterElement, ResourceStrings.GetString(31604), LineColorRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(31577), LineColorTransparencyRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(31728), LineWeightRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(31704), LinePatternRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(31657), LineRoundingRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(31665), LineBeginArrowRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(31616), LineEndArrowRaw);

		mStencil.SetAttributeValue(masterElement, ResourceStrings.GetString(31645), BackgroundColorRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(30829), BackgroundColorTransparencyRaw);
		mStencil.SetAttributeValue(masterElement, ResourceStrings.GetString(30793), ForegroundColorRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(30809), ForegroundColorTransparencyRaw);
		ModelUtils.WriteXmlValue(masterElement, ResourceStrings.GetString(30776), FillPatternRaw);
	}

	internal void ReadXmlAttributes(XmlElement masterElement)
	{
		// A missing attribute gives 0, because GetAttribute then gives an
		// empty string. Non-numeric text throws FormatException, unlike ReadXml, which skips a bad
		// id quietly.
		string idText = masterElement.GetAttribute(ResourceStrings.GetString(31082));
		Id = idText.Length == 0 ? 0 : Convert.ToInt32(idText, System.Globalization.CultureInfo.InvariantCulture);

		LineColorRaw = mStencil.GetColorAttribute(masterElement, ResourceStrings.GetString(31081));
		LineColorTransparencyRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31079));
		LineWeightRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31049));
		LinePatternRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31044));
		LineRoundingRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31056));

		// The presence of the begin-arrow node controls both arrow values. Without it, both arrows
		// keep their earlier values, even if an end-arrow value is present.
		if (masterElement.SelectSingleNode(ResourceStrings.GetString(31021)) != null)
		{
			LineBeginArrowRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31021));
			LineEndArrowRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31036));
		}

		BackgroundColorRaw = mStencil.GetColorAttribute(masterElement, ResourceStrings.GetString(30985));
		BackgroundColorTransparencyRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31001));
		ForegroundColorRaw = mStencil.GetColorAttribute(masterElement, ResourceStrings.GetString(31205));
		ForegroundColorTransparencyRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31221));
		FillPatternRaw = ModelUtils.SelectXmlValue(masterElement, ResourceStrings.GetString(31185));
	}

	/// <summary>
	/// The field order must match WriteBinary exactly. No markers are read, so a single
	/// out-of-order read shifts every value after it.
	/// </summary>
	internal void ReadBinary(BinaryReader reader, int version)
	{
		Id = reader.ReadInt32();

		LineColorRaw = mStencil.GetColorValue(reader);
		LineColorTransparencyRaw = ModelUtils.ReadValue(reader);
		LineWeightRaw = ModelUtils.ReadValue(reader);
		LinePatternRaw = ModelUtils.ReadValue(reader);
		LineRoundingRaw = ModelUtils.ReadValue(reader);

		BackgroundColorRaw = mStencil.GetColorValue(reader);
		BackgroundColorTransparencyRaw = ModelUtils.ReadValue(reader);
		ForegroundColorRaw = mStencil.GetColorValue(reader);
		ForegroundColorTransparencyRaw = ModelUtils.ReadValue(reader);
		FillPatternRaw = ModelUtils.ReadValue(reader);

		// version 2
		if (version > 1)
		{
			LineBeginArrowRaw = ModelUtils.ReadValue(reader);
			LineEndArrowRaw = ModelUtils.ReadValue(reader);
		}
	}

	/// <summary>
	/// Always writes the arrows at the end, which gives the version 2 layout. If the result is read
	/// back with version 1, the arrow values are left unread and the stream is misaligned for
	/// whatever follows.
	/// </summary>
	internal void WriteBinary(BinaryWriter writer)
	{
		writer.Write(Id);

		mStencil.WriteColorValue(writer, LineColorRaw);
		ModelUtils.WriteValue(writer, LineColorTransparencyRaw);
		ModelUtils.WriteValue(writer, LineWeightRaw);
		ModelUtils.WriteValue(writer, LinePatternRaw);
		ModelUtils.WriteValue(writer, LineRoundingRaw);

		mStencil.WriteColorValue(writer, BackgroundColorRaw);
		ModelUtils.WriteValue(writer, BackgroundColorTransparencyRaw);
		mStencil.WriteColorValue(writer, ForegroundColorRaw);
		ModelUtils.WriteValue(writer, ForegroundColorTransparencyRaw);
		ModelUtils.WriteValue(writer, FillPatternRaw);

		ModelUtils.WriteValue(writer, LineBeginArrowRaw);
		ModelUtils.WriteValue(writer, LineEndArrowRaw);
	}

	/// <summary>
	/// Set only by the read methods. It is 0 until a read supplies a parsed id.
	/// </summary>
	int id;
	public int Id
	{
		get { return id; }
		private set { id = value; }
	}

	/// <summary>
	/// The color values are stored as the stencil returned them; no conversion is done here.
	/// </summary>
	object lineColor;
	public object LineColorRaw
	{
		get { return lineColor; }
		private set { lineColor = value; }
	}

	object lineColorTransparency;
	public object LineColorTransparencyRaw
	{
		get { return lineColorTransparency; }
		private set { lineColorTransparency = value; }
	}

	object lineWeight;
	public object LineWeightRaw
	{
		get { return lineWeight; }
		private set { lineWeight = value; }
	}

	object linePattern;
	public object LinePatternRaw
	{
		get { return linePattern; }
		private set { linePattern = value; }
	}

	object lineRounding;
	public object LineRoundingRaw
	{
		get { return lineRounding; }
		private set { lineRounding = value; }
	}

	/// <summary>
	/// The arrow values are the only settings that binary version 1 data lacks.
	/// </summary>
	object lineBeginArrow;
	public object LineBeginArrowRaw
	{
		get { return lineBeginArrow; }
		private set { lineBeginArrow = value; }
	}

	object lineEndArrow;
	public object LineEndArrowRaw
	{
		get { return lineEndArrow; }
		private set { lineEndArrow = value; }
	}

	object fillColor;
	public object BackgroundColorRaw
	{
		get { return fillColor; }
		private set { fillColor = value; }
	}

	object fillColorTransparency;
	public object BackgroundColorTransparencyRaw
	{
		get { return fillColorTransparency; }
		private set { fillColorTransparency = value; }
	}

	object fillForegroundColor;
	public object ForegroundColorRaw
	{
		get { return fillForegroundColor; }
		private set { fillForegroundColor = value; }
	}

	object fillForegroundColorTransparency;
	public object ForegroundColorTransparencyRaw
	{
		get { return fillForegroundColorTransparency; }
		private set { fillForegroundColorTransparency = value; }
	}

	/// <summary>
	/// Read and written as the last fill value in every format.
	/// </summary>
	object fillPattern;
	public object FillPatternRaw
	{
		get { return fillPattern; }
		private set { fillPattern = value; }
	}
}
