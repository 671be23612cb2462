/*
 * Converts between the shared Xamarin.Forms drawing types and the UIKit and Core Graphics types as
 * extension methods. Outgoing values are narrowed to float where the constructors take it. Colors,
 * gradients, fonts and line joins are mapped with fallbacks for inputs that have no direct match.
 */
using Xamarin.Forms;
using IxvoTran.Drawing;
using UIKit;
using System.Linq;
using CoreGraphics;
using System;

namespace IxvoTran.Common.iOS
{
	public static class IOSTypecast
	{
		public static CGRect ToCGRect(this Rectangle rect)
		{
			return new CGRect((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
		}
		
		public static CGPoint ToCGPoint(this Point p)
		{
			return new CGPoint((float)p.X, (float)p.Y);
		}
		
		public static CGColor ToCGColor(this Color c)
		{
			// Xamarin.Forms color channels are already in the 0 to 1 range that CGColor expects,
			// so they pass through without scaling.
			return new CGColor((float)c.R, (float)c.G, (float)c.B, (float)c.A);
		}
		
		public static CGSize ToCGSize(this Size s)
		{
			return new CGSize((float)s.Width, (float)s.Height);
		}
		
		/// <summary>
		/// Colors and Positions are read as parallel arrays, so entry i of each describes one
		/// gradient stop in the device RGB space.
		/// </summary>
		public static CGGradient ToCGGradient(this LinearGradientBrush b)
		{
			var colorspace = CGColorSpace.CreateDeviceRGB();
			var colors = new CGColor[b.Colors.Length];
			for (int i = 0; i < b.Colors.Length; i++)
			     colors[i] = b.Colors[i].ToCGColor();
			var locations = new nfloat[b.Positions.Length];
			for (int i = 0; i < b.Positions.Length; i++)
			     locations[i] = (nfloat)b.Positions[i];
			return new CGGradient(colorspace, colors, locations);
		}
		
		public static CGGradient ToCGGradient(this PathGradientBrush b)
		{
			var colorspace = CGColorSpace.CreateDeviceRGB();
			var colors = new CGColor[b.Colors.Length];
			for (int i = 0; i < b.Colors.Length; i++)
			     colors[i] = b.Colors[i].ToCGColor();
			var locations = new nfloat[b.Positions.Length];
			for (int i = 0; i < b.Positions.Length; i++)
			     locations[i] = (nfloat)b.Positions[i];
			return new CGGradient(colorspace, colors, locations);
		}

		public static UIColor ToUIColor(this Color c)
		{
			return new UIColor(c.ToCGColor());
		}
		
		public static UIFont ToUIFont(this Font font)
		{
			// Italic and bold are tested as separate flags, so a font can carry both traits.
			bool italic = (font.FontAttributes & FontAttributes.Italic) == FontAttributes.Italic;
			bool bold = (font.FontAttributes & FontAttributes.Bold) == FontAttributes.Bold;
			
			string family = font.FontFamily;

			// FamilyNames lists family names, not individual face names, and any family not
			// installed falls back to Helvetica.
			if (!UIFont.FamilyNames.Contains(family))
				family = "Helvetica";
			
			var descriptor = UIFontDescriptor.FromName(family, (float)font.FontSize);
			UIFontDescriptorSymbolicTraits traits = 0;
			
			if (italic)
			{
				traits |= UIFontDescriptorSymbolicTraits.Italic;
			}
			if (bold)
			{
				traits |= UIFontDescriptorSymbolicTraits.Bold;
			}
			// The descriptor is rebuilt only when a trait was requested, so plain fonts keep the
			// one made from the name.
			if (traits != 0)
			descriptor = descriptor.CreateWithTraits(traits);
			
			return UIFont.FromDescriptor(descriptor, (float)font.FontSize);
		}
		
		public static CGLineJoin ToCGLineJoin(this LineJoin lineJoin)
		{
			switch (lineJoin)
			{
				case LineJoin.Miter:
					return CGLineJoin.Miter;
				case LineJoin.Round:
					return CGLineJoin.Round;
                case LineJoin.Bevel:
                    return CGLineJoin.Bevel;
				// Any join value without a case maps to Miter.
				default:
					return CGLineJoin.Miter;
			}
		}
		
		public static Size ToSize(this CGSize s)
		{
			return new Size(s.Width, s.Height);
		}

		public static Color ToColor(this CGColor c)
		{
			// Non-RGB colors, such as grayscale ones with two components, would not have the four
			// components read below, so they become black.
			if (c.ColorSpace.Model != CGColorSpaceModel.RGB)
				return Color.Black;

			return new Color(c.Components[0], c.Components[1], c.Components[2], c.Components[3]);
		}
		
		public static Point ToPoint(this CGPoint p)
		{
			return new Point(p.X, p.Y);
		}
		
		public static Rectangle ToRectangle(this CGRect r)
		{
			return new Rectangle((double)r.X, (double)r.Y, (double)r.Width, (double)r.Height);
		}
	}
}
