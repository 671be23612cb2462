using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/DiagramPage.cs (Silverlight copy), ported to GDI+:
	// the title brush is a Color and the icon an Image, plain properties that raise
	// PropertyChanged (the WinForms PagedDiagramView redraws its tabs on it).
	/// <summary>
	/// A diagram with a page title, title color and optional icon, kept in a
	/// <see cref="DiagramDocument"/>; the title and its color are stored with the diagram's XML.
	/// </summary>
	public class DiagramPage : Diagram
	{
		private string title;
		private Color titleColor = Color.Black;
		private Image icon;

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramPage"/> class.
		/// </summary>
		public DiagramPage()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramPage"/> class with a title.
		/// </summary>
		public DiagramPage(string title)
			: this()
		{
			this.title = title;
		}

		/// <summary>
		/// Gets or sets the title of the page.
		/// </summary>
		public string Title
		{
			get { return title; }
			set
			{
				if (title == value)
					return;
				title = value;
				RaisePagePropertyChanged("Title");
			}
		}

		/// <summary>
		/// Gets or sets the color the title is drawn in; pages draw their titles in black by
		/// default.
		/// </summary>
		public Color TitleColor
		{
			get { return titleColor; }
			set
			{
				if (titleColor == value)
					return;
				titleColor = value;
				RaisePagePropertyChanged("TitleColor");
			}
		}

		/// <summary>
		/// Gets or sets an image shown beside the title, or null.
		/// </summary>
		public Image Icon
		{
			get { return icon; }
			set
			{
				if (icon == value)
					return;
				icon = value;
				RaisePagePropertyChanged("Icon");
			}
		}

		private void RaisePagePropertyChanged(string propertyName)
		{
#if XAMARIN
			OnPropertyChanged(propertyName);
#else
			PropertyChangedEventHandler handler = propertyChangedHandler;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
#endif
		}

		#region Save/Load

		internal override void SaveCustomProperties(XmlElement parentElement, XmlPersistContext context)
		{
			context.WriteString(title ?? "", "Title", parentElement);
			context.WriteColor(titleColor, "TitleColor", parentElement);
			if (icon != null)
				context.WriteImage(icon, "Icon", parentElement);
		}

		internal override void LoadCustomProperties(XmlElement parentElement, XmlPersistContext context)
		{
			title = context.ReadString("Title", parentElement);
			if (context.SelectNode(parentElement, "TitleColor") != null)
				titleColor = context.ReadColor("TitleColor", parentElement);
			// The icon changes only when one was stored; otherwise the current icon stays.
			Image stored = context.ReadImage("Icon", parentElement);
			if (stored != null)
				icon = stored;
		}

		#endregion
	}
}
