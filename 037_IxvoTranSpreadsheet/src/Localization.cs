using global::System;
using global::System.Xml.Linq;
using global::System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// This class implements functionality for simple Windows Forms UI localization. At runtime, 
	/// create an instance of this class, optionally and specify source file or stream with 
	/// localized strings. Localize a control by calling Localize method, sepcifying it as an argument.
	/// </summary>
	/// <include file='Help/doc.xml' path='docs/class[@name="Localization"]/*' />
	public class Localization
	{
		/// <summary>
		/// Specifies a source for localized UI strings.
		/// </summary>
		/// <summary.ru>
		/// Определяет источник для локализованных строк пользовательского интерфейса.
		/// </summary.ru>
		/// <param name="stream">
		/// XML stream which contains localized UI strings.
		/// </param>
		/// <include file='Help/doc.xml' path='docs/method[@name="Localization_SetSource"]/*' />
		public void SetSource(global::System.IO.Stream stream)
		{
			// The stream is read from its current position and is not closed here; the caller
			// keeps ownership of it.
			this.document = global::System.Xml.Linq.XDocument.Load(global::System.Xml.XmlReader.Create(stream));
			// If the root element is not named Localization, loc becomes null: Localize and Exists
			// then throw, while the indexer gives back the key.
			this.loc = this.document.Element("Localization");
		}

		/// <summary>
		/// Specifies a source for localized UI strings.
		/// </summary>
		/// <param name="xmlFile">
		/// An XML file which contains the localized UI strings.
		/// </param>
		/// <include file='Help/doc.xml' path='docs/method[@name="Localization_SetSource"]/*' />
		public void SetSource(string xmlFile)
		{
			this.document = global::System.Xml.Linq.XDocument.Load(xmlFile);
			this.loc = this.document.Element("Localization");
		}

		/// <summary>
		/// Performs actual localization of controls.
		/// </summary>
		/// <param name="control">
		/// A Control object specifying the control to be localized.
		/// </param>
		/// <include file='Help/doc.xml' path='docs/method[@name="Localization_Localize"]/*' />
		public void Localize(Control control)
		{
			string name = control.Name;
			if (string.IsNullOrEmpty(name))
				return;
			// Throws if no source has been set, because loc is still null.
			XElement root = this.loc.Element(name);
			if (root == null)
				return;
			XElement text = root.Element("Text");
			if (text != null)
				control.Text = text.Value;
			// Each localized control keeps its own ToolTip, created only when its section has a
			// tooltip entry. Localizing the same control again replaces that ToolTip, while those
			// of other controls localized through this instance stay.
			ToolTip old;
			if (tooltips.TryGetValue(control, out old))
			{
				old.Dispose();
				tooltips.Remove(control);
			}
			tooltip = null;
			LocalizeControl(control, root);
			if (tooltip != null)
				tooltips.Add(control, tooltip);
		}

		private void LocalizeControl(Control parent, XElement section)
		{
			foreach (Control child in parent.Controls)
			{
				if (!string.IsNullOrEmpty(child.Name))
				{
					// Child keys are looked up only inside the parent's section; nesting in the
					// XML mirrors nesting of named controls.
					XElement controlSection = section.Element(child.Name);
					if (controlSection != null)
					{
						if (!controlSection.HasElements)
							child.Text = controlSection.Value;
						else if (controlSection.Element("Text") != null)
							child.Text = controlSection.Element("Text").Value;
					}
					// A tooltip key is the control name plus "_ToolTip", e.g. "okButton_ToolTip".
					string tooltip = String.Format("{0}_ToolTip", child.Name);
					XElement toolTip = section.Element(tooltip);
					if (toolTip != null)
					{
						if (this.tooltip == null)
							this.tooltip = new ToolTip();
						this.tooltip.SetToolTip(child, toolTip.Value);
					}
					if (child is ListView)
					{
						ListView list = (ListView)child;
						foreach (ColumnHeader header in list.Columns)
						{
							// Column keys are one-based: the first column of "list1" is read from
							// "list1_Column1".
							XElement columnSection = section.Element(string.Format("{0}_Column{1}", list.Name, header.Index + 1));
							if (columnSection != null)
							{
								header.Text = columnSection.Value;
							}
						}
					}
					// Named children with their own section have their own children searched in
					// that section.
					if (controlSection != null)
						LocalizeControl(child, controlSection);
				}
				// Every child is also searched again under the current section, so descendants of
				// a named child may be matched against both sections and the later match wins.
				LocalizeControl(child, section);
			}
		}

		/// <summary>
		/// Determines whether a specific key exists in the localized UI strings.
		/// </summary>
		/// <param name="key">
		/// A string value specifying the key.
		/// </param>
		/// <returns>
		/// Returns true if the specified key exists; otherwise false.
		/// </returns>
		/// <include file='Help/doc.xml' path='docs/method[@name="Localization_Exists"]/*' />
		public bool Exists(string key)
		{
			return this.loc.Element(key) != null;
		}

		/// <summary>
		/// Gets the localized UI string corresponding to the specified key.
		/// </summary>
		/// <param name="key">
		/// A string value specifying the key.
		/// </param>
		/// <returns>
		/// A string value representing the localized UI string corresponding to the key.
		/// If the key does not exists or a localization source is not specified, the method returns the specified key.
		/// </returns>
		/// <include file='Help/doc.xml' path='docs/method[@name="Localization_this"]/*' />
		public string this[string key]
		{
			get
			{
				XElement val = this.loc == null ? null : this.loc.Element(key);
				if (val != null)
					return val.Value;
				// Missing keys fall back to the key itself, so callers always get a usable string.
				return key;
			}
		}

		private XDocument document;
		private XElement loc;
		private ToolTip tooltip;
		private readonly global::System.Runtime.CompilerServices.ConditionalWeakTable<Control, ToolTip> tooltips =
			new global::System.Runtime.CompilerServices.ConditionalWeakTable<Control, ToolTip>();
	}
}
