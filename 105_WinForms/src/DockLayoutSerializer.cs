using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using System.Runtime.Serialization;

using IxvoTran.UI.WinForms;

/// <summary>
/// Serializes a dock layout into XML and rebuilds it. Panels are written recursively, with a type
/// attribute that selects the class created on read. Items read back take their Content and Icon
/// from the live control's item whose Id matches.
/// </summary>
internal sealed class DockLayoutSerializer : LayoutSerializerBase
{
    XDocument xml;
    internal DockControl dockControl;

    readonly int private_version = 1;

    /// <summary>
    /// Collects every item created by ReadItem in this serializer's lifetime. ReadItem adds each
    /// new item here exactly once, before copying content from the live control.
    /// </summary>
    internal ObservableCollection<DockItem> dockItems = new ObservableCollection<DockItem>();

    /// <summary>
    /// The stub control is used in two ways. It is passed to every panel constructor on read, and
    /// it is compared against panels to spot the tabbed document on write.
    /// </summary>
    public DockLayoutSerializer(DockControl stub, int version, XDocument xml)
        : base(stub, version)
    {
        this.xml = xml;
        this.dockControl = stub;
    }

    public DockLayoutSerializer(DockControl stub, XDocument xml)
        : this(stub, DockControl.CurrentVersion, xml)
    {
        this.dockControl = stub;
    }

    #region Serializer

    /// <summary>
    /// Adds new element node to an existing one.
    /// </summary>
    /// <param name="elementName">The name of the new element.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement CreateElement(string elementName, XContainer addTo)
    {
        XElement newElem = new XElement(elementName);
        addTo.Add(newElem);
        return newElem;
    }

    /// <summary>
    /// Adds new element node with defined value to existing one.
    /// </summary>
    /// <param name="elementName">The name of the new element.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    /// <param name="elementValue">The value of the new element.</param>
    public XElement CreateValueElement(
        string elementName, XContainer addTo, string elementValue)
    {
        XElement newElem = new XElement(elementName, elementValue);
        addTo.Add(newElem);
        return newElem;
    }

