/*
 * Loads an XML document whose root element is LocalizationArchive and uses it to localize WPF
 * controls and to look up strings by element name. Localize only subscribes to Loaded. The handler
 * unsubscribes, finds the root child named after the control, uses its Text child as a Window
 * title, and hands the rest to ApplyEntries. ApplyEntries matches each child element to a named
 * element through FindName, recursing into user controls. A Load overload must succeed before any
 * control loads or any key is looked up, because root is dereferenced without a null check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using IxvoTran.Common;
using IxvoTran.Licensing;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	internal class LocalizationArchive
	{
		private XDocument document;

		/// <summary>
		/// Null when the loaded document's root is not named LocalizationArchive, in which case
		/// every later lookup throws NullReferenceException.
		/// </summary>
		private XElement root;

		//*****************************************************

		public LocalizationArchive()
		{
		}

		//*****************************************************

		public void Load(Stream stream)
		{
			// Uses default reader settings. The reader is not disposed here, and the stream stays
			// with the caller.
			this.document = XDocument.Load(
				XmlReader.Create(stream));

			root = this.document.Element(
				"LocalizationArchive");
		}

		//*****************************************************

		public void Load(String path)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// A file with a DOCTYPE fails to load with an XmlException, and with no resolver no
			// external resource is fetched.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;

			// Disposing the reader closes the file once the document is in memory.
			using (XmlReader reader = XmlReader.Create(path, settings))
				this.document = XDocument.Load(reader);

			root = this.document.Element(
				"LocalizationArchive");
		}

		//*****************************************************

		public void Localize(Control control)
		{
			control.Loaded += OnControlLoaded;
		}

		//*****************************************************

		private void OnControlLoaded(Object sender, RoutedEventArgs e)
		{
			Control val =
				e.OriginalSource as Control;

			// Unsubscribing makes each Localize call apply the entries only once, even if the
			// control is loaded again later.
			val.Loaded -= OnControlLoaded;

			String name = val.Name;

			// The element is looked up by the control's Name; XName rejects an empty name, so
			// unnamed controls are skipped here.
			if (String.IsNullOrEmpty(name))
				return;

			XElement uientry =
				root.Element(name);

			if (uientry == null)
				return;

			XElement t0 = uientry.Element("Text");
			if (t0 != null)
			{
				// The Text child is applied only to windows; for other controls it is ignored here
				// and skipped in ApplyEntries.
				if (val is System.Windows.Window)
					((System.Windows.Window)val).Title = t0.Value;
			}

			ApplyEntries(val, uientry);
		}

		//*****************************************************

		private void ApplyEntries(Control control, XElement entries)
		{
			// Each child element's local name is treated as the x:Name of an element in the
			// control's name scope.
			foreach (XElement uientry in entries.Elements())
			{
				String uientryName = uientry.Name.LocalName;

				if (uientryName == "Text")
					continue;

				DependencyObject dependencyObject =
					control.FindName(uientryName) as DependencyObject;

				if (dependencyObject != null)
				{
					// Order matters: UserControl and HeaderedContentControl both derive from
					// ContentControl, so they must be tested first. Otherwise a user control's
					// content or a headered control's content would be replaced by the text.
					if (dependencyObject is TextBlock)
					{
						((TextBlock)dependencyObject).Text = uientry.Value;
					}
					else if (dependencyObject is UserControl)
					{
						// A user control's element holds its own child entries, applied against
						// names inside that user control.
						ApplyEntries((UserControl)dependencyObject, uientry);
					}
					else if (dependencyObject is HeaderedContentControl)
					{
						((HeaderedContentControl)dependencyObject).Header = uientry.Value;
					}
					else if (dependencyObject is ContentControl)
					{
						((ContentControl)dependencyObject).Content = uientry.Value;
					}
				}
				else if (uientryName.EndsWith("_StandardToolTipText"))
				{
					// The target name is the text before the first '.'. An entry ending in
					// _StandardToolTipText with no '.' makes Substring throw
					// ArgumentOutOfRangeException.
					uientryName =
						uientryName.Substring(0,
						uientryName.IndexOf('.'));

					dependencyObject =
						control.FindName(uientryName) as DependencyObject;

					if (dependencyObject != null)
					{
						ToolTipService.SetToolTip(
							dependencyObject, uientry.Value);
					}
				}
				else if (uientryName.Contains("_ListViewColumnContent"))
				{
					// Example: "Files_ListViewColumnContent._Column2" splits into the ListView
					// name "Files_ListViewColumnContent" and "_Column2". That sets the header of
					// the ListView's second GridView column.
					int i =
						uientryName.IndexOf('.');
					String name =
						uientryName.Substring(0, i);
					String content =
						uientryName.Substring(i + 1);

					ListView listView =
						control.FindName(name) as ListView;

					if (listView != null)
					{
						if (content.StartsWith("_Column"))
						{
							GridView view =
								listView.View as GridView;

							int num;
							if (view != null && int.TryParse(
								content.Substring("_Column".Length), out num))
							{
								// Column numbers in the file are 1-based; a number of 0 or above
								// the column count is ignored.
								--num;
								if (num >= 0 && num < view.Columns.Count)
								{
									GridViewColumn column =
										view.Columns[num];

									if (column != null)
									{
										column.Header = uientry.Value;
									}
								}
							}
						}
					}
				}
			}
		}

		//*****************************************************

		public Boolean ContainsKey(String key)
		{
			// Only direct children of the root element count as keys.
			return root.Element(key)
				!= null;
		}

		//*****************************************************

		public String this[String key]
		{
			get
			{
				XElement temp =
					root.Element(key);
				if (temp != null)
					return temp.Value;

				// A missing key yields the key itself, so callers always get a displayable string.
				return key;
			}
		}
	}
}
