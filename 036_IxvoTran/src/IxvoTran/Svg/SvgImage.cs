using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// An image element: a bitmap from a data URI, a web address or a file, drawn in its
	/// rectangle.
	/// </summary>
	public class SvgImage : SvgElement
	{
		private BitmapSource image;

		public SvgImage(Svg parent)
			: base(parent)
		{
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			X = SvgHelper.GetNumber(xmlElement.GetAttribute("x"), 0);
			Y = SvgHelper.GetNumber(xmlElement.GetAttribute("y"), 0);
			Width = SvgHelper.GetNumber(xmlElement.GetAttribute("width"), 0);
			Height = SvgHelper.GetNumber(xmlElement.GetAttribute("height"), 0);
			XLink = xmlElement.HasAttribute("xlink:href") ? xmlElement.GetAttribute("xlink:href") : xmlElement.GetAttribute("href");

			// Linked svg documents are not drawn as images.
			if (XLink.Substring(XLink.LastIndexOf('.') + 1) != "svg")
			{
				if (XLink.IndexOf("data:image") == 0)
					image = GetBase64Image(XLink);
				else if (XLink.IndexOf("http") == 0)
					image = LoadImage(new Uri(XLink));
				else if (File.Exists(XLink))
					image = LoadImage(new Uri(System.IO.Path.GetFullPath(XLink)));
			}

			base.LoadFromXml(xmlElement);
			return true;
		}

		public override Rect GetBounds()
		{
			return new Rect(X, Y, Width, Height);
		}

		/// <summary>
		/// Draws the image in its rectangle, under the element's transform.
		/// </summary>
		internal void Draw(DrawingContext dc)
		{
			if (image == null)
				return;

			dc.PushTransform(new MatrixTransform(SvgTransformHandler.ComputeMatrix(this, true, false)));
			dc.DrawImage(image, new Rect(X, Y, Width, Height));
			dc.Pop();
		}

		private static BitmapSource LoadImage(Uri uri)
		{
			try
			{
				return new BitmapImage(uri);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static BitmapSource GetBase64Image(string value)
		{
			string marker = "base64,";
			int index = value.IndexOf(marker);
			if (index > -1)
				value = value.Substring(index + marker.Length);

			try
			{
				BitmapImage result = new BitmapImage();
				result.BeginInit();
				result.CacheOption = BitmapCacheOption.OnLoad;
				result.StreamSource = new MemoryStream(Convert.FromBase64String(value), false);
				result.EndInit();
				return result;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public double X { get; set; }

		public double Y { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public string XLink { get; set; }
	}
}
