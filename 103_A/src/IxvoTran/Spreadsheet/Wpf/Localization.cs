/*
 * Loads an XML document whose root element "local" holds one child per named control, then
 * localizes WPF controls from it when they load. Localize only subscribes to Loaded; the handler
 * finds the control's entry by its Name, sets a window title, and passes the entry to
 * LocalizeContent. LocalizeContent matches each child element to a named element, tooltip or
 * ListView column and writes its text. Exists, the indexer and the handler all read the root
 * stored by SetSource, so a SetSource overload has to run first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Enables localization of the user interface, by changing
    /// the textual content of standard WPF elements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Localization
    {
        /// <summary>
        /// Sets data file containing localized UI strings.
        /// </summary>
        public void SetSource(Stream stream)
        {
            xmlDocument = XDocument.Load(XmlReader.Create(stream));
            xmlRoot = xmlDocument.Element("local");
        }

        /// <summary>
        /// Sets file name of the localization file.
        /// </summary>
        public void SetSource(string xmlFile)
        {
            xmlDocument = XDocument.Load(xmlFile);
            xmlRoot = xmlDocument.Element("local");
        }

        /// <summary>
        /// Performs localization of controls and their content.
        /// </summary>
        public void Localize(Control control)
        {
            // Work is deferred to the Loaded event, and the handler removes itself, so each
            // Localize call applies the strings at most once.
            control.Loaded += LocalizeControlAndContent;
        }

        private void LocalizeControlAndContent(object sender, RoutedEventArgs e)
        {
            Control control = e.OriginalSource as Control;
            // Unsubscribing here keeps later Loaded events from the same control from applying the
            // strings again.
            control.Loaded -= LocalizeControlAndContent;

            string controlName = control.Name;
            // Unnamed controls have no entry to look up, so they are left untouched.
            if (string.IsNullOrEmpty(controlName))
                return;
            XElement localControl = xmlRoot.Element(controlName);
            if (localControl == null)
                return;

            // Title is used only for a Window; LocalizeContent skips it, so it is never treated as
            // a child element name.
            XElement title = localControl.Element("Title");
            if (title != null && control is System.Windows.Window)
                ((System.Windows.Window)control).Title = title.Value;

            LocalizeContent(control, localControl);
        }

        private void LocalizeContent(FrameworkElement control, XElement localElement)
        {
            // Each child's local name is resolved through the control's FindName, so only names in
            // that control's namescope are matched.
            foreach (XElement child in localElement.Elements())
            {
                string elementName = child.Name.LocalName;

                if (elementName == "Title")
                    continue;

                DependencyObject uiElement = control.FindName(elementName) as DependencyObject;
                if (uiElement != null)
                {
                    // The order of these checks matters: UserControl and HeaderedContentControl
                    // both derive from ContentControl, so testing ContentControl first would
                    // replace a user control's content or an expander's body with plain text.
                    TextBlock textBlock = uiElement as TextBlock;
                    if (textBlock != null)
                    {
                        textBlock.Text = child.Value;
                        continue;
                    }

                    UserControl userControl = uiElement as UserControl;
                    if (userControl != null)
                    {
                        // Recursion uses the child element as the new entry, so nested elements
                        // name parts inside the user control and are found through its own
                        // FindName.
                        LocalizeContent(userControl, child);
                        continue;
                    }

                    HeaderedContentControl headeredControl = uiElement as HeaderedContentControl;
                    if (headeredControl != null)
                    {
                        headeredControl.Header = child.Value;
                        continue;
                    }

                    ContentControl contentControl = uiElement as ContentControl;
                    if (contentControl != null)
                    {
                        contentControl.Content = child.Value;
                    }
                }
                else
                {
                    // A name such as "okButton.ToolTip" is cut at the first dot to "okButton", and
                    // the element's text becomes that control's tooltip; names without a dot are
                    // ignored.
                    if (elementName.EndsWith("ToolTip"))
                    {
                        int dotIndex = elementName.IndexOf('.');
                        if (dotIndex < 0)
                            continue;
                        // fix the name
                        elementName = elementName.Substring(0, dotIndex);
                        // try to find UI element
                        uiElement = control.FindName(elementName) as DependencyObject;
                        // set tool tip
                        if (uiElement != null)
                            ToolTipService.SetToolTip(uiElement, child.Value);
                    }
                    else
                    {
                        // A name such as "fileList.Column2" gives list "fileList" and suffix
                        // "Column2"; the number 2 becomes index 1, so the second GridView column's
                        // header is set.
                        if (elementName.Contains("Column"))
                        {
                            int index = elementName.IndexOf('.');
                            if (index < 0)
                                continue;
                            string listName = elementName.Substring(0, index);
                            string columnIndex = elementName.Substring(index + 1);

                            ListView list = control.FindName(listName) as ListView;
                            if (list != null && columnIndex.StartsWith("Column"))
                            {
                                GridView gridView = list.View as GridView;
                                int columnNumber;
                                if (gridView != null &&
                                    int.TryParse(columnIndex.Substring("Column".Length), out columnNumber))
                                {
                                    columnNumber--;
                                    // A non-numeric suffix, a zero, or a number past the column
                                    // count is skipped without error.
                                    if (columnNumber >= 0 && columnNumber < gridView.Columns.Count)
                                    {
                                        GridViewColumn column = gridView.Columns[columnNumber];
                                        if (column != null)
                                            column.Header = child.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Whether the specified key is present in the localization storage.
        /// </summary>
        public bool Exists(string key)
        {
            return xmlRoot.Element(key) != null;
        }

        /// <summary>
        /// The localized string for the specified identifier.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // A missing key returns the key itself, so callers always get some text to show.
                XElement element = xmlRoot.Element(key);
                if (element != null)
                    return element.Value;

                return key;
            }
        }

        XDocument xmlDocument;
        XElement xmlRoot;
    }
}
