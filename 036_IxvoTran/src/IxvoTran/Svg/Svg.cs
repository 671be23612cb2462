using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Root or nested svg element: the view area, the aspect-ratio settings, the shared style
	/// table and the lists of elements and of elements drawn directly.
	/// </summary>
	public class Svg : SvgContainer
	{
		private Rect viewBox = Rect.Empty;
		private string align;
		private string meetOrSlice;

		public Svg()
			: base(null)
		{
			this.VisibleElements = new List<SvgElement>();
			this.Elements = new List<SvgElement>();
			this.Styles = new Hashtable();
			this.TransformCommands = new ArrayList();
		}

		/// <summary>
		/// The clone has its own element lists but shares the Styles table.
		/// </summary>
		public Svg Clone()
		{
			Svg clone = new Svg();
			clone.VisibleElements.AddRange(this.VisibleElements);
			clone.Elements.AddRange(this.Elements);
			clone.Styles = this.Styles;
			clone.TransformCommands.AddRange(this.TransformCommands);
			clone.PreserveWhitespace = this.PreserveWhitespace;
			return clone;
		}

		/// <summary>
		/// Draws the visible elements. A nested svg with a view box maps it into its viewport as
		/// its preserveAspectRatio says; matrix places the svg in the document.
		/// </summary>
		public void Draw(DrawingContext graphics, double width, double height, Matrix matrix)
		{
			Matrix aspect = Matrix.Identity;
			Rect rect = this.viewBox;
			if (!rect.IsEmpty && rect.Width > 0 && rect.Height > 0 && !IsOutermost)
			{
				double svgWidth = this.Width;
				double svgHeight = this.Height;
				double scaleX = svgWidth / rect.Width;
				double scaleY = svgHeight / rect.Height;
				double scale = this.meetOrSlice == global::Strings.GetString(38223) ? Math.Min(scaleX, scaleY) : Math.Max(scaleX, scaleY);
				double restWidth = svgWidth - rect.Width * scale;
				double restHeight = svgHeight - rect.Height * scale;

				// The points are first moved by the view box origin, then scaled, then aligned.
				if (this.align == global::Strings.GetString(38181))
				{
					aspect.TranslatePrepend(restWidth / 2, restHeight / 2);
					aspect.ScalePrepend(scaleX, scaleY);
				}
				else if (Array.Exists(new int[] { 38176, 38144, 38349, 38167, 38381, 38331, 38153, 38367, 38322 },
					id => this.align == global::Strings.GetString(id)))
				{
					double x = 0, y = 0;
					if (this.align == global::Strings.GetString(38144) || this.align == global::Strings.GetString(38381) || this.align == global::Strings.GetString(38367))
						x = restWidth / 2;
					else if (this.align == global::Strings.GetString(38349) || this.align == global::Strings.GetString(38331) || this.align == global::Strings.GetString(38322))
						x = restWidth;
					if (this.align == global::Strings.GetString(38167) || this.align == global::Strings.GetString(38381) || this.align == global::Strings.GetString(38331))
						y = restHeight / 2;
					else if (this.align == global::Strings.GetString(38153) || this.align == global::Strings.GetString(38367) || this.align == global::Strings.GetString(38322))
						y = restHeight;
					aspect.TranslatePrepend(x, y);
					aspect.ScalePrepend(scale, scale);
				}
				// An unknown alignment leaves the view box unmapped.
				if (!aspect.IsIdentity)
					aspect.TranslatePrepend(-rect.X, -rect.Y);
			}

			new SvgRenderer(this).Render(graphics, Matrix.Multiply(aspect, matrix));
		}

		public SvgElement GetElementById(string id)
		{
			foreach (SvgElement element in this.Elements)
				if (element.Id == id)
					return element;
			foreach (SvgElement element in this.VisibleElements)
				if (element.Id == id)
					return element;
			return null;
		}

		/// <summary>
		/// The element read from the given XML element, or null.
		/// </summary>
		public SvgElement GetElement(XmlElement element)
		{
			foreach (SvgElement item in this.Elements)
				if (item.xmlElement == element)
					return item;
			return null;
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			// The outermost svg is placed by the caller; only nested ones have an offset.
			if (!IsOutermost)
			{
				this.X = SvgHelper.GetDouble(xmlElement.GetAttribute(global::Strings.GetString(38004)));
				this.Y = SvgHelper.GetDouble(xmlElement.GetAttribute(global::Strings.GetString(38000)));
			}
			else
			{
				this.X = 0;
				this.Y = 0;
			}

			// A width or height of 1 (as 100%) means none.
			this.Width = SvgHelper.GetNumber(xmlElement.GetAttribute(global::Strings.GetString(37996)), 0);
			if (this.Width == 1)
				this.Width = 0;
			this.Height = SvgHelper.GetNumber(xmlElement.GetAttribute(global::Strings.GetString(37971)), 0);
			if (this.Height == 1)
				this.Height = 0;

			string box = xmlElement.GetAttribute(global::Strings.GetString(37964));
			if (box != "")
			{
				box = box.Replace(global::Strings.GetString(37956), global::Strings.GetString(37954));
				string[] values = box.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				this.viewBox = new Rect(Conversions.ParseDouble(values[0]), Conversions.ParseDouble(values[1]),
					Conversions.ParseDouble(values[2]), Conversions.ParseDouble(values[3]));
			}

			this.PreserveAspectRatio = xmlElement.GetAttribute(global::Strings.GetString(37952));
			string[] parts = this.PreserveAspectRatio.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int index = 0;
			if (index < parts.Length && parts[index] == global::Strings.GetString(37932))
				index++;
			this.align = index < parts.Length ? parts[index] : global::Strings.GetString(37926);
			index++;
			this.meetOrSlice = index < parts.Length ? parts[index] : global::Strings.GetString(37917);

			return base.LoadFromXml(xmlElement);
		}

		/// <summary>
		/// The union of the bounds of the elements drawn directly.
		/// </summary>
		public override Rect GetBounds()
		{
			Rect bounds = Rect.Empty;
			foreach (SvgElement item in this.VisibleElements)
				bounds = Rect.Union(bounds, item.GetBounds());
			return bounds;
		}

		/// <summary>
		/// The CSS rules of the document's style elements, by selector.
		/// </summary>
		public Hashtable Styles { get; set; }

		public double X { get; set; }

		public double Y { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public Rect ViewBox
		{
			get { return this.viewBox; }
			set { this.viewBox = value; }
		}

		public string PreserveAspectRatio { get; set; }

		/// <summary>
		/// Whether text elements keep their whitespace (see SvgText.PreserveWhitespace).
		/// </summary>
		public bool PreserveWhitespace { get; set; }

		public List<SvgElement> VisibleElements { get; set; }

		internal bool IsOutermost { get; set; }
	}
}
