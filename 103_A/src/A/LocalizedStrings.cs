/*
 * Loads an XML string table and pushes its texts into WPF controls when they load. Load must run
 * before any attached control raises Loaded and before the indexer or Contains is used, since all
 * of them read root. Attach subscribes a one-time handler that finds the element named after the
 * control and applies a window title from it. ApplyStrings then matches each child element's local
 * name to a named element inside the control and sets its text, header, content, tooltip or grid
 * column header.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;
using IxvoTran.Spreadsheet.Wpf;
using Windows = System.Windows;
using System.Windows.Controls;

namespace A
{
    /* Strings are localizable texts that are loaded from XML files. This class
     * wraps the XLinq XDocument object for easy indexing and usage. Strings are
     * assigned to controls at runtime. */
    internal class LocalizedStrings
    {
        private XDocument document;
        private XElement root;

        public LocalizedStrings()
        {
        }

        public void Load(Stream stream)
        {
            document = XDocument.Load(XmlReader.Create(stream));
            // XDocument.Element returns the top element only when its name equals ERZ.U(260);
            // otherwise root is null.
            root = document.Element(ERZ.U(260));
        }

        public void Load(string path)
        {
            document = XDocument.Load(path);
            root = document.Element(ERZ.U(260));
        }

        public void Attach(System.Windows.Controls.Control control)
        {
            // A handler is added on each call, and each one applies strings on a single Loaded
            // event.
            control.Loaded += new RoutedEventHandler(OnControlLoaded);
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Control control = e.OriginalSource as System.Windows.Controls.Control;
            // Unsubscribing here means the strings are applied only on the first Loaded. A control
            // that is unloaded and loaded again keeps its texts without re-reading the XML.
            control.Loaded -= new RoutedEventHandler(OnControlLoaded);

            string name = control.Name;
            XElement element = root.Element(name);
            // A control with no matching element is left untouched.
            if (element == null)
                return;

            XElement title = element.Element(ERZ.U(13388));
            // The ERZ.U(13388) child is used only as a window title and only when the control is a
            // Window. ApplyStrings skips it.
            if (title != null && control is System.Windows.Window)
                ((System.Windows.Window)control).Title = title.Value;

            ApplyStrings(control, element);
        }

        private void ApplyStrings(System.Windows.Controls.Control control, XElement element)
        {
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name == ERZ.U(13388))
                    continue; // processed above

                // FindName searches the control's namescope. When nothing is found, the child name
                // is tried below as a tooltip key or a list column key instead.
                DependencyObject target = control.FindName(name) as DependencyObject;

                if (target != null)
                {
                    System.Windows.Controls.TextBlock textBlock = target as System.Windows.Controls.TextBlock;
                    if (textBlock != null)
                    {
                        textBlock.Text = child.Value;
                        continue;
                    }

                    System.Windows.Controls.UserControl userControl = target as System.Windows.Controls.UserControl;
                    if (userControl != null)
                    {
                        // Recursing with the child element lets its own children name elements
                        // inside the user control. This check must come before the ContentControl
                        // check, because UserControl derives from ContentControl.
                        ApplyStrings(userControl, child);
                        continue;
                    }

                    // Checked before ContentControl for the same reason, so headered controls get
                    // their Header set rather than their Content replaced.
                    HeaderedContentControl headered = target as HeaderedContentControl;
                    if (headered != null)
                    {
                        headered.Header = child.Value;
                        continue;
                    }

                    ContentControl content = target as ContentControl;
                    if (content != null)
                    {
                        content.Content = child.Value;
                        continue;
                    }
                }
                else if (name.EndsWith(ERZ.U(42785)))
                {
                    // The text before the first dot names the element that receives the tooltip.
                    name = name.Substring(0, name.IndexOf('.'));
                    target = control.FindName(name) as DependencyObject;
                    if (target != null)
                        ToolTipService.SetToolTip(target, child.Value);
                }
                else if (name.Contains(ERZ.U(2936)))
                {
                    // Split at the first dot: the part before it names a ListView, and the part
                    // after it names the column.
                    int dot = name.IndexOf('.');
                    string controlName = name.Substring(0, dot);
                    string partName = name.Substring(dot + 1);

                    object found = control.FindName(controlName);
                    System.Windows.Controls.ListView listView = found as System.Windows.Controls.ListView;
                    if (listView != null)
                    {
                        if (partName.StartsWith(ERZ.U(42802)))
                        {
                            System.Windows.Controls.GridView gridView = listView.View as System.Windows.Controls.GridView;
                            if (gridView != null)
                            {
                                string number = partName.Substring(ERZ.U(42802).Length);
                                int columnIndex;
                                if (int.TryParse(number, out columnIndex))
                                {
                                    // Column numbers in the XML are 1-based, so a suffix of 3
                                    // after the ERZ.U(42802) prefix targets Columns[2]. Zero,
                                    // negative, out-of-range and non-numeric suffixes are ignored.
                                    columnIndex--;
                                    if (columnIndex >= 0)
                                    {
                                        if (columnIndex < gridView.Columns.Count)
                                        {
                                            System.Windows.Controls.GridViewColumn column = gridView.Columns[columnIndex];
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
        }

        public bool Contains(string key)
        {
            return root.Element(key) != null;
        }

        public string this[string key]
        {
            get
            {
                var element = root.Element(key);
                if (element != null)
                    return element.Value;
                // A missing key returns the key itself, so callers always get text to show even
                // when no entry exists.
                return key;
            }
        }
    }
}
