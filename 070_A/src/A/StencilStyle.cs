/*
 * Holds a style's Id and its raw line and fill values, and moves them between three forms: a
 * source XML layout read by LoadFromVisio, a named-element XML form (Save/Load with XmlElement),
 * and a binary stream. Colors go through the owning stencil's I, P and SQ members; every other
 * value goes through Utilities, so it stays as read (a number, bool, string, StencilExpression or
 * null). Each Save has a matching Load that must use the same element names or the same field
 * order. All property setters are private, so only the three loaders change a style.
 */
using System;
using System.Xml;
using System.IO;
using System.Globalization;
using IxvoTran.Vsx;

namespace A
{
	internal class StencilStyle<T0, T1> where T0 : struct
	{
		// Fields

		private Stencil<T0, T1> stencil;

		// Constructor
		public StencilStyle(Stencil<T0, T1> stencil)
		{
			this.stencil = stencil;
		}

		// Methods

		internal void LoadFromVisio(XmlElement element, XmlNamespaceManager namespaceManager)
		{
			// Id changes only when this attribute exists and parses as an integer. Otherwise the
			// previous Id is kept.
			XmlAttribute idAttribute = element.Attributes[ELV.K(12)];
			if (idAttribute != null)
			{
				int id;
				if (int.TryParse(idAttribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out id))
				{
					Id = id;
				}
			}
			// Line values are read only when this section exists; if it is missing, all seven line
			// properties keep their values. If the section exists but a child is missing,
			// Utilities.ReadValue returns null for that child.
			XmlNode lineNode = element.SelectSingleNode(ELV.K(944), namespaceManager);
			if (lineNode != null)
			{
				XmlNode lineColorNode = lineNode.SelectSingleNode(ELV.K(961), namespaceManager);
				LineColorRaw = stencil.I(lineColorNode);
				XmlNode lineColorTransparencyNode = lineNode.SelectSingleNode(ELV.K(988), namespaceManager);
				LineColorTransparencyRaw = Utilities.ReadValue(lineColorTransparencyNode);
				XmlNode lineWeightNode = lineNode.SelectSingleNode(ELV.K(1025), namespaceManager);
				LineWeightRaw = Utilities.ReadValue(lineWeightNode);
				XmlNode linePatternNode = lineNode.SelectSingleNode(ELV.K(1054), namespaceManager);
				LinePatternRaw = Utilities.ReadValue(linePatternNode);
				XmlNode lineRoundingNode = lineNode.SelectSingleNode(ELV.K(1085), namespaceManager);
				LineRoundingRaw = Utilities.ReadValue(lineRoundingNode);
				XmlNode lineBeginArrowNode = lineNode.SelectSingleNode(ELV.K(1110), namespaceManager);
				LineBeginArrowRaw = Utilities.ReadValue(lineBeginArrowNode);
				XmlNode lineEndArrowNode = lineNode.SelectSingleNode(ELV.K(1139), namespaceManager);
				LineEndArrowRaw = Utilities.ReadValue(lineEndArrowNode);
			}
			// The same rule applies to the fill section and its five properties.
			XmlNode fillNode = element.SelectSingleNode(ELV.K(1164), namespaceManager);
			if (fillNode != null)
			{
				XmlNode backgroundColorNode = fillNode.SelectSingleNode(ELV.K(1181), namespaceManager);
				BackgroundColorRaw = stencil.I(backgroundColorNode);
				XmlNode backgroundTransparencyNode = fillNode.SelectSingleNode(ELV.K(1208), namespaceManager);
				BackgroundColorTransparencyRaw = Utilities.ReadValue(backgroundTransparencyNode);
				XmlNode foregroundColorNode = fillNode.SelectSingleNode(ELV.K(1245), namespaceManager);
				ForegroundColorRaw = stencil.I(foregroundColorNode);
				XmlNode foregroundTransparencyNode = fillNode.SelectSingleNode(ELV.K(1276), namespaceManager);
				ForegroundColorTransparencyRaw = Utilities.ReadValue(foregroundTransparencyNode);
				XmlNode fillPatternNode = fillNode.SelectSingleNode(ELV.K(1317), namespaceManager);
				FillPatternRaw = Utilities.ReadValue(fillPatternNode);
			}
		}

		/// <summary>
		/// Writes Id as an attribute and each value as a child element under the names
		/// Load(XmlElement) looks up. Utilities.WriteValue tags each value's type so it reads back
		/// as the same kind.
		/// </summary>
		internal void Save(XmlElement element)
		{
			element.SetAttribute(ELV.K(70), Convert.ToString(Id, CultureInfo.InvariantCulture));
			stencil.P(element, ELV.K(2240), LineColorRaw);
			Utilities.WriteValue(element, ELV.K(2259), LineColorTransparencyRaw);
			Utilities.WriteValue(element, ELV.K(2302), LineWeightRaw);
			Utilities.WriteValue(element, ELV.K(2323), LinePatternRaw);
			Utilities.WriteValue(element, ELV.K(2346), LineRoundingRaw);
			Utilities.WriteValue(element, ELV.K(2371), LineBeginArrowRaw);
			Utilities.WriteValue(element, ELV.K(2400), LineEndArrowRaw);
			stencil.P(element, ELV.K(2506), BackgroundColorRaw);
			Utilities.WriteValue(element, ELV.K(2537), BackgroundColorTransparencyRaw);
			stencil.P(element, ELV.K(2592), ForegroundColorRaw);
			Utilities.WriteValue(element, ELV.K(2623), ForegroundColorTransparencyRaw);
			Utilities.WriteValue(element, ELV.K(2678), FillPatternRaw);
		}

