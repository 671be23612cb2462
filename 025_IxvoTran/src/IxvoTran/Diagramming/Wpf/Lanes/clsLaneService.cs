using System;
using System.Collections;
using System.Windows;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
    /// <summary>
    /// Represents a header of a particular diagram item in a lane.
    /// </summary>
    public class Header : TextPresenter, InplaceEditable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Header"/> class.
        /// </summary>
        public Header()
            : this("")
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Header"/> class.
        /// </summary>
        /// <param name="title">The title to display.</param>
        public Header(string title) : base(true)
        {
            parent = null;
            subHeaders = new HeaderCollection(this);
            width = 0;
            height = 0;
            resizeType = ResizeType.Proportional;
            this.Text= title;
            rotateTitle = false;

            // Null means no title format or font is kept for this header.
            titleFormat = null;
            titleColor = Colors.Black;
            titleFont = null;

            style = new Style();
            style.Changed += OnStyleChanged;
        }

        Rect inplaceEditBounds;
        Header parent;
        HeaderCollection subHeaders;
        double width;
        double height;
        ResizeType resizeType;
        bool rotateTitle;
        StringFormat titleFormat;
        Font titleFont;
        System.Windows.Media.Color titleColor;
        Style style;


        #region Styles
        /// <summary>
        /// Style to apply to the header background.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set
            {
                // A null style is rejected. Setting the same instance again changes nothing and
                // raises no dirty notification.
                if (value == null)
                    throw new ArgumentNullException(ResourceStrings.GetString(7778));

                if (style == value)
                    return;

                // The handler is moved from the old style to the new one, so changes to a replaced
                // style no longer mark this header dirty.
                style.Changed -= OnStyleChanged;
                style = value;
                style.Changed += OnStyleChanged;

                StyleChanged();
            }
        }

        void OnStyleChanged(object sender, EventArgs e)
        {
            StyleChanged();
        }

        void StyleChanged()
        {
            NotifyDirty(this);
        }
        #endregion


        #region TextAttributes
        /// <summary>
        /// Gets the parent text attributes.
        /// </summary>
        /// <value>
        /// The parent text attributes.
        /// </value>
        internal override ITextAttributes ParentTextAttributes
        {
            get { return parent; }
        }
        #endregion


        #region InplaceEditable
        /// <summary>
        /// Retrieves the text the control is going to display in the inplace editor.
        /// </summary>
        /// <returns>The edited text.</returns>
        string InplaceEditable.GetTextToEdit()
        {
            return Title;
        }

        /// <summary>
        /// Assigns the text entered in the inplace editor.
        /// </summary>
        /// <param name="text">The new text.</param>
        void InplaceEditable.SetEditedText(string text)
        {
            Title = text;
        }

        /// <summary>
        /// Retrieves the area where the editor should be displayed.
        /// </summary>
        /// <param name="mousePosition">The position of the mouse when the control has been clicked.</param>
        /// <returns>An area in the diagram.</returns>
        Rect InplaceEditable.GetEditRect(Point mousePosition)
        {
            return InplaceEditBounds;
        }

        /// <summary>
        /// Gets the rectangle which defines the inplace editor bounds.
        /// </summary>
        internal Rect InplaceEditBounds
        {
            get { return inplaceEditBounds; }
            set { inplaceEditBounds = value; }
        }

        /// <summary>
        /// Retrieves the diagram item associated with the object being edited.
        /// </summary>
        /// <returns>A diagram item.</returns>
        DiagramItem InplaceEditable.GetDiagramItem()
        {
            return null;
        }
        #endregion


        #region Persistence
        internal void WriteXml(XmlElement el, XmlPersistContext context)
        {
            context.WriteFloat(width, "Width", el);
            context.WriteFloat(height, "Height", el);
            context.WriteEnum(resizeType, "ResizeType", el);
            context.WriteString(Title, "Title", el);
            context.WriteBool(rotateTitle, "RotateTitle", el);

            context.WriteStringFormat(titleFormat, "TitleFormat", el);
            context.WriteColor(titleColor, "TitleColor", el);
            context.WriteFont(titleFont, "TitleFont", el);

            // save Style
            XmlElement styleElement = context.AddChildElement("Style", el);
            style.SaveToXml(styleElement, context);

            // save sub headers
            XmlElement childsElement = context.AddChildElement("SubHeaders", el);
            subHeaders.WriteXml(childsElement, context);
        }

        /// <summary>
        /// Fields are written directly here, so no resize distribution or notification runs. The
        /// OnTitle*Changed calls then bring the text properties into line with the loaded format
        /// and font.
        /// </summary>
        internal void ReadXml(XmlElement el, XmlPersistContext context)
        {
            width = context.ReadFloat("Width", el);
            height = context.ReadFloat("Height", el);
            resizeType = (ResizeType)context.ReadEnum("ResizeType", el);
            Title = context.ReadString("Title", el);
            rotateTitle = context.ReadBool("RotateTitle", el);
            titleFormat = context.ReadStringFormat("TitleFormat", el);
            OnTitleFormatChanged(titleFormat);
            // Goes through the property so that TextBrush is updated too.
            TitleColor = context.ReadColor("TitleColor", el);
            titleFont = context.ReadFont("TitleFont", el);
            OnTitleFontChanged(titleFont);
            
            // load Style
            XmlElement styleEl = el.SelectSingleNode("Style") as XmlElement;
            // SelectSingleNode returns null when the child element is missing, and that null is
            // passed on as it is.
            style.LoadFromXml(styleEl, context);

            // load sub headers
            XmlElement childsEl = el.SelectSingleNode("SubHeaders") as XmlElement;
            subHeaders.ReadXml(childsEl, context);
        }

        /// <summary>
        /// Saves this header to a JsonObject.
        /// </summary>
        /// <param name="obj">JsonObject representing this lane item.</param>
        /// <param name="context">Helper class for persisting references and resources.</param>
        protected internal virtual void SaveToJson(
        IxvoTran.Json.Wpf.JsonObject obj,
        JsonPersistContext context)
        {
            obj.Add("Width", this.Width);
            obj.Add("Height", this.Height);
            obj.Add("ResizeType", context.WriteEnum(this.ResizeType));
            obj.Add("Title", this.Title);
            obj.Add("RotateTitle", this.RotateTitle);

            obj.Add("TitleColor", context.WriteColor(this.titleColor));
            if (titleFont != null)
                obj.Add("TitleFont", context.WriteFont(titleFont));
            
            IxvoTran.Json.Wpf.JsonObject styleObj = new IxvoTran.Json.Wpf.JsonObject();
            this.Style.SaveToJson(styleObj, context);
            obj.Add("Style", styleObj);

            // Always written as false. The selection state is not saved.
            obj.Add("IsSelected", false);

            SaveTextAttributes(obj, context);

            // Adds a "SubHeaders" entry to this same object.
            SubHeaders.SaveToJson(obj, context);
        }

        /// <summary>
        /// Loads this header from a JsonObject.
        /// </summary>
        /// <param name="obj">JsonObject representing this lane item.</param>
        /// <param name="context">Helper class for persisting references and resources.</param>
        protected internal virtual void LoadFromJson(
            IxvoTran.Json.Wpf.JsonObject obj,
            JsonPersistContext context)
        {
            // Sizes go through the setters, which clamp them and raise notifications. SubHeaders
            // are loaded last, so these sizes are applied while the header still has no children
            // and nothing is spread.
            if (obj.GetValue("Width") != null)
            {
                Width = (float)obj["Width"];
            }
            if (obj.GetValue("Height") != null)
                Height = (float)obj["Height"];
            if (obj.GetValue("ResizeType") != null)
                this.ResizeType = (ResizeType)context.ReadEnum(obj["ResizeType"]);
            if (obj.GetValue("Title") != null)
                Title = (string)obj["Title"];
            if (obj.GetValue("RotateTitle") != null)
                RotateTitle = (bool)obj["RotateTitle"];

            if (obj.GetValue("TitleColor") != null)
            TitleColor = context.ReadColor(obj["TitleColor"]);
            if (obj.GetValue("TitleFont") != null)
                titleFont = context.ReadFont((IxvoTran.Json.Wpf.JsonObject)obj["TitleFont"]);
            // Runs even when TitleFont is absent. It then reapplies whatever titleFont already
            // holds, which is null for a new header and clears the font properties.
            OnTitleFontChanged(titleFont);

            if (obj.GetValue("Style") != null)
                this.Style.LoadFromJson((IxvoTran.Json.Wpf.JsonObject)obj["Style"], context);

            LoadTextAttributes(obj, context);

            if (obj.GetValue("SubHeaders") != null)
            {
                SubHeaders.LoadFromJson(obj, context);
            }
        }
        #endregion


        #region ReflectiveAccess
        internal virtual void SetLinkedField(int number, object value)
        {
            switch (number)
            {
                case 1: parent = value as Header; break;
                case 2: subHeaders = value as HeaderCollection; break;
                // Same handler rewiring as the Style setter. A value that is not a Style leaves
                // style null, and the next line then throws.
                case 3: style.Changed -= OnStyleChanged; style = value as Style; style.Changed += OnStyleChanged;  break;
            }
        }
        #endregion



        /// <summary>
        /// Determines if a header is parent or ancestor to this header.
        /// </summary>
        /// <param name="header">A header object</param>
        /// <returns>A value indicating whether the found header is parent or ancestor to this header.</returns>
        internal bool IsDescendantOf(Header header)
        {
            // The walk ends where the parent is null, so passing null returns true for any header.
            if (header == parent)
                return true;
            else if (parent == null)
                return false;

            return parent.IsDescendantOf(header);
        }

        internal void SetParent(Header value)
        {
            this.parent = value;
        }

        internal void SetBaseWidth(double value)
        {
            this.width = value;
        }

        internal void SetBaseHeight(double value)
        {
            this.height = value;
        }


        // recalculate the header subsize after the parent header size has been modified
        // the last element is used to extend the parent vertically or horizontally
        private void CalcRowHederSubSize(double oldValue, double newValue)
        {
            if (subHeaders.Count == 0)
                return;

            int numProportional = 0;
            double subWidth = 0;

            foreach (Header h in subHeaders)
            {
                if (h.ResizeType == ResizeType.Proportional)
                {
                    numProportional++;
                    subWidth += h.Width;
                }
            }

            double minSize = MinSize;

            // width growes
            if (oldValue < newValue)
            {
                if (numProportional > 0)
                {
                    // grow proportional

                    double delta = newValue - oldValue;
                    foreach (Header h in subHeaders)
                    {
                        if (h.ResizeType == ResizeType.Proportional)
                            h.SetWidth(h.Width + delta * h.Width / subWidth);
                    }
                }
                else
                {
                    // grow the last
                    Header lastheader = subHeaders[subHeaders.Count - 1];
                    lastheader.SetWidth(lastheader.Width + newValue - oldValue);

                    return;
                }
            }

            // width shrinks
            else
            {
                double rest = 0;

                if (numProportional > 0)
                {
                    // shrink proportional
                    double delta = oldValue - newValue;
                    foreach (Header h in subHeaders)
                    {
                        if (h.ResizeType == ResizeType.Proportional)
                        {
                            double newheaderwidth = h.Width - delta * h.Width / subWidth;
                            if (newheaderwidth < minSize)
                            {
                                rest += minSize - newheaderwidth;
                                newheaderwidth = minSize;
                            }
                            h.SetWidth(newheaderwidth);
                        }
                    }
                }
                else
                {
                    // shrink from the last
                    rest = oldValue - newValue;
                }

                // Any rest is taken from Fixed children, scanning from the last until none is left,
                // and each is kept at MinSize or more. If there are no Fixed children, rest is simply
                // not applied.
                if (rest > 0)
                {
                    // remove rest from parent header non proportional from the last
                    for (int i = subHeaders.Count - 1; i >= 0 && rest > 0; i--)
                    {
                        Header lastheader = subHeaders[i];
                        if (lastheader.ResizeType == ResizeType.Fixed)
                        {
                            double adjustedWidth = lastheader.Width - rest;

                            if (adjustedWidth < minSize)
                                adjustedWidth = minSize;

                            rest = adjustedWidth - (lastheader.Width - rest);
                            lastheader.SetWidth(adjustedWidth);
                        }
                    }
                }
            }
        }

        // recalculate the header subsize after the parent header size has been modified
        // the last element is used to extend the parent vertically or horizontally
        private void CalcColumnHederSubSize(double oldValue, double newValue)
        {
            if (subHeaders.Count == 0)
                return;

            int numProportional = 0;
            double subHeight = 0;

            foreach (Header h in subHeaders)
            {
                if (h.ResizeType == ResizeType.Proportional)
                {
                    numProportional++;
                    subHeight += h.Height;
                }
            }

            double minSize = MinSize;

            // Height growes
            if (oldValue < newValue)
            {
                if (numProportional > 0)
                {
                    // grow proportional

                    double delta = newValue - oldValue;
                    foreach (Header h in subHeaders)
                    {
                        if (h.ResizeType == ResizeType.Proportional)
                            h.SetHeight(h.Height + delta * h.Height / subHeight);
                    }
                }
                else
                {
                    // grow the last
                    Header lastheader = subHeaders[subHeaders.Count - 1];
                    lastheader.SetHeight(lastheader.Height + newValue - oldValue);

                    return;
                }
            }

            // Height shrinks
            else
            {
                double rest = 0;

                if (numProportional > 0)
                {
                    // shrink proportional
                    double delta = oldValue - newValue;
                    foreach (Header h in subHeaders)
                    {
                        if (h.ResizeType == ResizeType.Proportional)
                        {
                            double newheaderheight = h.Height - delta * h.Height / subHeight;
                            if (newheaderheight < minSize)
                            {
                                rest += minSize - newheaderheight;
                                newheaderheight = minSize;
                            }
                            h.SetHeight(newheaderheight);
                        }
                    }
                }
                else
                {
                    // shrink from the last
                    rest = oldValue - newValue;
                }

                if (rest > 0)
                {
                    // remove rest from parent header non proportional from the last
                    for (int i = subHeaders.Count - 1; i >= 0 && rest > 0; i--)
                    {
                        Header lastheader = subHeaders[i];
                        if (lastheader.ResizeType == ResizeType.Fixed)
                        {
                            double adjustedHeight = lastheader.Height - rest;

                            if (adjustedHeight < minSize)
                                adjustedHeight = minSize;

                            rest = adjustedHeight - (lastheader.Height - rest);
                            lastheader.SetHeight(adjustedHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Headers under a column header never go below MinSize, and all others never go below 0.
        /// The early return compares with the stored field, not with the summed Width.
        /// </summary>
        private void SetWidth(double value)
        {
            if (IsColumnHeader)
            {
                if (value < MinSize)
                    value = MinSize;
            }
            else if (value < 0)
                value = 0;

            if (width == value)
                return;

            double oldWidth = width;
            if (subHeaders.Count == 0)
            {
                width = value;
                NotifyWidthChanged(this, oldWidth);
                return;
            }

            // Read before the field is overwritten, because Width can fall back to the stored
            // field. The old and new totals passed on are what the children are resized by.
            double oldTotalWidth = Width;
            width = value;

            // Only headers under a column header push a width change down into their children.
            // Headers under a row header keep their children as they are and only report the
            // change.
            if (IsColumnHeader)
                CalcRowHederSubSize(oldTotalWidth, width);

            if (IsRowHeader)
                NotifyWidthChanged(this, oldWidth);
        }

        /// <summary>
        /// Mirrors SetWidth: headers under a row header never go below MinSize, and only they push
        /// a height change down into their children.
        /// </summary>
        private void SetHeight(double value)
        {
            if (IsRowHeader)
            {
                if (value < MinSize)
                    value = MinSize;
            }
            else if (value < 0)
                value = 0;

            if (height == value)
                return;

            double oldHeight = height;
            if (subHeaders.Count == 0)
            {
                height = value;
                NotifyHeightChanged(this, oldHeight);
                return;
            }

            double oldTotalHeight = Height;
            height = value;

            if (IsRowHeader)
                CalcColumnHederSubSize(oldTotalHeight, height);

            if (IsColumnHeader)
                NotifyHeightChanged(this, oldHeight);
        }

        /// <summary>
        /// Only leaves are raised. A parent's total follows from its children through Width. The
        /// field is written directly, so no clamping or notification takes place.
        /// </summary>
        internal void EnsureMinWidth(double width)
        {
            if (subHeaders.Count != 0)
            {
                foreach (Header h in subHeaders)
                    h.EnsureMinWidth(width);
            }
            else
            {
                if (this.width < width)
                    this.width = width;
            }
        }

        internal void EnsureMinHeight(double height)
        {
            if (subHeaders.Count != 0)
            {
                foreach (Header h in subHeaders)
                    h.EnsureMinHeight(height);
            }
            else
            {
                if (this.height < height)
                    this.height = height;
            }

        }

        /// <summary>
        /// The own field is zeroed directly. The children go through the Width setter, so they are
        /// clamped, push the change into their own children and raise notifications.
        /// </summary>
        internal void ResetWidth()
        {
            this.width = 0;
            foreach (Header h in subHeaders) {
                h.Width = 0;
            }
        }

        internal void ResetHeight()
        {
            this.height = 0;
            foreach (Header h in subHeaders)
            {
                h.Height = 0;
            }
        }

        /// <summary>
        /// Every notification is passed up the parent chain unchanged. A header with no parent
        /// drops it here unless a derived type overrides the method.
        /// </summary>
        internal virtual void NotifyAdded(Header header) 
        {
            if (parent != null)
            {
                parent.NotifyAdded(header);
            }
        }
        internal virtual void NotifyRemoved(Header header) 
        {
            if (parent != null)
            {
                parent.NotifyRemoved(header);
            }
        }
        internal virtual void NotifyResized(Header header) 
        {
            if (parent != null)
            {
                parent.NotifyResized(header);
            }
        }
        internal virtual void NotifyWidthChanged(Header header, double oldWidth) 
        {
            if (parent != null)
            {
                parent.NotifyWidthChanged(header, oldWidth);
            }
        }

        internal virtual void NotifyHeightChanged(Header header, double oldHeight) 
        {
            if (parent != null)
            {
                parent.NotifyHeightChanged(header, oldHeight);
            }
        }

        internal virtual void NotifyDirty(Header header) 
        {
            if (parent != null)
            {
                Parent.NotifyDirty(header);
            }
        }

        /// <summary>
        /// Sets the dirty flag of the diagram.
        /// </summary>
        protected override void SetDiagramDirty()
        {
            base.SetDiagramDirty();

            NotifyDirty(this);
        }

        /// <summary>
        /// Called when header's text property has changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnTextAttributeChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnTextAttributeChanged(e);

            // Keeps titleColor in step with TextBrush. A brush that is not a solid color is
            // recorded as Transparent.
            if ((e.Property == TextBrushProperty))
            {
                SolidColorBrush brush = e.NewValue as SolidColorBrush;
                if(brush != null)
                    this.titleColor = brush.Color;
                else
                    this.titleColor = Colors.Transparent;
            }

            if ((e.Property == TextAlignmentProperty) ||
                (e.Property == TextVerticalAlignmentProperty) ||
                (e.Property == TextWrappingProperty) ||
                (e.Property == TextTrimmingProperty))
            {
                // titleFormat is rebuilt from scratch whenever any of these four properties has a
                // local value, and becomes null when none has. Justify is written as Near, and
                // only NoWrap sets a wrapping flag.
                if (ReadLocalValue(TextAlignmentProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(TextVerticalAlignmentProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(TextWrappingProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(TextTrimmingProperty) != DependencyProperty.UnsetValue)
                {
                    titleFormat = new StringFormat();

                    if (ReadLocalValue(TextAlignmentProperty) != DependencyProperty.UnsetValue)
                    {
                        switch (TextAlignment)
                        {
                            case System.Windows.TextAlignment.Left: titleFormat.Alignment = StringAlignment.Near; break;
                            case System.Windows.TextAlignment.Right: titleFormat.Alignment = StringAlignment.Far; break;
                            case System.Windows.TextAlignment.Center: titleFormat.Alignment = StringAlignment.Center; break;
                            case System.Windows.TextAlignment.Justify: titleFormat.Alignment = StringAlignment.Near; break;
                        }
                    }

                    if (ReadLocalValue(TextVerticalAlignmentProperty) != DependencyProperty.UnsetValue)
                    {
                        switch (TextVerticalAlignment)
                        {
                            case AlignmentY.Top: titleFormat.LineAlignment = StringAlignment.Near; break;
                            case AlignmentY.Center: titleFormat.LineAlignment = StringAlignment.Center; break;
                            case AlignmentY.Bottom: titleFormat.LineAlignment = StringAlignment.Far; break;
                        }
                    }

                    if (ReadLocalValue(TextWrappingProperty) != DependencyProperty.UnsetValue)
                    {
                        if (TextWrapping == System.Windows.TextWrapping.NoWrap)
                            titleFormat.FormatFlags = StringFormatFlags.NoWrap;
                    }

                    if (ReadLocalValue(TextTrimmingProperty) != DependencyProperty.UnsetValue)
                    {
                        switch (TextTrimming)
                        {
                            case System.Windows.TextTrimming.None: titleFormat.Trimming = StringTrimming.None; break;
                            case System.Windows.TextTrimming.CharacterEllipsis: titleFormat.Trimming = StringTrimming.EllipsisCharacter; break;
                            case System.Windows.TextTrimming.WordEllipsis: titleFormat.Trimming = StringTrimming.EllipsisWord; break;
                        }
                    }
                }
                else
                    titleFormat = null;
            }

            if ((e.Property == FontFamilyProperty) ||
                (e.Property == FontSizeProperty) ||
                (e.Property == FontStretchProperty) ||
                (e.Property == FontStyleProperty) ||
                (e.Property == FontWeightProperty))
            {
                // titleFont is rebuilt from the family and size, and gets style, weight and
                // decorations only when those have local values. When none of the listed
                // properties has a local value it becomes null.
                if (ReadLocalValue(FontFamilyProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(FontSizeProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(FontStretchProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(FontStyleProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(FontWeightProperty) != DependencyProperty.UnsetValue ||
                    ReadLocalValue(TextDecorationsProperty) != DependencyProperty.UnsetValue)
                {
                    titleFont = new Font(FontFamily.Source, FontSize);
                    
                    if (ReadLocalValue(FontStyleProperty) != DependencyProperty.UnsetValue)
                        titleFont.Style = FontStyle;

                    if (ReadLocalValue(FontWeightProperty) != DependencyProperty.UnsetValue)
                        titleFont.Weight = FontWeight;

                    if (ReadLocalValue(TextDecorationsProperty) != DependencyProperty.UnsetValue)
                        titleFont.Decorations = TextDecorations;
                }
                else
                    titleFont = null;
            }
        }


        #region properties
        /// <summary>
        /// Gets the parent header object.
        /// </summary>
        internal Header Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Gets a collection with the child headers.
        /// </summary>
        public HeaderCollection SubHeaders
        {
            get { return subHeaders; }
        }

        /// <summary>
        /// Counts the leaves under this header, with a leaf counting as 1. Example: two children,
        /// one with three leaves and one leaf itself, give 4.
        /// </summary>
        internal int DeepChildCount
        {
            get 
            {
                if (subHeaders.Count == 0)
                    return 1;

                int count = 0;
                foreach (Header h in subHeaders)
                    count += h.DeepChildCount;
                return count;
            }
        }

        /// <summary>
        /// Gets or sets the width of the header.
        /// </summary>
        public double Width
        {
            // For a leaf, and for any header under a row header, the stored width is the width.
            // Otherwise the width is the sum of the child widths, falling back to the stored width
            // when that sum is 0. Example: children of 40 and 60 give 100, whatever the stored
            // value is.
            get
            {
                if (subHeaders.Count == 0)
                    return width;

                if (IsRowHeader) return width;

                double retWidth = 0;
                foreach (Header h in subHeaders)
                    retWidth += h.Width;

                if (retWidth == 0)
                    return width;
                return retWidth;
            }

            // NotifyResized is raised even when SetWidth returned early because nothing changed.
            set
            {
                SetWidth(value);

                NotifyResized(this);
            }
        }

        /// <summary>
        /// Gets or sets the height of the header.
        /// </summary>
        public double Height
        {
            // Mirrors Width with the roles swapped: headers under a column header keep their
            // stored height, and the others sum their children. Example: children of 25 and 35
            // give 60, or the stored height if both are 0.
            get
            {
                if (subHeaders.Count == 0)
                    return height;

                if (IsColumnHeader) return height;

                double retHeight = 0;
                foreach (Header h in subHeaders)
                    retHeight += h.Height;

                if (retHeight == 0)
                    return height;
                return retHeight;
            }

            // NotifyResized is raised even when SetHeight returned early because nothing changed.
            set
            {
                SetHeight(value);

                NotifyResized(this);
            }
        }

        /// <summary>
        /// Gets or sets how the header is resized when its parent header is resized.
        /// </summary>
        public ResizeType ResizeType
        {
            get { return resizeType; }
            // Unlike the other setters, a change here raises no dirty notification.
            set
            {
                if (resizeType == value)
                    return;

                resizeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the header.
        /// </summary>
        public String Title
        {
            get { return this.Text; }
            set
            {
                if (Title == value)
                    return;

                this.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to position the header title text vertically or horizontally.
        /// </summary>
        public bool RotateTitle
        {
            get { return rotateTitle; }
            set
            {
                if (rotateTitle == value)
                    return;

                rotateTitle = value;
                NotifyDirty(this);
            }
        }

        /// <summary>
        /// Gets or sets the StringFormat object used for rendering the text,
        /// on the header.
        /// </summary>
        public StringFormat TitleFormat
        {
            get { return titleFormat; }
            set
            {
                if (titleFormat == value)
                    return;

                titleFormat = value;
                OnTitleFormatChanged(titleFormat);

                NotifyDirty(this);
            }
        }

        /// <summary>
        /// Null removes the local alignment, trimming and wrapping values instead of writing
        /// defaults.
        /// </summary>
        void OnTitleFormatChanged(StringFormat format)
        {
            if (format != null)
                TextPresenter.UpdateTextAttributes(this, format);
            else
            {
                ClearValue(TextAlignmentProperty);
                ClearValue(TextVerticalAlignmentProperty);
                ClearValue(TextTrimmingProperty);
                ClearValue(TextWrappingProperty);
            }
        }

        /// <summary>
        /// Gets or sets the font used for rendering the text,
        /// on the header.
        /// </summary>
        public Font TitleFont
        {
            get { return titleFont; }
            set
            {
                if (titleFont == value)
                    return;

                titleFont = value;
                OnTitleFontChanged(titleFont);

                NotifyDirty(this);
            }
        }

        /// <summary>
        /// Null removes all local font values.
        /// </summary>
        void OnTitleFontChanged(Font font)
        {
            if (font != null)
                TextPresenter.UpdateTextAttributes(this, font);
            else
            {
                ClearValue(FontFamilyProperty);
                ClearValue(FontSizeProperty);
                ClearValue(FontStretchProperty);
                ClearValue(FontStyleProperty);
                ClearValue(FontWeightProperty);
                ClearValue(TextDecorationsProperty);
            }
        }

        /// <summary>
        /// Gets or sets the color which should be used in rendering the
        /// title of the header.
        /// </summary>
        public System.Windows.Media.Color TitleColor
        {
            get { return titleColor; }
            set
            {
                if (titleColor == value)
                    return;

                titleColor = value;
                // Setting TextBrush raises OnTextAttributeChanged, which writes the same color
                // back into titleColor.
                TextBrush = new SolidColorBrush(titleColor);
            }
        }

        /// <summary>
        /// Determines if this is column header.
        /// </summary>
        /// <remarks>
        /// Column header are headers which are associated with
        /// child headers that align diagram item columns.
        /// </remarks>
        public virtual bool IsColumnHeader
        {
            // A header with no parent reports false unless a derived type overrides this. Nested
            // headers take the answer from the top of their chain.
            get { return parent != null && parent.IsColumnHeader; }
        }

        /// <summary>
        /// Determines if this is row header.
        /// </summary>
        /// <remarks>
        /// Row header are headers which are associated with
        /// child headers that align diagram item rows.
        /// </remarks>
        public virtual bool IsRowHeader
        {
            // As with IsColumnHeader, the answer comes from the top of the parent chain and is
            // false for a header with no parent.
            get { return parent != null && parent.IsRowHeader; }
        }

        internal virtual double MinSize 
        {
            get
            {
                // MinSize is inherited from the top of the chain. A header with no parent uses 0
                // unless a derived type overrides this.
                if (parent != null)
                    return parent.MinSize;

                return 0;
            }
        }

        #endregion

    }



    /// <summary>
    /// Represents a set of headers.
    /// </summary>
    /// <remarks>
    /// This class represents a collection of <see cref="Header"/> objects.
    /// It inherits <see cref="CollectionBase"/> and implements standart list
    /// functionality to list manipulation.
    /// </remarks>
    public class HeaderCollection : CollectionBase
    {
        /// <summary>
        /// Initializes a new instance of the HeaderCollection class.
        /// </summary>
        internal HeaderCollection() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HeaderCollection class.
        /// for the specified field and parent lane headers.
        /// </summary>
        internal HeaderCollection(Header header)
        {
            parent = header;
        }

        Header parent;

        #region Persistence
        internal void WriteXml(XmlElement xe, XmlPersistContext context)
        {
            foreach (Header header in InnerList)
            {
                XmlElement ve = context.AddChildElement("Header", xe);
                header.WriteXml(ve, context);
            }
        }

        /// <summary>
        /// Existing entries are dropped without NotifyRemoved and without resetting their parent.
        /// Each new header is read before it is added, so notifications raised while it loads stop
        /// at that header.
        /// </summary>
        internal void ReadXml(XmlElement xe, XmlPersistContext context)
        {
            InnerList.Clear();

            XmlNodeList nodes = xe.SelectNodes("Header");
            foreach (XmlElement child in nodes)
            {
                Header h = new Header();
                h.ReadXml(child, context);
                Add(h);
            }
        }

        internal void SaveToJson(IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context)
        {
            ArrayList chArray = new ArrayList();
            foreach (Header header in InnerList)
            {
                IxvoTran.Json.Wpf.JsonObject headerJson = new IxvoTran.Json.Wpf.JsonObject();
                header.SaveToJson(headerJson, context);
                chArray.Add(headerJson);
            }
            obj.Add("SubHeaders", new IxvoTran.Json.Wpf.JsonValue(chArray));
        }

        internal void LoadFromJson(IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context)
        {
            // Unlike ReadXml, headers go straight into InnerList after SetParent. No cycle check
            // runs and NotifyAdded is not raised.
            InnerList.Clear();

            if (obj.GetValue("SubHeaders") != null)
            {
                foreach (IxvoTran.Json.Wpf.JsonObject o in 
                    obj["SubHeaders"].ToArrayList())
                {
                    Header h = new Header();
                    h.LoadFromJson(o, context);
                    h.SetParent(parent);
                    InnerList.Add(h);
                }
            }
        }
        #endregion

        internal void SetItemAt(int index, object value)
        {
            // Index -1 replaces the owner. Other indices write the list directly, without parent
            // changes or notifications.
            if (index == -1)
            {
                parent = value as Header;
                return;
            }
            InnerList[index] = value;
        }

        void OnHeaderMoved(Header header)
        {
            parent.NotifyAdded(header);
        }

        void OnHeaderRemoved(Header header)
        {
            parent.NotifyRemoved(header);
        }

        /// <summary>
        /// Adds a new header to the end of this collection.
        /// </summary>
        /// <param name="header">The header object to add.</param>
        /// <returns>
        /// The position into which the new header was inserted.
        /// </returns>
        public int Add(Header header)
        {
            // A header must be detached from any other collection first. The walk then rejects
            // this header if it is the owner or any of the owner's ancestors, which would form a
            // cycle.
            if (header.Parent != null)
                throw new InvalidOperationException("New header already contained into other header");

            Header p = parent;
            while (p != null)
            {
                if (header == p)
                    throw new InvalidOperationException("Can't add header to self sub headers");

                p = p.Parent;
            }

            // The parent is set before the header is listed, so the NotifyAdded raised next
            // already sees it as attached.
            header.SetParent(parent);

            int ret = InnerList.Add(header);
            OnHeaderMoved(header);
            return ret;
        }

        /// <summary>
        /// Inserts a new header at the specified position.
        /// </summary>
        /// <param name="index">The index where to insert the header.</param>
        /// <param name="header">The header object to add.</param>
        public void Insert(int index, Header header)
        {
            if (header.Parent != null)
                throw new InvalidOperationException("Can't insert already added header");

            Header p = parent;
            while (p != null)
            {
                if (header == p)
                    throw new InvalidOperationException("Can't add header to self sub headers");

                p = p.Parent;
            }

            header.SetParent(parent);
            InnerList.Insert(index, header);
            OnHeaderMoved(header);
        }

        /// <summary>
        /// Removes a specific header from this collection.
        /// </summary>
        /// <param name="header">The header object to remove.</param>
        public void Remove(Header header)
        {
            // A header owned elsewhere is ignored. NotifyRemoved is raised while the header is
            // still attached and listed.
            if(header.Parent != parent)
                return;

            OnHeaderRemoved(header);
            header.SetParent(null);
            InnerList.Remove(header);
        }

        /// <summary>
        /// Removes the header at the specified position from this collection.
        /// </summary>
        /// <param name="index">The position of the header to remove.</param>
        public new void RemoveAt(int index)
        {
            Header h = InnerList[index] as Header;
            OnHeaderRemoved(h);
            h.SetParent(null);
            InnerList.RemoveAt(index);
        }

        /// <summary>
        /// Removes all header from this collection.
        /// </summary>
        public new void Clear()
        {
            while (Count > 0)
                RemoveAt(0);
        }

        /// <summary>
        /// Returns the position of a header in this collection.
        /// </summary>
        /// <param name="header">The header to locate.</param>
        /// <returns>
        /// The zero-based index of the specified header in this collection,
        /// if the item is found; otherwise, -1.
        /// </returns>
        public int IndexOf(Header header)
        {
            // The parent check answers headers from other owners without scanning the list.
            if (header.Parent != parent)
                return -1;
            return InnerList.IndexOf(header);
        }

        /// <summary>
        /// Determines whether a specific header is in this collection.
        /// </summary>
        /// <param name="header">The header to search for.</param>
        /// <returns>
        /// <b>true</b> if the specified header is found in the collection;
        /// otherwise, <b>false</b>.
        /// </returns>
        public bool Contains(Header header)
        {
            if (header.Parent != parent)
                return false;
            return InnerList.Contains(header);
        }

        /// <summary>
        /// Gets or sets the header at a specified position in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to set.</param>
        /// <returns>
        /// The header at the specified position in this collection.
        /// </returns>
        public Header this[int index]
        {
            get { return InnerList[index] as Header; }

            set 
            {
                // A header already in this collection, including the one at this index, is
                // attached and is rejected. The replaced header is notified and detached before
                // the new one is attached.
                if (value.Parent != null)
                    throw new InvalidOperationException("Can't insert already added header");

                Header p = parent;
                while (p != null)
                {
                    if (value == p)
                        throw new InvalidOperationException("Can't add header to self sub headers");

                    p = p.Parent;
                }

                Header oldheader = InnerList[index] as Header;
                OnHeaderRemoved(oldheader);
                oldheader.SetParent(null);
                
                value.SetParent(parent);

                InnerList[index] = value;
                OnHeaderMoved(value);
            }
        }
    }
}
