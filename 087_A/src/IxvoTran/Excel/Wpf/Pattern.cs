namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// pattern fill
	/// </summary>
	public class Pattern
	{
		/// <summary>
		/// type
		/// </summary>
		public PatternType? PatternType
		{
			get
			{
				return patternType;
			}
			set
			{
				patternType = value;
			}
		}
		private PatternType? patternType;
		/// <summary>
		/// foreground color
		/// </summary>
		public Color ForegroundColor
		{
			get
			{
				return foregroundColor;
			}
			set
			{
				foregroundColor = value;
			}
		}
		private Color foregroundColor;
		/// <summary>
		/// background color
		/// </summary>
		public Color BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}
		private Color backgroundColor;

		public Pattern()
		{
		}

		public override int GetHashCode()
		{
			// XOR of the three hashes keeps equal patterns equal per Equals; a null color hashes
			// as -1 so an unset color still contributes.
			return PatternType.GetHashCode()
				^ (ForegroundColor == null ? -1 : ForegroundColor.GetHashCode())
				^ (BackgroundColor == null ? -1 : BackgroundColor.GetHashCode());
		}

		public override bool Equals(object obj)
		{
			Pattern pattern = obj as Pattern;
			if (pattern == null) return false;

			// Colors compare through object.Equals, so two null colors match and a null never
			// meets a non-null one.
			return pattern.PatternType == this.PatternType
				&& object.Equals(this.ForegroundColor, pattern.ForegroundColor)
				&& object.Equals(this.BackgroundColor, pattern.BackgroundColor);
		}
	
		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement cellXfs, WriteContext xmlns)
		{
			return ToXml(cellXfs, XmlNamespaces.Main + "patternFill", xmlns);
		}

		/// <summary>
		/// Only set members become output: a null pattern type or color writes no attribute or
		/// child, leaving an empty element when all are unset.
		/// </summary>
		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement cellXfs, System.Xml.Linq.XName localName, WriteContext xmlns)
		{
			System.Xml.Linq.XElement fill = new System.Xml.Linq.XElement(localName);

			if (this.PatternType != null)
			{
				fill.Add(new System.Xml.Linq.XAttribute("patternType",
					EnumConverter.GetElementName(typeof(PatternType), (PatternType)this.PatternType)));
			}

			if (this.ForegroundColor != null)
			{
				this.ForegroundColor.WriteXmlElement(fill, XmlNamespaces.Main + "fgColor", xmlns);
			}

			if (this.BackgroundColor != null)
			{
				this.BackgroundColor.WriteXmlElement(fill, XmlNamespaces.Main + "bgColor", xmlns);
			}

			// The fill is appended to the given parent before being returned, so callers must not
			// add it again.
			cellXfs.Add(fill);

			return fill;
		}
	}
}