		internal void Load(XmlElement element)
		{
			// The Id attribute must be present. GetAttribute returns an empty string for a missing
			// attribute, and Convert.ToInt32 throws FormatException on that string.
			Id = Convert.ToInt32(element.GetAttribute(ELV.K(70)), CultureInfo.InvariantCulture);
			LineColorRaw = stencil.SQ(element, ELV.K(2240));
			LineColorTransparencyRaw = Utilities.ReadValue(element, ELV.K(2259));
			LineWeightRaw = Utilities.ReadValue(element, ELV.K(2302));
			LinePatternRaw = Utilities.ReadValue(element, ELV.K(2323));
			LineRoundingRaw = Utilities.ReadValue(element, ELV.K(2346));
			// The arrow values are read only when the begin-arrow child exists. Elements without
			// it still load, and both arrow properties keep their values.
			if (element.SelectSingleNode(ELV.K(2371)) != null)
			{
				LineBeginArrowRaw = Utilities.ReadValue(element, ELV.K(2371));
				LineEndArrowRaw = Utilities.ReadValue(element, ELV.K(2400));
			}
			BackgroundColorRaw = stencil.SQ(element, ELV.K(2506));
			BackgroundColorTransparencyRaw = Utilities.ReadValue(element, ELV.K(2537));
			ForegroundColorRaw = stencil.SQ(element, ELV.K(2592));
			ForegroundColorTransparencyRaw = Utilities.ReadValue(element, ELV.K(2623));
			FillPatternRaw = Utilities.ReadValue(element, ELV.K(2678));
		}

		/// <summary>
		/// The binary layout is Id, five line values, background color and transparency, foreground
		/// color and transparency, fill pattern, and then both arrows. The stream has no names, so
		/// Load must read in exactly this order.
		/// </summary>
		internal void Save(BinaryWriter writer)
		{
			writer.Write(Id);
			stencil.P(writer, LineColorRaw);
			Utilities.WriteValue(writer, LineColorTransparencyRaw);
			Utilities.WriteValue(writer, LineWeightRaw);
			Utilities.WriteValue(writer, LinePatternRaw);
			Utilities.WriteValue(writer, LineRoundingRaw);
			stencil.P(writer, BackgroundColorRaw);
			Utilities.WriteValue(writer, BackgroundColorTransparencyRaw);
			stencil.P(writer, ForegroundColorRaw);
			Utilities.WriteValue(writer, ForegroundColorTransparencyRaw);
			Utilities.WriteValue(writer, FillPatternRaw);
			Utilities.WriteValue(writer, LineBeginArrowRaw);
			Utilities.WriteValue(writer, LineEndArrowRaw);
		}

		internal void Load(BinaryReader reader, int version)
		{
			Id = reader.ReadInt32();
			LineColorRaw = stencil.SQ(reader);
			LineColorTransparencyRaw = Utilities.ReadValue(reader);
			LineWeightRaw = Utilities.ReadValue(reader);
			LinePatternRaw = Utilities.ReadValue(reader);
			LineRoundingRaw = Utilities.ReadValue(reader);
			BackgroundColorRaw = stencil.SQ(reader);
			BackgroundColorTransparencyRaw = Utilities.ReadValue(reader);
			ForegroundColorRaw = stencil.SQ(reader);
			ForegroundColorTransparencyRaw = Utilities.ReadValue(reader);
			FillPatternRaw = Utilities.ReadValue(reader);
			// Streams of version 1 or lower end before the arrows, so the arrow properties are
			// left untouched. For higher versions, both arrow values are expected.
			if (version > 1)
			{
				LineBeginArrowRaw = Utilities.ReadValue(reader);
				LineEndArrowRaw = Utilities.ReadValue(reader);
			}
		}

		// Properties

		public int Id
		{
			get;
			private set;
		}

		/// <summary>
		/// Each Raw property keeps the value as loaded, without evaluating it. An expression stays
		/// a StencilExpression.
		/// </summary>
		public object LineColorRaw
		{
			get;
			private set;
		}

		public object LineColorTransparencyRaw
		{
			get;
			private set;
		}

		public object LineWeightRaw
		{
			get;
			private set;
		}

		public object LinePatternRaw
		{
			get;
			private set;
		}

		public object LineRoundingRaw
		{
			get;
			private set;
		}

		public object LineBeginArrowRaw
		{
			get;
			private set;
		}

		public object LineEndArrowRaw
		{
			get;
			private set;
		}

		public object BackgroundColorRaw
		{
			get;
			private set;
		}

		public object BackgroundColorTransparencyRaw
		{
			get;
			private set;
		}

		public object ForegroundColorRaw
		{
			get;
			private set;
		}

		public object ForegroundColorTransparencyRaw
		{
			get;
			private set;
		}

		public object FillPatternRaw
		{
			get;
			private set;
		}
	}
}
