/*
 * Extends Diagram with a page title, a title brush and an icon, held as WPF dependency properties
 * so they can be bound and styled. The save and load overrides write and read these values as
 * named entries under the parent XML element through the persist context. Loading also reads an
 * optional icon string that is converted into an image.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using IxvoTran.Diagramming.Export;
using IxvoTran.Scripting;
using IxvoTran.Scripting.Expressions;
using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
	public class DiagramPage : Diagram
	{
		public DiagramPage()
			: base()
		{
		}

		#region Save/Load

		internal override void SaveCustomProperties(XElement parentElement, XmlPersistContext context)
		{
			context.WriteString(Title, "Title", parentElement);
			context.WriteColor(TitleBrush, "TitleColor", parentElement);
		}

		internal override void LoadCustomProperties(XElement parentElement, XmlPersistContext context)
		{
			Title = context.ReadString("Title", parentElement);

			// When the Icon entry is missing or empty, Icon is left as it is, which is null unless
			// set earlier.
			string png = context.ReadString("Icon", parentElement);
			if (!string.IsNullOrEmpty(png))
				Icon = Converter.ToImage(png);

			// A new SolidColorBrush is built from the stored color, so after loading the title
			// brush is always solid.
			TitleBrush = new SolidColorBrush(context.ReadColor("TitleColor", parentElement));
		}

		#endregion

		#region DependencyProperties

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
			"Title",
			typeof(string),
			typeof(DiagramPage),
			new PropertyMetadata(null));

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public static readonly DependencyProperty TitleBrushProperty = DependencyProperty.Register(
			"TitleBrush",
			typeof(Brush),
			typeof(DiagramPage),
			new PropertyMetadata(Brushes.Black));

		public Brush TitleBrush
		{
			get { return (Brush)GetValue(TitleBrushProperty); }
			set { SetValue(TitleBrushProperty, value); }
		}

		public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
			"Icon",
			typeof(ImageSource),
			typeof(DiagramPage),
			new PropertyMetadata(null));

		public ImageSource Icon
		{
			get { return (ImageSource)GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}
		#endregion
	}
}