    /// <summary>
    /// Saves a string value to an Xml container.
    /// </summary>
    /// <param name="value">The string value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteStringElement(string value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, value);
    }

    /// <summary>
    /// Saves a boolean value to an Xml container.
    /// </summary>
    /// <param name="value">The boolean value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteBoolElement(bool value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, Converter.BoolToString(value));
    }

    /// <summary>
    /// Saves an integer value to an Xml container.
    /// </summary>
    /// <param name="value">The integer value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteIntElement(int value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, Converter.IntToString(value));
    }

    /// <summary>
    /// Saves a long integer value to an Xml container.
    /// </summary>
    /// <param name="value">The long integer value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteLongElement(long value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, Converter.LongToString(value));
    }

    /// <summary>
    /// Saves a floating point value to an Xml container.
    /// </summary>
    /// <param name="value">The floating point value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteFloatElement(float value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, Converter.FloatToString(value));
    }

    /// <summary>
    /// Saves a SizeF value to an Xml container.
    /// </summary>
    /// <param name="value">The SizeF value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteSizeFElement(SizeF value, string elementName, XContainer addTo)
    {
        string result =
            Converter.FloatToString(value.Width) + " , " + Converter.FloatToString(value.Height);
        return CreateValueElement(elementName, addTo, result);
    }

    /// <summary>
    /// Saves a Size value to an Xml container.
    /// </summary>
    /// <param name="value">The Size value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteSizeElement(Size value, string elementName, XContainer addTo)
    {
        string result =
            Converter.FloatToString(value.Width) + " , " + Converter.FloatToString(value.Height);
        return CreateValueElement(elementName, addTo, result);
    }

    /// <summary>
    /// Saves a double value to an Xml container.
    /// </summary>
    /// <param name="value">The double value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteDoubleElement(double value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, Converter.DoubleToString(value));
    }

    /// <summary>
    /// Saves a PointF value to an Xml container.
    /// </summary>
    /// <param name="value">The PointF value to be saved.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WritePointFElement(PointF value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, PointFToString(value));
    }

    /// <summary>
    /// Saves a Point value to an Xml container.
    /// </summary>
    /// <param name="value">The Point value to be saved.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WritePointElement(Point value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, PointToString(value));
    }

    private string PointFToString(PointF value)
    {
        string result = Converter.FloatToString(value.X) + " , " + Converter.FloatToString(value.Y);
        return result;
    }

    private string PointToString(Point pt)
    {
        string result = Converter.FloatToString(pt.X) + " , " + Converter.FloatToString(pt.Y);
        return result;
    }

    /// <summary>
    /// Each panel is stored under DockSR.Item plus its zero-based index, for example Item0, Item1.
    /// ReadPanelList reads each child by its own name, so a null entry's unused index does no
    /// harm. A null list writes nothing and returns null.
    /// </summary>
    internal XElement WritePanelList(List<DockPanel> value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement child = CreateElement(elementName, addTo);

        for (int i = 0; i < value.Count; i++)
        {
            WritePanel(value[i], DockSR.Item + i.ToString(), child);
        }

        return child;
    }

    internal List<DockPanel> ReadPanelList(string elementName, XContainer xContainer)
    {
        XElement list = FindElement(xContainer, elementName);
        if (list == null)
            return null;

        List<DockPanel> result = new List<DockPanel>();
        // Each panel is looked up by the name of the child element itself, so gaps in the
        // indexed names written for skipped entries do not shift the lookup.
        foreach (XElement element in list.Elements())
        {
            result.Add(ReadPanel(element.Name.LocalName, list));
        }

        return result;
    }

    /// <summary>
    /// Items are named DockSR.ProxyItem plus a zero-based index. ReadItemList depends on this same
    /// naming.
    /// </summary>
    internal XElement WriteItemList(ObservableCollection<DockItem> value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement child = CreateElement(elementName, addTo);

        for (int i = 0; i < value.Count; i++)
        {
            WriteItem(value[i], DockSR.ProxyItem + i.ToString(), child);
        }

        return child;
    }

    internal ObservableCollection<DockItem> ReadItemList(string elementName, XContainer xContainer)
    {
        XElement list = FindElement(xContainer, elementName);
        if (list == null)
            return null;

        ObservableCollection<DockItem> result = new ObservableCollection<DockItem>();
        int i = 0;
        // Each child only increments the index, and the item is located by its generated name.
        foreach (XElement element in list.Elements())
        {
            result.Add(ReadItem(DockSR.ProxyItem + i.ToString(), list));
            i++;
        }

        return result;
    }

    /// <summary>
    /// Writes one panel and, recursively, its children. The type attribute is chosen by checking
    /// subclasses before base classes. SplitDockPanel and DockContainer are checked before
    /// DockWindow, and a plain DockPanel is the fallback. The order of the element names must match
    /// ReadPanel only by name, not by position.
    /// </summary>
    internal XElement WritePanel(DockPanel value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement child = CreateElement(elementName, addTo);

        //add type attribute
        if (value is SplitDockPanel)
            child.Add(new XAttribute(DockSR.Type, DockSR.SplitType));
        else if (value is DockContainer)
            child.Add(new XAttribute(DockSR.Type, DockSR.FlowType));
        else if (value is DockWindow)
        {
            // A window is marked as the tabbed document only when it is the very instance the
            // control holds as TabbedDocument. On read, that marker makes the rebuilt window the
            // control's active document.
            if (value == dockControl.TabbedDocument)
                child.Add(new XAttribute(DockSR.Type, DockSR.TabbedDocumentType));
            else
                child.Add(new XAttribute(DockSR.Type, DockSR.WindowType));
        }
        else
            child.Add(new XAttribute(DockSR.Type, DockSR.DockPanelType));

        WritePointElement(value.OldLocation, DockSR.OldLocation, child);
        WriteEnumValue(value.ControlPosition, DockSR.ControlPosition, child);
        WriteSizeFElement(value.DockSize, DockSR.DockSize, child);
        WriteSizeElement(value.Size, DockSR.Size, child);
        WriteSizeElement(value.MeasureSize, DockSR.MeasureSize, child);
        WritePointElement(value.MeasureLocation, DockSR.MeasureLocation, child);

        WriteEnumValue(value.DockStyle, DockSR.DockStyle, child);
        WriteEnumValue(value.Dock, DockSR.Dock, child);
        WriteEnumValue(value.OldRootDockStyle, DockSR.OldRootDockStyle, child);
        WriteEnumValue(value.OldDockStyle, DockSR.OldDockStyle, child);
        WriteSizeFElement(value.OldDockSize, DockSR.OldDockSize, child);

        WriteSizeFElement(value.TempSize, DockSR.TempSize, child);
        WriteSizeFElement(value.TempMeasureSize, DockSR.TempMeasureSize, child);

        if (value is SplitDockPanel)
        {
            SplitDockPanel splitter = value as SplitDockPanel;

            WriteEnumValue(splitter.Orientation, DockSR.Orientation, child);
            WriteEnumValue(splitter.FixedPanel, DockSR.FixedPanel, child);
            WritePanel(splitter.Panel1, DockSR.Panel1, child);
            WritePanel(splitter.Panel2, DockSR.Panel2, child);
        }
        else if (value is DockContainer)
        {
            DockContainer dockPanel = value as DockContainer;

            // Children are collected with an "as" cast. Any control that is not a DockPanel
            // becomes a null entry. WritePanel then skips it, so the index for that slot is left
            // unused.
            List<DockPanel> children = new List<DockPanel>();
            for (int i = 0; i < dockPanel.Controls.Count; i++)
            {
                children.Add(dockPanel.Controls[i] as DockPanel);
            }

            WritePanelList(children, DockSR.Items, child);
        }
        else if (value is DockWindow)
        {
            DockWindow win = value as DockWindow;
            WriteItemList(win.Items, DockSR.Items, child);

            WriteIntElement(win.SelectedIndex, DockSR.SelectedIndex, child);
            WriteIntElement(win.HeaderSize, DockSR.HeaderSize, child);
            WriteEnumValue(win.TabAlignment, DockSR.TabAlignment, child);
            WritePointElement(win.Center, DockSR.WindowCenter, child);
        }

        return child;
    }

    /// <summary>
    /// Rebuilds one panel from its element. The type attribute picks the class, and an element with
    /// no attribute or an unknown one becomes a plain DockPanel. Children are built recursively
    /// before they are added to the parent's Controls.
    /// </summary>
    internal DockPanel ReadPanel(string elementName, XContainer xContainer)
    {
        XElement element = FindElement(xContainer, elementName);
        if (element == null)
            return null;

        XAttribute aType = element.Attribute(DockSR.Type);
        string type = string.Empty;
        if (aType != null)
            type = aType.Value;

        DockPanel result = null;

        // WindowType and TabbedDocumentType both create a DockWindow. Only the later branch treats
        // the tabbed document differently.
        if (type == DockSR.SplitType)
            result = new SplitDockPanel(dockControl);
        else if (type == DockSR.FlowType)
            result = new DockContainer(dockControl);
        else if (type == DockSR.WindowType || type == DockSR.TabbedDocumentType)
            result = new DockWindow(dockControl);
        else
            result = new DockPanel(dockControl);

        result.OldLocation =
            ReadPoint(DockSR.OldLocation, element);
        result.ControlPosition =
            (DockControlPosition)ReadEnumValue(DockSR.ControlPosition, element);
        result.DockSize =
            ReadSizeF(DockSR.DockSize, element);
        result.Size =
            ReadSize(DockSR.Size, element);
        result.MeasureSize =
            ReadSize(DockSR.MeasureSize, element);
        result.MeasureLocation =
            ReadPoint(DockSR.MeasureLocation, element);

        result.DockStyle =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.DockStyle, element);
        result.Dock =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.Dock, element);
        result.OldRootDockStyle =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.OldRootDockStyle, element);
        result.OldDockStyle =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.OldDockStyle, element);

        result.OldDockSize =
            ReadSizeF(DockSR.OldDockSize, element);
        result.TempSize =
            ReadSizeF(DockSR.TempSize, element);
        result.TempMeasureSize =
            ReadSizeF(DockSR.TempMeasureSize, element);

        if (type == DockSR.SplitType)
        {
            (result as SplitDockPanel).Orientation =
                (System.Windows.Forms.Orientation)ReadEnumValue(DockSR.Orientation, element);
            (result as SplitDockPanel).FixedPanel =
                (System.Windows.Forms.FixedPanel)ReadEnumValue(DockSR.FixedPanel, element);

            SplitDockPanel cont =
                result as SplitDockPanel;

            // Both halves of the split are read before either is added. Panel1 is added first and
            // Panel2 second, so the Controls order follows the saved order.
            DockPanel panel1 = ReadPanel(DockSR.Panel1, element);
            DockPanel panel2 = ReadPanel(DockSR.Panel2, element);

            cont.Controls.Add(panel1);
            cont.Controls.Add(panel2);
        }
        else if (type == DockSR.FlowType)
        {
            DockContainer cont =
                result as DockContainer;

            // ReadPanelList returns null if the Items element is missing. The loop below assumes
            // the element is present, since WritePanel always writes it for a container.
            List<DockPanel> children = ReadPanelList(DockSR.Items, element);
            for (int i = 0; i < children.Count; i++)
            {
                cont.Controls.Add(children[i]);
            }
        }
        else if (type == DockSR.WindowType || type == DockSR.TabbedDocumentType)
        {
            DockWindow window = result as DockWindow;

            // ReadItemList returns null if Items is missing. WritePanel always writes Items for a
            // window, because win.Items is expected to be non-null.
            ObservableCollection<DockItem> items =
                ReadItemList(DockSR.Items, element);

            for (int i = 0; i < items.Count; i++)
            {
                // Items are added to the window's internal dockItems collection rather than
                // through a public API. This happens before SelectedIndex is set, so the index
                // refers to the items that are already loaded.
                window.dockItems.Add(items[i]);
            }

            window.SelectedIndex = ReadInt(DockSR.SelectedIndex, element);
            window.HeaderSize = ReadInt(DockSR.HeaderSize, element);
            window.TabAlignment =
                (System.Windows.Forms.TabAlignment)ReadEnumValue(DockSR.TabAlignment, element);
            window.Center = ReadPoint(DockSR.WindowCenter, element);

            // When several tabbed-document elements are read, the last one read becomes
            // ActiveDocumentInternal.
            if (type == DockSR.TabbedDocumentType)
                dockControl.ActiveDocumentInternal = result as DockWindow;
        }

        return result;
    }

    /// <summary>
    /// The Id is written twice, once as an attribute and once as a child element. ReadItem reads
    /// only the child element.
    /// </summary>
    internal XElement WriteItem(DockItem value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement child = CreateElement(elementName, addTo);
        child.Add(new XAttribute(DockSR.Id, value.Id));

        WriteStringElement(value.ContentId, DockSR.ContentId, child);
        WriteStringElement(value.Id, DockSR.Id, child);

        WriteEnumValue(value.DockStyle, DockSR.DockStyle, child);
        // WindowMode is stored under the DockSR.WindowState name. ReadItem reads it back under the
        // same name.
        WriteEnumValue(value.WindowMode, DockSR.WindowState, child);
        WriteStringElement(value.Header, DockSR.Header, child);
        WriteSizeElement(value.HeaderPadding, DockSR.HeaderPadding, child);

        WriteEnumValue(value.OldDockStyle, DockSR.OldDockStyle, child);
        WriteEnumValue(value.OldRootDockStyle, DockSR.OldRootDockStyle, child);

        WriteSizeElement(value.Size, DockSR.Size, child);

        return child;
    }

    /// <summary>
    /// Builds a DockItem from the saved element. The item's Content and Icon are not stored in the
    /// XML. They are copied from the first item in dockControl.Items whose Id matches. With no
    /// match, both are left unset.
    /// </summary>
    internal DockItem ReadItem(string elementName, XContainer xContainer)
    {
        XElement element = FindElement(xContainer, elementName);
        if (element == null)
            return null;

        DockItem result = new DockItem();

        result.ContentId =
            ReadString(DockSR.ContentId, element);
        result.Id =
            ReadString(DockSR.Id, element);

        result.DockStyle =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.DockStyle, element);
        result.WindowMode =
            (DockWindowMode)ReadEnumValue(DockSR.WindowState, element);

        result.Header =
            ReadString(DockSR.Header, element);
        result.HeaderPadding =
            ReadSize(DockSR.HeaderPadding, element);

        result.OldDockStyle =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.OldDockStyle, element);
        result.OldRootDockStyle =
            (System.Windows.Forms.DockStyle)ReadEnumValue(DockSR.OldRootDockStyle, element);

        result.Size =
            ReadSize(DockSR.Size, element);

        // The Contains check stops a repeated item from being registered twice. Because the item
        // was just created, it is found only if DockItem equality treats it as equal to an earlier
        // one.
        if (!dockItems.Contains(result))
        {
            dockItems.Add(result);

            for (int i = 0; i < dockControl.Items.Count; i++)
            {
                DockItem item = dockControl.Items[i];
                if (item.Id == result.Id)
                {
                    result.Content = item.Content;
                    result.Icon = item.Icon;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Saves a Brush value to an Xml container.
    /// </summary>
    /// <param name="value">The Brush value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteBrush(Brush value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement brushElem = CreateElement(elementName, addTo);

        if (value is SolidBrush)
        {
            SolidBrush solid = value as SolidBrush;
            brushElem.Add(new XAttribute(DockSR.Type, DockSR.SolidBrushType));

            WriteColor(solid.Color, DockSR.Color, brushElem);
        }
        else if (value is LinearGradientBrush)
        {
            LinearGradientBrush gradient = value as LinearGradientBrush;
            brushElem.Add(new XAttribute(DockSR.Type, DockSR.GradientBrushType));

            // The blend's Positions and Factors go into a DockSR.Blend child element. ReadBrush
            // looks for this same element name.
            if (gradient.Blend != null)
            {
                XElement children = CreateElement(DockSR.Blend, brushElem);
                WriteFloatArray(
                    gradient.Blend.Positions, DockSR.Positions, DockSR.Item, children);
                WriteFloatArray(
                    gradient.Blend.Factors, DockSR.Factors, DockSR.Item, children);
            }

            // LinearColors always holds two entries, the start color and the end color, at indexes
            // 0 and 1.
            WriteColor(gradient.LinearColors[0], DockSR.StartColor, brushElem);
            WriteColor(gradient.LinearColors[1], DockSR.EndColor, brushElem);

            if (gradient.InterpolationColors != null)
            {
                // The interpolation colors are wrapped in an element named DockSR.Positions, which
                // also contains a nested Positions array. ReadBrush relies on this doubled name,
                // reading brushElem → Positions → Positions.
                XElement children = CreateElement(DockSR.Positions, brushElem);
                WriteFloatArray(
                    gradient.InterpolationColors.Positions,
                    DockSR.Positions, DockSR.Item, children);
                WriteColorArray(
                    gradient.InterpolationColors.Colors,
                    DockSR.Colors, DockSR.Color, children);
            }
        }
        else if (value is HatchBrush)
        {
            HatchBrush hatch = value as HatchBrush;
            brushElem.Add(new XAttribute(DockSR.Type, DockSR.HatchBrushType));

            WriteColor(hatch.ForegroundColor, DockSR.ForeColor, brushElem);
            WriteColor(hatch.BackgroundColor, DockSR.BackColor, brushElem);
            WriteEnumValue(hatch.HatchStyle, DockSR.HatchStyle, brushElem);
        }
        else if (value is PathGradientBrush)
        {
            PathGradientBrush gradient = value as PathGradientBrush;
            brushElem.Add(new XAttribute(DockSR.Type, DockSR.PathGradientBrush));

            WritePointFElement(gradient.CenterPoint, DockSR.CenterPoint, brushElem);
            WriteColor(gradient.CenterColor, DockSR.CenterColor, brushElem);

            if (gradient.InterpolationColors != null)
            {
                // For a path gradient, the interpolation colors sit under DockSR.Blend. ReadBrush
                // has no branch for the path gradient type.
                XElement children = CreateElement(DockSR.Blend, brushElem);
                WriteFloatArray(
                    gradient.InterpolationColors.Positions,
                    DockSR.Positions, DockSR.Item, children);
                WriteColorArray(
                    gradient.InterpolationColors.Colors,
                    DockSR.Colors, DockSR.Color, children);
            }
        }

        return brushElem;
    }

    /// <summary>
    /// Saves group of floating point values to an Xml container.
    /// </summary>
    /// <param name="value">The array of floating point values to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteFloatArray(float[] value, string arrayName, string itemName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement parent = CreateElement(arrayName, addTo);

        foreach (float val in value)
        {
            WriteFloatElement(val, itemName, parent);
        }

        return parent;
    }

    /// <summary>
    /// Saves group of color values to an Xml container.
    /// </summary>
    /// <param name="value">The array of colors to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteColorArray(Color[] value, string arrayName, string itemName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement parent = CreateElement(arrayName, addTo);

        foreach (Color val in value)
        {
            WriteColor(val, itemName, parent);
        }

        return parent;
    }

    /// <summary>
    /// Saves a Pen value to an Xml container.
    /// </summary>
    /// <param name="value">The Pen value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WritePen(Pen value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement penElem = CreateElement(elementName, addTo);
        WriteBrush(value.Brush, DockSR.Brush, penElem);
        WriteColor(value.Color, DockSR.Color, penElem);

        WriteFloatArray(value.CompoundArray, DockSR.CompoundArray, DockSR.Item, penElem);
        WriteFloatElement(value.DashOffset, DockSR.DashOffset, penElem);
        WriteFloatArray(value.DashPattern, DockSR.DashPattern, DockSR.Item, penElem);
        WriteEnumValue(value.DashStyle, DockSR.DashStyle, penElem);
        WriteEnumValue(value.LineJoin, DockSR.LineJoin, penElem);
        WriteFloatElement(value.MiterLimit, DockSR.MiterLimit, penElem);
        WriteFloatElement(value.Width, DockSR.Width, penElem);

        return penElem;
    }

    /// <summary>
    /// Saves a DateTime value to an Xml container.
    /// </summary>
    /// <param name="value">The DateTime value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteDateTime(DateTime value, string elementName, XContainer addTo)
    {
        XElement parent = CreateElement(elementName, addTo);
        WriteIntElement(value.Year, DockSR.Year, parent);
        WriteIntElement(value.Month, DockSR.Month, parent);
        WriteIntElement(value.Day, DockSR.Day, parent);
        WriteIntElement(value.Hour, DockSR.Hour, parent);
        WriteIntElement(value.Minute, DockSR.Minute, parent);
        WriteIntElement(value.Second, DockSR.Second, parent);
        WriteIntElement(value.Millisecond, DockSR.Millisecond, parent);
        return parent;
    }

    /// <summary>
    /// Saves a System.Printing.Margins object to an Xml container.
    /// </summary>
    /// <param name="value">The margins value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    internal XElement WriteMargins(Margins value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement parent = CreateElement(elementName, addTo);
        WriteFloatElement(value.Bottom, DockSR.Bottom, parent);
        WriteFloatElement(value.Left, DockSR.Left, parent);
        WriteFloatElement(value.Right, DockSR.Right, parent);
        WriteFloatElement(value.Top, DockSR.Top, parent);
        return parent;
    }

    /// <summary>
    /// Saves a Font value to an Xml container.
    /// </summary>
    /// <param name="value">The Font value to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteFont(Font value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        XElement fontElem = CreateElement(elementName, addTo);
        WriteStringElement(value.Name, DockSR.Name, fontElem);
        WriteFloatElement(value.Size, DockSR.Size, fontElem);
        WriteEnumValue(value.Unit, DockSR.Unit, fontElem);
        WriteBoolElement(value.Bold, DockSR.Bold, fontElem);
        WriteBoolElement(value.Italic, DockSR.Italic, fontElem);
        WriteBoolElement(value.Underline, DockSR.Underline, fontElem);
        WriteBoolElement(value.Strikeout, DockSR.Strikeout, fontElem);
        WriteIntElement(value.GdiCharSet, DockSR.GdiCharSet, fontElem);
        return fontElem;
    }

    /// <summary>
    /// Saves an enumeration value as an integer to an Xml container.
    /// </summary>
    public XElement WriteEnumValue(object value, string elementName, XContainer addTo)
    {
        return WriteIntElement((int)value, elementName, addTo);
    }

    /// <summary>
    /// Saves the contents of a stream as text to an Xml container.
    /// </summary>
    public XElement WriteStream(Stream value, string elementName, XContainer addTo)
    {
        return WriteStringElement(Converter.StreamToBase64(value), elementName, addTo);
    }

    /// <summary>
    /// Saves a Color value to an Xml container.
    /// </summary>
    public XElement WriteColor(Color value, string elementName, XContainer addTo)
    {
        return CreateValueElement(elementName, addTo, Converter.ColorToString(value));
    }

    /// <summary>
    /// Saves an object to an Xml container.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteObject(object value, string elementName, XContainer addTo)
    {
        return WriteObject(value, elementName, addTo, true);
    }

    /// <summary>
    /// Saves a collection of primitive objects to an Xml container.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="addTo">The container to contain the new element.</param>
    public XElement WriteList(IList value, string elementName, XContainer addTo)
    {
        if (value == null)
            return null;

        // The parent element is attached to addTo only after every child has been written.
        XElement parent = new XElement(elementName);

        int index = 1;
        foreach (object item in value)
        {
            WriteObject(item, DockSR.Item + index.ToString(), parent);
            index++;
        }

        addTo.Add(parent);
        return parent;
    }

    #endregion //Serializer

    #region Parser

    /// <summary>
    /// Gets the text value of a string type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>String value of the element's text.</returns>
    public string ReadString(string elementName, XContainer xContainer)
    {
        XElement element = FindElement(xContainer, elementName);
        if (element == null)
            return "";
        return element.Value;
    }

    /// <summary>
    /// Gets the text value of a boolean type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <param name="defaultValue">The value to return if element is not found.</param>
    /// <returns>Boolean value of the element's text.</returns>
    public bool ReadBoolWithDefault(string elementName, XContainer xContainer, bool defaultValue)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return defaultValue;
        return Converter.ParseBool(elem.Value);
    }

    /// <summary>
    /// Gets the text value of a boolean type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Boolean value of the element's text.</returns>
    public bool ReadBool(string elementName, XContainer xContainer)
    {
        return ReadBoolWithDefault(elementName, xContainer, false);
    }

    /// <summary>
    /// Gets the text value of an integer type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Integer value of the element's text. Returns 0 if element is not found.</returns>
    public int ReadInt(string elementName, XContainer xContainer)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return 0;
        return Converter.ParseIntOrDefault(elem.Value, 0);
    }

    /// <summary>
    /// Gets the text value of a long integer type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Long integer value of the element's text. Returns 0 if element is not found.</returns>
    public long ReadLong(string elementName, XContainer xContainer)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return 0;
        return Converter.ParseLong(elem.Value);
    }

    /// <summary>
    /// Gets the text value of a float type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Float value of the element's text. Returns 0 if element is not found.</returns>
    public float ReadFloat(string elementName, XContainer xContainer)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return 0f;
        return Converter.ParseFloat(elem.Value);
    }

    /// <summary>
    /// Gets the text value of a double type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Double value of the element's text. Returns 0 if element is not found.</returns>
    public double ReadDouble(string elementName, XContainer xContainer)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return 0d;
        return Converter.ParseDouble(elem.Value);
    }

    /// <summary>
    /// Gets the text value of a value type in the form "width,height".
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>SizeF value of the element's text. Returns SizeF.Empty if element is not found.</returns>
    public SizeF ReadSizeF(string elementName, XContainer xContainer)
    {
        // This looks the element up directly rather than through FindElement, but the result is
        // the same.
        XElement elem = (XElement)xContainer.Element(elementName);
        if (elem == null)
            return SizeF.Empty;

        string[] values = elem.Value.Split(new char[] { ',' });
        SizeF result = new SizeF();
        result.Width = Converter.ParseFloat(values[0].Trim());
        result.Height = Converter.ParseFloat(values[1].Trim());

        return result;
    }

    /// <summary>
    /// Gets the text value of a value type in the form "width,height".
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Size value of the element's text. Returns Size.Empty if element is not found.</returns>
    public Size ReadSize(string elementName, XContainer xContainer)
    {
        XElement elem = (XElement)xContainer.Element(elementName);
        if (elem == null)
            return Size.Empty;

        string[] values = elem.Value.Split(new char[] { ',' });
        Size result = new Size();
        // Size parts are parsed as float and then truncated, so "12.9" becomes 12.
        // WriteSizeElement writes the int through FloatToString.
        result.Width = (int)Converter.ParseFloat(values[0].Trim());
        result.Height = (int)Converter.ParseFloat(values[1].Trim());

        return result;
    }

    /// <summary>
    /// Gets the text value of a value type in the form "x,y".
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>PointF value of the element's text. Returns PointF.Empty if element is not found.</returns>
    public PointF ReadPointF(string elementName, XContainer xContainer)
    {
        XElement elem = (XElement)xContainer.Element(elementName);
        if (elem == null)
            return PointF.Empty;

        return StringToPointF(elem.Value);
    }

    /// <summary>
    /// Gets the text value of a value type in the form "x,y".
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Point value of the element's text. Returns Point.Empty if element is not found.</returns>
    public Point ReadPoint(string elementName, XContainer xContainer)
    {
        XElement elem = (XElement)xContainer.Element(elementName);
        if (elem == null)
            return Point.Empty;

        return StringToPoint(elem.Value);
    }

    private PointF StringToPointF(string value)
    {
        string[] values = value.Split(new char[] { ',' });
        PointF result = new PointF();
        result.X = Converter.ParseFloat(values[0].Trim());
        result.Y = Converter.ParseFloat(values[1].Trim());

        return result;
    }

    /// <summary>
    /// Point parts are parsed as integers, unlike Size, which goes through float. WritePointElement
    /// writes the coordinates with FloatToString, so Converter.ParseInt must accept that output.
    /// </summary>
    private Point StringToPoint(string value)
    {
        string[] values = value.Split(new char[] { ',' });
        Point result = new Point();
        result.X = Converter.ParseInt(values[0].Trim());
        result.Y = Converter.ParseInt(values[1].Trim());

        return result;
    }

    /// <summary>
    /// Restores a Brush object from an Xml container.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Brush object stored in the element's text.</returns>
    public Brush ReadBrush(string elementName, XContainer xContainer)
    {
        XElement brushElem = FindElement(xContainer, elementName);
        if (brushElem == null)
            return null;

        Brush result = null;
        XAttribute aType = brushElem.Attribute(DockSR.Type);
        string type = string.Empty;
        if (aType != null)
            type = aType.Value;

        if (type == DockSR.SolidBrushType)
        {
            result = new SolidBrush(Color.Empty);
            (result as SolidBrush).Color = ReadColor(DockSR.Color, brushElem);
        }
        else if (type == DockSR.GradientBrushType)
        {
            // The brush is built with a one-unit horizontal line and empty colors as placeholders.
            // The colors are set from the saved values below, but the saved geometry is not
            // restored.
            LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(1, 0), Color.Empty, Color.Empty);

            XElement blend = brushElem.Element(DockSR.Blend);
            if (blend != null)
            {
                float[] positions = ReadFloatArray(
                    DockSR.Positions, DockSR.Item, blend);
                float[] factors = ReadFloatArray(
                    DockSR.Factors, DockSR.Item, blend);
                Blend savedBlend = new Blend();
                savedBlend.Positions = positions;
                savedBlend.Factors = factors;
                brush.Blend = savedBlend;
            }

            brush.LinearColors = new Color[]
            {
                ReadColor(DockSR.StartColor, brushElem),
                ReadColor(DockSR.EndColor, brushElem)
            };

            // This matches the writer's doubled name: the outer Positions element holds the inner
            // Positions array and the Colors array.
            XElement children = brushElem.Element(DockSR.Positions);
            if (children != null)
            {
                float[] positions = ReadFloatArray(
                    DockSR.Positions, DockSR.Item, children);
                Color[] colors = ReadColorArray(
                    DockSR.Colors, DockSR.Color, children);
                ColorBlend colorBlend = new ColorBlend();
                colorBlend.Positions = positions;
                colorBlend.Colors = colors;
                brush.InterpolationColors = colorBlend;
            }

            result = brush;
        }
        else if (type == DockSR.HatchBrushType)
        {
            result = new HatchBrush(HatchStyle.Percent50, Color.Empty);
        }

        return result;
    }

    /// <summary>
    /// Restores an array of floating point values from an Xml container.
    /// </summary>
    /// <param name="arrayName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Array of floating point values stored in the element's text.</returns>
    public float[] ReadFloatArray(string arrayName, string itemName, XContainer xContainer)
    {
        // Only children named itemName are collected, so other elements inside the array are
        // ignored. A missing array element returns null rather than an empty array.
        XElement parent = FindElement(xContainer, arrayName);
        if (parent == null)
            return null;

        IEnumerable<XElement> children = parent.Elements(itemName);
        List<float> result = new List<float>();
        foreach (XElement child in children)
        {
            result.Add(Converter.ParseFloat(child.Value));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Restores an array of color values from an Xml container.
    /// </summary>
    /// <param name="arrayName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Array of color values stored in the element's text.</returns>
    public Color[] ReadColorArray(string arrayName, string itemName, XContainer xContainer)
    {
        XElement parent = FindElement(xContainer, arrayName);
        if (parent == null)
            return null;

        IEnumerable<XElement> children = parent.Elements(itemName);
        List<Color> result = new List<Color>();
        foreach (XElement child in children)
        {
            result.Add(Converter.ParseColor(child.Value));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Restores a Pen object from an Xml container.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Pen object stored in the element's text.</returns>
    public Pen ReadPen(string elementName, XContainer xContainer)
    {
        XElement penElem = FindElement(xContainer, elementName);
        if (penElem == null)
            return null;

        Pen pen = new Pen(Color.Empty);
        pen.Brush = ReadBrush(DockSR.Brush, penElem);
        pen.Color = ReadColor(DockSR.Color, penElem);

        pen.CompoundArray = ReadFloatArray(
            DockSR.CompoundArray, DockSR.Item, penElem);
        pen.DashOffset = ReadFloat(DockSR.DashOffset, penElem);
        pen.DashPattern = ReadFloatArray(
            DockSR.DashPattern, DockSR.Item, penElem);

        // A missing element reads back as 0 through ReadEnumValue.
        pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)
            ReadEnumValue(DockSR.DashStyle, penElem);
        pen.LineJoin = (System.Drawing.Drawing2D.LineJoin)
            ReadEnumValue(DockSR.LineJoin, penElem);

        pen.MiterLimit = ReadFloat(DockSR.MiterLimit, penElem);
        pen.Width = ReadFloat(DockSR.Width, penElem);

        return pen;
    }

    /// <summary>
    /// Restores a DateTime object from an Xml container.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>DateTime value stored in the element's text.</returns>
    public DateTime ReadDateTime(string elementName, XContainer xContainer)
    {
        XElement timeElem = FindElement(xContainer, elementName);
        if (timeElem == null)
            return DateTime.MinValue;
        int year = ReadInt(DockSR.Year, timeElem);
        int month = ReadInt(DockSR.Month, timeElem);
        int day = ReadInt(DockSR.Day, timeElem);
        int hour = ReadInt(DockSR.Hour, timeElem);
        int minute = ReadInt(DockSR.Minute, timeElem);
        int second = ReadInt(DockSR.Second, timeElem);
        int millisecond = ReadInt(DockSR.Millisecond, timeElem);
        return new DateTime(year, month, day, hour, minute, second, millisecond);
    }

    /// <summary>
    /// Restores a Font object from an Xml container.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>Font value stored in the element's text.</returns>
    public Font ReadFont(string elementName, XContainer xContainer)
    {
        XElement fontElem = FindElement(xContainer, elementName);
        if (fontElem == null)
            return null;

        string name = ReadString(DockSR.Name, fontElem);
        float size = ReadFloat(DockSR.Size, fontElem);
        GraphicsUnit unit = (GraphicsUnit)ReadEnumValue(DockSR.Unit, fontElem);
        bool bold = ReadBool(DockSR.Bold, fontElem);
        bool italic = ReadBool(DockSR.Italic, fontElem);
        bool underline = ReadBool(DockSR.Underline, fontElem);
        bool strikeout = ReadBool(DockSR.Strikeout, fontElem);
        byte charset = (byte)ReadInt(DockSR.GdiCharSet, fontElem);

        FontStyle style = FontStyle.Regular;
        if (bold)
            style |= FontStyle.Bold;
        if (italic)
            style |= FontStyle.Italic;
        if (underline)
            style |= FontStyle.Underline;
        if (strikeout)
            style |= FontStyle.Strikeout;

        return new Font(name, size, style, unit, charset);
    }

    /// <summary>
    /// Returns a boxed int. Callers cast it to their enum type, which works because an enum can be
    /// unboxed from its underlying int type. A missing element gives 0.
    /// </summary>
    public object ReadEnumValue(string elementName, XContainer xContainer)
    {
        return ReadInt(elementName, xContainer);
    }

    /// <summary>
    /// Restores a stream from an Xml container.
    /// </summary>
    /// <param name="elementName">Name of the element containing the stream data.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>The restored stream.</returns>
    public Stream ReadStream(string elementName, XContainer xContainer)
    {
        return Converter.Base64ToStream(ReadString(elementName, xContainer));
    }

    /// <summary>
    /// Gets the value of a Color type element.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>A Color object representing the element's value.</returns>
    public Color ReadColor(string elementName, XContainer xContainer)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return Color.Black;
        return Converter.ParseColor(elem.Value);
    }

    /// <summary>
    /// Restores the value of an element of any type.
    /// </summary>
    /// <param name="elementName">Name of the element.</param>
    /// <param name="xContainer">The Xml container holding the element.</param>
    /// <returns>An object representing the value of the element.</returns>
    public object ReadObject(string elementName, XContainer xContainer)
    {
        XElement elem = FindElement(xContainer, elementName);
        if (elem == null)
            return null;

        int type = 0;

        if (elem.Attribute(DockSR.Type) != null)
            type = Converter.ParseInt(elem.Attribute(DockSR.Type).Value);

        if (type == 0)
        {
            string typeDescr = ReadString(elementName, xContainer);
            // The text is split at the first ':' only, so converted text that contains colons
            // stays whole. If there is no ':' part, typeParts[1] is out of range.
            string[] typeParts =
                typeDescr.Split(new char[] { ':' }, 2, StringSplitOptions.None);

            // Every loaded assembly is searched for the full type name, and the first match wins.
            // If no assembly has the type, the method falls through and returns null.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Type valueType = null;
            foreach (Assembly assem in assemblies)
            {
                valueType = assem.GetType(typeParts[0], false);
                if (valueType != null)
                    break;
            }
            if (valueType != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(valueType);
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                    return converter.ConvertFrom(typeParts[1]);
            }
        }

        if (type == 1)
            return ReadString(elementName, xContainer);
        if (type == 2)
            return ReadBool(elementName, xContainer);
        if (type == 3)
            return ReadDouble(elementName, xContainer);
        if (type == 4)
            return ReadInt(elementName, xContainer);
        if (type == 5)
            return ReadLong(elementName, xContainer);
        if (type == 6)
            return ReadFloat(elementName, xContainer);

        return null;
    }

    #endregion //Parser

    #region Utilities

    /// <summary>
    /// Finds element by name.
    /// </summary>
    /// <param name="xContainer">The XContainer that contains the element.</param>
    /// <param name="elementName">The name of the element to find.</param>
    public static XElement FindElement(XContainer xContainer, string elementName)
    {
        return xContainer.Element(elementName);
    }

    /// <summary>
    /// Checks whether the collection contains nested lists.
    /// </summary>
    /// <param name="value">The target collection.</param>
    /// <returns>True, if any item of the collection is a list.</returns>
    internal bool ContainsNestedList(IList value)
    {
        foreach (object item in value)
        {
            if (item is IList)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Checks whether all items of the nested lists represent dates.
    /// </summary>
    internal bool IsDateTimeList(IList value)
    {
        if (value.Count == 0)
            return false;

        if (HasNestedLevels(value))
            return false;

        foreach (IList list in value)
        {
            if (list == null)
                return false;
            else
            {
                foreach (object indexerStringObject in list)
                {
                    if (indexerStringObject == null)
                        return false;

                    if (indexerStringObject is DateTime)
                        continue;

                    Nullable<DateTime> indexer = ParseDateTime(indexerStringObject);
                    if (!indexer.HasValue)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true only when all inner lists are empty. The name says otherwise, but this is what
    /// the code does.
    /// </summary>
    private bool HasNestedLevels(IList value)
    {
        foreach (IList list in value)
        {
            if (list.Count > 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Converts the object to DateTime.
    /// </summary>
    /// <returns>Nullable DateTime, representing the object.</returns>
    internal Nullable<DateTime> ParseDateTime(object indexerStringObject)
    {
        TypeConverter cv = TypeDescriptor.GetConverter(DateTime.Now);

        if (indexerStringObject is DateTime)
            return (DateTime)indexerStringObject;

        if (indexerStringObject != null)
        {
            DateTime tryParseDate;
            if (DateTime.TryParse(
                indexerStringObject.ToString(),
                CultureInfo.InvariantCulture,
                DateTimeStyles.AllowWhiteSpaces,
                out tryParseDate))
                return tryParseDate;
        }

        if (indexerStringObject is ValueType)
            return null;

        string indexerString = Convert.ToString(
            indexerStringObject, CultureInfo.InvariantCulture);

        DateTime parsedIndexer = DateTime.MinValue;
        if (!DateTime.TryParse(
            indexerString,
            CultureInfo.InvariantCulture,
            DateTimeStyles.AllowWhiteSpaces,
            out parsedIndexer))
            return null;

        return parsedIndexer;
    }

    #endregion //Utilities

    #region WriteObject

    /// <summary>
    /// Saves a value to an Xml container and stores its kind in the type attribute.
    /// </summary>
    private XElement WriteObject(
        object value, string elementName, XContainer addTo, bool serializeAsString)
    {
        if (value == null)
            return null;

        int type = 0;

        XElement result = null;
        string strValue = value as string;
        if (strValue != null)
        {
            type = 1;
            result = WriteStringElement(strValue, elementName, addTo);
        }
        else if (value is bool)
        {
            type = 2;
            result = WriteBoolElement((bool)value, elementName, addTo);
        }
        else if (value is double)
        {
            type = 3;
            result = WriteDoubleElement((double)value, elementName, addTo);
        }
        else if (value is int)
        {
            type = 4;
            result = WriteIntElement((int)value, elementName, addTo);
        }
        else if (value is long)
        {
            type = 5;
            result = WriteLongElement((long)value, elementName, addTo);
        }
        else if (value is float)
        {
            type = 6;
            result = WriteFloatElement((float)value, elementName, addTo);
        }
        else
        {
            type = 0;
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            if (converter != null && converter.CanConvertTo(typeof(string)))
            {
                string conversion = string.Format("{0}:{1}", value.GetType().FullName,
                    (converter.ConvertTo(value, typeof(string)) as string));
                result = WriteStringElement(conversion, elementName, addTo);
            }
            else if (serializeAsString)
            {
                throw new SerializationException();
            }
        }

        // The type attribute is added after the element is created, so every element written here
        // carries its code, including 0 for converter output.
        if (result != null)
            result.Add(new XAttribute(DockSR.Type, Converter.IntToString(type)));

        return result;
    }

    #endregion

    public XDocument XmlDocument
    {
        get { return this.xml; }
    }

    public int ClassVersion
    {
        get { return this.private_version; }
    }
}
