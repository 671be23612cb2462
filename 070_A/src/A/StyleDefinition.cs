/*
 * Holds one style's line and fill settings as untyped raw values and moves them between three
 * forms: an imported XML element (ImportXml), a flat saved XML element (SaveXml and LoadXml), and
 * a binary stream (Save and Load). The three colors go through the owning stencil's J, V and WN
 * members, and every other value goes through VsxHelper. Each save method and its loader must
 * therefore visit the values in the same order. Only these methods set the properties, whose
 * setters are private.
 */
using IxvoTran.Vsx;
using System;
using System.Globalization;
using System.IO;
using System.Xml;
namespace A
{
	internal class StyleDefinition<TFirst, TSecond> where TFirst : struct
	{
		/// <summary>
		/// Stays 0 until an import or load sets it.
		/// </summary>
		private int id;
		/// <summary>
		/// Each Raw backing field holds null, a KFP formula, or a boxed int, bool, double or string
		/// as VsxHelper produces them; the three color fields hold whatever the stencil's readers
		/// return.
		/// </summary>
		private object lineColor;
		private object lineColorTransparency;
		private object lineWeight;
		private object linePattern;
		private object lineRounding;
		private object lineBeginArrow;
		private object lineEndArrow;
		private object backgroundColor;
		private object backgroundColorTransparency;
		private object foregroundColor;
		private object foregroundColorTransparency;
		private object fillPattern;
		/// <summary>
		/// Every import, save and load path calls into the stencil for the colors.
		/// </summary>
		private Stencil<TFirst, TSecond> stencil;
		public StyleDefinition(Stencil<TFirst, TSecond> stencil)
		{
			this.stencil = stencil;
		}
		internal void ImportXml(XmlElement element, XmlNamespaceManager namespaceManager)
		{
			// A missing or non-integer Id attribute leaves Id unchanged.
			XmlAttribute xmlAttribute = element.Attributes["Id"];
			if (xmlAttribute != null)
			{
				int id;
				if (int.TryParse(xmlAttribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out id))
				{
					this.Id = id;
				}
			}
			// Group elements are matched without a prefix and their children under prefix a, which
			// namespaceManager must define. A missing Line or Fill group leaves its values
			// untouched. Inside a group, however, a missing child still overwrites its value,
			// because ParseValue returns null for it.
			XmlNode xmlNode = element.SelectSingleNode("Line", namespaceManager);
			if (xmlNode != null)
			{
				XmlNode xmlNode2 = xmlNode.SelectSingleNode("a:Color", namespaceManager);
				this.LineColorRaw = this.stencil.J(xmlNode2);
				XmlNode xmlNode3 = xmlNode.SelectSingleNode("a:Transparency", namespaceManager);
				this.LineColorTransparencyRaw = VsxHelper.ParseValue(xmlNode3);
				XmlNode xmlNode4 = xmlNode.SelectSingleNode("a:Weight", namespaceManager);
				this.LineWeightRaw = VsxHelper.ParseValue(xmlNode4);
				XmlNode xmlNode5 = xmlNode.SelectSingleNode("a:Pattern", namespaceManager);
				this.LinePatternRaw = VsxHelper.ParseValue(xmlNode5);
				XmlNode xmlNode6 = xmlNode.SelectSingleNode("a:Rounding", namespaceManager);
				this.LineRoundingRaw = VsxHelper.ParseValue(xmlNode6);
				XmlNode xmlNode7 = xmlNode.SelectSingleNode("a:BeginArrow", namespaceManager);
				this.LineBeginArrowRaw = VsxHelper.ParseValue(xmlNode7);
				XmlNode xmlNode8 = xmlNode.SelectSingleNode("a:EndArrow", namespaceManager);
				this.LineEndArrowRaw = VsxHelper.ParseValue(xmlNode8);
			}
			XmlNode xmlNode9 = element.SelectSingleNode("Fill", namespaceManager);
			if (xmlNode9 != null)
			{
				XmlNode xmlNode10 = xmlNode9.SelectSingleNode("a:BgColor", namespaceManager);
				this.BackgroundColorRaw = this.stencil.J(xmlNode10);
				XmlNode xmlNode11 = xmlNode9.SelectSingleNode("a:BgTransparency", namespaceManager);
				this.BackgroundColorTransparencyRaw = VsxHelper.ParseValue(xmlNode11);
				XmlNode xmlNode12 = xmlNode9.SelectSingleNode("a:FgColor", namespaceManager);
				this.ForegroundColorRaw = this.stencil.J(xmlNode12);
				XmlNode xmlNode13 = xmlNode9.SelectSingleNode("a:FgTransparency", namespaceManager);
				this.ForegroundColorTransparencyRaw = VsxHelper.ParseValue(xmlNode13);
				XmlNode xmlNode14 = xmlNode9.SelectSingleNode("a:Pattern", namespaceManager);
				this.FillPatternRaw = VsxHelper.ParseValue(xmlNode14);
			}
		}
		/// <summary>
		/// Writes every value as its own child element, with colors going through the stencil.
		/// VsxHelper.WriteValue emits an element even for null, as an empty untyped one that
		/// ReadValue turns back into null.
		/// </summary>
		internal void SaveXml(XmlElement element)
		{
			element.SetAttribute("Id", Convert.ToString(this.Id, CultureInfo.InvariantCulture));
			this.stencil.V(element, "a:LineColor", this.LineColorRaw);
			VsxHelper.WriteValue(element, "a:LineColorTransparency", this.LineColorTransparencyRaw);
			VsxHelper.WriteValue(element, "a:LineWeight", this.LineWeightRaw);
			VsxHelper.WriteValue(element, "a:LinePattern", this.LinePatternRaw);
			VsxHelper.WriteValue(element, "a:LineRounding", this.LineRoundingRaw);
			VsxHelper.WriteValue(element, "a:LineBeginArrow", this.LineBeginArrowRaw);
			VsxHelper.WriteValue(element, "a:LineEndArrow", this.LineEndArrowRaw);
			this.stencil.V(element, "a:BackgroundColor", this.BackgroundColorRaw);
			VsxHelper.WriteValue(element, "a:BackgroundColorTransparency", this.BackgroundColorTransparencyRaw);
			this.stencil.V(element, "a:ForegroundColor", this.ForegroundColorRaw);
			VsxHelper.WriteValue(element, "a:ForegroundColorTransparency", this.ForegroundColorTransparencyRaw);
			VsxHelper.WriteValue(element, "a:FillPattern", this.FillPatternRaw);
		}
		internal void LoadXml(XmlElement element)
		{
			// Unlike ImportXml, a missing or non-numeric Id makes Convert.ToInt32 throw here.
			this.Id = Convert.ToInt32(element.GetAttribute("Id"), CultureInfo.InvariantCulture);
			this.LineColorRaw = this.stencil.WN(element, "a:LineColor");
			this.LineColorTransparencyRaw = VsxHelper.ReadValue(element, "a:LineColorTransparency");
			this.LineWeightRaw = VsxHelper.ReadValue(element, "a:LineWeight");
			this.LinePatternRaw = VsxHelper.ReadValue(element, "a:LinePattern");
			this.LineRoundingRaw = VsxHelper.ReadValue(element, "a:LineRounding");
			// The arrows are optional in this form. They are read only when the begin arrow
			// element exists, and the end arrow is then expected to exist too; otherwise both keep
			// their current values.
			if (element["a:LineBeginArrow"] != null)
			{
				this.LineBeginArrowRaw = VsxHelper.ReadValue(element, "a:LineBeginArrow");
				this.LineEndArrowRaw = VsxHelper.ReadValue(element, "a:LineEndArrow");
			}
			this.BackgroundColorRaw = this.stencil.WN(element, "a:BackgroundColor");
			this.BackgroundColorTransparencyRaw = VsxHelper.ReadValue(element, "a:BackgroundColorTransparency");
			this.ForegroundColorRaw = this.stencil.WN(element, "a:ForegroundColor");
			this.ForegroundColorTransparencyRaw = VsxHelper.ReadValue(element, "a:ForegroundColorTransparency");
			this.FillPatternRaw = VsxHelper.ReadValue(element, "a:FillPattern");
		}
		/// <summary>
		/// Binary layout: the Id as a four-byte integer, then the values in the order below. Colors
		/// use the stencil's encoding and the rest use VsxHelper's tag byte plus payload. The
		/// arrows come last, after the fill pattern, unlike the XML order.
		/// </summary>
		internal void Save(BinaryWriter writer)
		{
			writer.Write(this.Id);
			this.stencil.V(writer, this.LineColorRaw);
			VsxHelper.WriteValue(writer, this.LineColorTransparencyRaw);
			VsxHelper.WriteValue(writer, this.LineWeightRaw);
			VsxHelper.WriteValue(writer, this.LinePatternRaw);
			VsxHelper.WriteValue(writer, this.LineRoundingRaw);
			this.stencil.V(writer, this.BackgroundColorRaw);
			VsxHelper.WriteValue(writer, this.BackgroundColorTransparencyRaw);
			this.stencil.V(writer, this.ForegroundColorRaw);
			VsxHelper.WriteValue(writer, this.ForegroundColorTransparencyRaw);
			VsxHelper.WriteValue(writer, this.FillPatternRaw);
			VsxHelper.WriteValue(writer, this.LineBeginArrowRaw);
			VsxHelper.WriteValue(writer, this.LineEndArrowRaw);
		}
		/// <summary>
		/// The caller supplies version. At 1 or below, the stream is read as ending after the fill
		/// pattern, and both arrows keep their current values (null on a fresh instance).
		/// </summary>
		internal void Load(BinaryReader reader, int version)
		{
			// Reads must match Save field for field; reading one value out of order shifts every
			// later one.
			this.Id = reader.ReadInt32();
			this.LineColorRaw = this.stencil.WN(reader);
			this.LineColorTransparencyRaw = VsxHelper.ReadValue(reader);
			this.LineWeightRaw = VsxHelper.ReadValue(reader);
			this.LinePatternRaw = VsxHelper.ReadValue(reader);
			this.LineRoundingRaw = VsxHelper.ReadValue(reader);
			this.BackgroundColorRaw = this.stencil.WN(reader);
			this.BackgroundColorTransparencyRaw = VsxHelper.ReadValue(reader);
			this.ForegroundColorRaw = this.stencil.WN(reader);
			this.ForegroundColorTransparencyRaw = VsxHelper.ReadValue(reader);
			this.FillPatternRaw = VsxHelper.ReadValue(reader);
			if (version > 1)
			{
				this.LineBeginArrowRaw = VsxHelper.ReadValue(reader);
				this.LineEndArrowRaw = VsxHelper.ReadValue(reader);
			}
		}
		public int Id
		{
			get
			{
				return this.id;
			}
			private set
			{
				this.id = value;
			}
		}
		/// <summary>
		/// One of three colors handled by the stencil, along with BackgroundColorRaw and
		/// ForegroundColorRaw.
		/// </summary>
		public object LineColorRaw
		{
			get
			{
				return this.lineColor;
			}
			private set
			{
				this.lineColor = value;
			}
		}
		/// <summary>
		/// May be a formula rather than a number; VsxHelper.ResolveValue replaces a formula with
		/// its J result.
		/// </summary>
		public object LineColorTransparencyRaw
		{
			get
			{
				return this.lineColorTransparency;
			}
			private set
			{
				this.lineColorTransparency = value;
			}
		}
		public object LineWeightRaw
		{
			get
			{
				return this.lineWeight;
			}
			private set
			{
				this.lineWeight = value;
			}
		}
		public object LinePatternRaw
		{
			get
			{
				return this.linePattern;
			}
			private set
			{
				this.linePattern = value;
			}
		}
		public object LineRoundingRaw
		{
			get
			{
				return this.lineRounding;
			}
			private set
			{
				this.lineRounding = value;
			}
		}
		/// <summary>
		/// Set by ImportXml when a Line group exists, by LoadXml only when the begin arrow element
		/// is present, and by Load only when version is above 1.
		/// </summary>
		public object LineBeginArrowRaw
		{
			get
			{
				return this.lineBeginArrow;
			}
			private set
			{
				this.lineBeginArrow = value;
			}
		}
		public object LineEndArrowRaw
		{
			get
			{
				return this.lineEndArrow;
			}
			private set
			{
				this.lineEndArrow = value;
			}
		}
		public object BackgroundColorRaw
		{
			get
			{
				return this.backgroundColor;
			}
			private set
			{
				this.backgroundColor = value;
			}
		}
		public object BackgroundColorTransparencyRaw
		{
			get
			{
				return this.backgroundColorTransparency;
			}
			private set
			{
				this.backgroundColorTransparency = value;
			}
		}
		public object ForegroundColorRaw
		{
			get
			{
				return this.foregroundColor;
			}
			private set
			{
				this.foregroundColor = value;
			}
		}
		public object ForegroundColorTransparencyRaw
		{
			get
			{
				return this.foregroundColorTransparency;
			}
			private set
			{
				this.foregroundColorTransparency = value;
			}
		}
		public object FillPatternRaw
		{
			get
			{
				return this.fillPattern;
			}
			private set
			{
				this.fillPattern = value;
			}
		}
	}
}
