/*
 * Edits a set of nullable font settings (name, size, bold, italic, underline, strikeout, color)
 * through linked text boxes, list boxes, check boxes and a color combo box, with a live preview
 * label. Initialize must run first: it fills the lists and keeps one FontSettings as the original
 * and a second as the working copy that edits write to and that the public getters read. Picking a
 * list entry copies its text into the matching text box, and that text box's TextChanged handler
 * parses the text, syncs the list selection, updates the working copy and redraws the preview. The
 * working copy's change events are re-raised as this control's SettingsChanged, and the updating
 * flag silences handlers while code fills controls itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

[ToolboxItem(false)]
internal partial class FontPicker : UserControl
{
    /// <summary>
    /// Pairs an installed font family with a style to draw it in; these are the items of the family
    /// list box.
    /// </summary>
    private class FontFaceItem
    {
        private FontFamily fontFamily;
        private FontStyle fontStyle;

        public FontFaceItem(FontFamily fontFamily, FontStyle fontStyle)
        {
            Family = fontFamily;
            Style = fontStyle;
        }

        public FontFamily Family
        {
            get { return this.fontFamily; }
            set { this.fontFamily = value; }
        }

        public FontStyle Style
        {
            get { return this.fontStyle; }
            set { this.fontStyle = value; }
        }

        /// <summary>
        /// The list box shows this text and fontFamilyListBox.Text returns it, which is what
        /// fontFamilyListBox_SelectedIndexChanged copies into the name text box.
        /// </summary>
        public override string ToString()
        {
            return this.Family.Name;
        }

        /// <summary>
        /// Equality by family and style lets Items.Contains and SelectedItem match an item found by
        /// a separate search of the list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var font = obj as FontFaceItem;
            if (font == null)
                return false;

            return Family.Equals(font.Family) && Style.Equals(font.Style);
        }

        /// <summary>
        /// XOR of both hashes keeps equal items hashing alike, as Equals requires.
        /// </summary>
        public override int GetHashCode()
        {
            return Family.GetHashCode() ^ Style.GetHashCode();
        }

        public Font CreateFont(Graphics g, out bool invalid)
        {
            return CreateFont(g, out invalid, this.Style);
        }

        /// <summary>
        /// Builds a 15-pixel font of this family, by name, in the given style, used to draw and
        /// measure list entries; it sets invalid to false and the caller disposes the font.
        /// </summary>
        public Font CreateFont(Graphics g, out bool invalid, FontStyle fontStyle)
        {
            var font = new Font(this.Family.Name, 15, fontStyle, GraphicsUnit.Pixel);
            invalid = false;
            return font;
        }
    }

    /// <summary>
    /// Holds one set of font settings where null in any field means not set; each setter raises
    /// SettingsChanged only when the value really changes.
    /// </summary>
    private class FontSettings
    {
        private string fontName;
        private double? fontSize;
        private bool? fontBold;
        private bool? fontItalic;
        private bool? fontUnderline;
        private bool? fontStrikeout;
        private Color? textColor;

        /// <summary>
        /// Starts from the values of the spreadsheet default style.
        /// </summary>
        public FontSettings() : this(IxvoTran.Spreadsheet.Style.DefaultStyle.FontName, IxvoTran.Spreadsheet.Style.DefaultStyle.FontSize, IxvoTran.Spreadsheet.Style.DefaultStyle.FontBold, IxvoTran.Spreadsheet.Style.DefaultStyle.FontItalic, IxvoTran.Spreadsheet.Style.DefaultStyle.FontUnderline, IxvoTran.Spreadsheet.Style.DefaultStyle.FontStrikeout, IxvoTran.Spreadsheet.Style.DefaultStyle.TextColor)
        {
        }

        public FontSettings(string fontName, double? fontSize, bool? fontBold, bool? fontItalic, bool? fontUnderline, bool? fontStrikeout, Color? textColor)
        {
            this.fontName = fontName == null ? null : fontName;
            this.fontSize = fontSize;
            this.fontBold = fontBold;
            this.fontItalic = fontItalic;
            this.fontUnderline = fontUnderline;
            this.fontStrikeout = fontStrikeout;
            this.textColor = textColor;
        }

        /// <summary>
        /// Comparing first means assigning the same value, including null over null, raises no
        /// event.
        /// </summary>
        public string FontName
        {
            get { return this.fontName; }
            set
            {
                if (this.fontName == value)
                    return;

                var oldValue = this.fontName;
                this.fontName = value;
                OnChanged("FontName", oldValue, fontName);
            }
        }

        public double? FontSize
        {
            get { return this.fontSize; }
            set
            {
                if (this.fontSize == value)
                    return;

                var oldValue = this.fontSize;
                this.fontSize = value;
                OnChanged("FontSize", oldValue, fontSize);
            }
        }

        public bool? Bold
        {
            get { return this.fontBold; }
            set
            {
                if (this.fontBold == value)
                    return;

                var oldValue = this.fontBold;
                this.fontBold = value;
                // The event reports this property as "FontBold", not by the property name; Italic,
                // Underline and Strikeout use the same "Font" prefix.
                OnChanged("FontBold", oldValue, fontBold);
            }
        }

        public bool? Italic
        {
            get { return this.fontItalic; }
            set
            {
                if (this.fontItalic == value)
                    return;

                var oldValue = this.fontItalic;
                this.fontItalic = value;
                OnChanged("FontItalic", oldValue, fontItalic);
            }
        }

        public bool? Underline
        {
            get { return this.fontUnderline; }
            set
            {
                if (this.fontUnderline == value)
                    return;

                var oldValue = this.fontUnderline;
                this.fontUnderline = value;
                OnChanged("FontUnderline", oldValue, fontUnderline);
            }
        }

        public bool? Strikeout
        {
            get { return this.fontStrikeout; }
            set
            {
                if (this.fontStrikeout == value)
                    return;

                var oldValue = this.fontStrikeout;
                this.fontStrikeout = value;
                OnChanged("FontStrikeout", oldValue, fontStrikeout);
            }
        }

        public Color? TextColor
        {
            get { return this.textColor; }
            set
            {
                if (this.textColor == value)
                    return;

                var oldValue = this.textColor;
                this.textColor = value;
                // TextColor changes are reported under the name "FontColor".
                OnChanged("FontColor", oldValue, textColor);
            }
        }

        /// <summary>
        /// Old and new values are boxed, so a nullable with no value arrives as null.
        /// </summary>
        private void OnChanged(string property, object oldValue, object newValue)
        {
            this.OnChanged(new StyleChangedEventArgs(property, oldValue, newValue));
        }

        protected void OnChanged(StyleChangedEventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this, e);
        }

        public event EventHandler<StyleChangedEventArgs> SettingsChanged;
    }

    /// <summary>
    /// Original settings passed to Initialize; only RestoreOriginal reads them, to rebuild the
    /// working copy.
    /// </summary>
    private FontSettings style;
    private FontSettings styleClone;       // Cloned style that will be updated
    /// <summary>
    /// True while code fills controls itself; handlers that check it return early, so those fills
    /// neither write back to styleClone nor recurse.
    /// </summary>
    private bool updating;
    private bool autoCompleteSelected;

    public FontPicker()
    {
        InitializeComponent();
    }

    /// <summary>
    /// These getters read styleClone, so they return the edited values and throw a
    /// NullReferenceException if Initialize has not run yet.
    /// </summary>
    public string FontName
    {
        get { return this.styleClone.FontName; }
    }

    public double? FontSize
    {
        get { return this.styleClone.FontSize; }
    }

    public bool? Bold
    {
        get { return this.styleClone.Bold; }
    }

    public bool? Italic
    {
        get { return this.styleClone.Italic; }
    }

    public bool? Underline
    {
        get { return this.styleClone.Underline; }
    }

    public bool? Strikeout
    {
        get { return this.styleClone.Strikeout; }
    }

    public Color? TextColor
    {
        get { return this.styleClone.TextColor; }
    }

    /// <summary>
    /// Replaces the working copy with a fresh one built from the original values and refills the
    /// controls, discarding edits; does nothing before Initialize.
    /// </summary>
    internal void RestoreOriginal()
    {
        if (this.style == null)
            return;

        this.updating = true;
        this.styleClone = new FontSettings(this.style.FontName, this.style.FontSize, this.style.Bold, this.style.Italic, this.style.Underline, this.style.Strikeout, this.style.TextColor);
        // The new copy needs its own subscription, or later edits would no longer reach
        // SettingsChanged.
        this.styleClone.SettingsChanged += styleClone_SettingsChanged;
        // FillFontStyles must run before UpdateControl so the style list holds the family's faces
        // when UpdateControl selects one.
        this.FillFontStyles();
        this.UpdateControl();
        this.updating = false;
    }
    
    internal void Initialize(string fontName, double? fontSize, bool? fontBold, bool? fontItalic, bool? fontUnderline, bool? fontStrikeout, Color? fontColor)
    {
        // The color is replaced by the result of FormatHelpers.NearestKnownColor before both
        // copies are built, so original and working copy hold the same value.
        if (fontColor.HasValue)
            fontColor = FormatHelpers.NearestKnownColor(fontColor.Value);

        this.style = new FontSettings(fontName, fontSize, fontBold, fontItalic, fontUnderline, fontStrikeout, fontColor);
        this.styleClone = new FontSettings(fontName, fontSize, fontBold, fontItalic, fontUnderline, fontStrikeout, fontColor);
        this.styleClone.SettingsChanged += styleClone_SettingsChanged;
        // Set after styleClone exists but before the lists get data sources, since binding and
        // selection changes raise the SelectedIndexChanged handlers.
        this.updating = true;

        // Only families with a Regular face are listed. Enum.GetValues returns FontStyle values
        // sorted by value, so Regular (0) comes first and, being available for every listed
        // family, is the style each item gets.
        var fontFamilies = FontFamily.Families.Cast<FontFamily>()
            .Where(ff => ff.IsStyleAvailable(FontStyle.Regular))
            .Select(ff =>
            {
                var style = Enum.GetValues(typeof(FontStyle)).OfType<FontStyle>().Where(st => ff.IsStyleAvailable(st)).FirstOrDefault();
                return new FontFaceItem(ff, style);
            });
        this.fontFamilyListBox.DataSource = fontFamilies.ToList();

        // OwnerDrawVariable makes the list raise MeasureItem and DrawItem, so each family name can
        // be drawn in its own face.
        this.fontFamilyListBox.DrawMode = DrawMode.OwnerDrawVariable;
        this.fontFamilyListBox.ItemHeight = 20;
        this.fontFamilyListBox.SelectedIndex = -1;
        this.fontFamilyListBox.DrawItem += fontFamilyListBox_DrawItem;
        this.fontFamilyListBox.MeasureItem += fontFamilyListBox_MeasureItem;

        this.fontStyleListBox.DrawMode = DrawMode.OwnerDrawVariable;
        this.fontStyleListBox.ItemHeight = 20;
        this.fontStyleListBox.SelectedIndex = -1;
        this.fontStyleListBox.DrawItem += fontStyleListBox_DrawItem;
        this.fontStyleListBox.MeasureItem += fontStyleListBox_MeasureItem;
        // Reads styleClone.FontName against the family list, so that list must already be filled.
        this.FillFontStyles();

        // Preset sizes in points; a typed size outside this list is still accepted and only clears
        // the list selection.
        this.fontSizeListBox.DataSource = new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72};
        this.fontSizeListBox.SelectedIndex = -1;

        // Names come from the filled family list, so autocomplete offers exactly the listed
        // families.
        var fontNameAutoCompleteMode = new AutoCompleteStringCollection();
        fontNameAutoCompleteMode.AddRange(this.fontFamilyListBox.Items.OfType<FontFaceItem>().Select(font => font.Family.Name).ToArray());
        this.fontNameTextBox.AutoCompleteCustomSource = fontNameAutoCompleteMode;

        // TextChanged and PreviewKeyDown are wired here, after the lists are filled, rather than
        // in the designer.
        this.fontNameTextBox.TextChanged += fontNameTextBox_TextChanged;
        this.fontStyleTextBox.TextChanged += fontStyleTextBox_TextChanged;
        this.fontSizeTextBox.TextChanged += fontSizeTextBox_TextChanged;

        this.fontNameTextBox.PreviewKeyDown += fontNameTextBox_PreviewKeyDown;
        this.fontStyleTextBox.PreviewKeyDown += fontStyleTextBox_PreviewKeyDown;
        this.fontSizeTextBox.PreviewKeyDown += fontSizeTextBox_PreviewKeyDown;

        // Color.Empty comes first so index 0 means no color; Union also drops any repeated color.
        var colors = (new[] {Color.Empty}).Union(Enum.GetValues(typeof(KnownColor)).OfType<KnownColor>().Select(c => Color.FromKnownColor(c)));
        this.foreColorComboBox.DataSource = colors.ToList();
        this.foreColorComboBox.DrawMode = DrawMode.OwnerDrawFixed;
        this.foreColorComboBox.ItemHeight = 20;
        this.foreColorComboBox.DrawItem += foreColorComboBox_DrawItem;
        // This is the second handler on SelectedIndexChanged; the designer already wires
        // UpdatePreview.
        this.foreColorComboBox.SelectedIndexChanged += foreColorComboBox_SelectedIndexChanged;

        this.fontStrikeoutCheckBox.CheckStateChanged += fontStrikeoutCheckBox_CheckStateChanged;
        this.fontUnderlineCheckBox.CheckStateChanged += fontUnderlineCheckBox_CheckStateChanged;

        // Runs while updating is still true, so text assignments inside it do not trigger the
        // TextChanged handlers; UpdateControl calls UpdatePreview itself.
        UpdateControl();
        this.updating = false;
    }

    /// <summary>
    /// Pushes styleClone into every control: list selections, text boxes, check boxes and color,
    /// then the preview.
    /// </summary>
    private void UpdateControl()
    {
        // The name match ignores case; a name not among the listed families leaves no family
        // selected.
        this.fontFamilyListBox.SelectedItem = string.IsNullOrEmpty(styleClone.FontName) ? null : this.fontFamilyListBox.Items.OfType<FontFaceItem>().Where(font => font.Family.Name.ToLowerInvariant() == styleClone.FontName.ToLowerInvariant()).FirstOrDefault();

        // Combines Bold and Italic into one FontStyle that stays null when neither is true. E.g.
        // Bold true and Italic null gives Bold; both true gives Bold | Italic.
        FontStyle? fontStyle = null;
        if (styleClone.Bold == true)
            fontStyle = FontStyle.Bold;
        if (styleClone.Italic == true)
            fontStyle = fontStyle == null ? FontStyle.Italic : fontStyle | FontStyle.Italic;

        // Only a face the current family offers is selected; when both flags are false Regular is
        // selected instead, and otherwise the style selection is left as it is.
        if (fontStyle != null && this.fontStyleListBox.Items.Contains(fontStyle.Value))
            this.fontStyleListBox.SelectedItem = fontStyle.Value;
        else if (styleClone.Bold == false && styleClone.Italic == false && this.fontStyleListBox.Items.Contains(FontStyle.Regular))
            this.fontStyleListBox.SelectedItem = FontStyle.Regular;

        // The list holds ints, so the size is cast before the lookup.
        if (styleClone.FontSize.HasValue)
            if (this.fontSizeListBox.Items.Contains((int)styleClone.FontSize))
                this.fontSizeListBox.SelectedItem = (int)styleClone.FontSize;

        this.fontNameTextBox.Text = styleClone.FontName;
        // With both flags false the text is "Regular"; with neither true but one null it is empty,
        // meaning not set; otherwise FontStyle.ToString gives text such as "Bold, Italic", which
        // Enum.Parse reads back.
        this.fontStyleTextBox.Text = fontStyle == null ? (styleClone.Bold == false && styleClone.Italic == false ? "Regular" : "") : fontStyle.ToString();
        this.fontSizeTextBox.Text = styleClone.FontSize.HasValue ? styleClone.FontSize.ToString() : "";
        this.fontUnderlineCheckBox.CheckState = FormatHelpers.ToCheckState(styleClone.Underline);
        this.fontStrikeoutCheckBox.CheckState = FormatHelpers.ToCheckState(styleClone.Strikeout);
        // A null color selects Color.Empty, the first combo entry.
        this.foreColorComboBox.SelectedItem = styleClone.TextColor == null ? Color.Empty : styleClone.TextColor.Value;
        UpdatePreview();
    }

    /// <summary>
    /// User informed textboxes of keyboard press events in case they are to 
    /// select by arrow up and down if pressed
    /// </summary>
    /// <param name="textBox">Textbox affected</param>
    /// <param name="results">List box whose selection is moved</param>
    /// <param name="keyData">Key data</param>
    private void UpdateListboxSelection(TextBox textBox, ListBox results, Keys keyData)
    {
        // Only arrow keys move the list; other keys reach the text box as usual.
        if (keyData != Keys.Down && keyData != Keys.Up)
            return;

        // Down stops at the last item and Up at the first; from no selection (-1) either key
        // selects index 0. The change fires the list's SelectedIndexChanged, which copies the
        // entry into the text box.
        results.SelectedIndex = keyData == Keys.Down ? Math.Min(results.Items.Count - 1, results.SelectedIndex + 1) : Math.Max(0, results.SelectedIndex - 1);
    }

    /// <summary>
    /// Builds the preview font from the three text boxes and the two check boxes rather than from
    /// styleClone, so it shows exactly what is typed.
    /// </summary>
    private void UpdatePreview()
    {
        try
        {
            // Empty text parses as Regular; text Enum.Parse cannot read throws and is swallowed
            // below, leaving the previous preview font.
            var parsedStyle = string.IsNullOrEmpty(this.fontStyleTextBox.Text) ? default(FontStyle) : (FontStyle)Enum.Parse(typeof(FontStyle), this.fontStyleTextBox.Text);
            var fontStyle = parsedStyle;

            // Only a Checked box adds its effect; Indeterminate and Unchecked add nothing.
            if (this.fontUnderlineCheckBox.CheckState == CheckState.Checked)
                fontStyle |= FontStyle.Underline;
            if (this.fontStrikeoutCheckBox.CheckState == CheckState.Checked)
                fontStyle |= FontStyle.Strikeout;

            float size;
            // Without a parsable size the preview font is not changed. A changed font raises
            // previewLabel.FontChanged, which recentres the label.
            if (float.TryParse(this.fontSizeTextBox.Text, out size))
                this.previewLabel.Font = new Font(this.fontNameTextBox.Text, size, fontStyle);

        }
        catch
        { }

        // Index 0 is the no-color entry, previewed as black.
        if (this.foreColorComboBox.SelectedItem != null)
        {
            if (this.foreColorComboBox.SelectedIndex == 0)
                this.previewLabel.ForeColor = Color.FromKnownColor(KnownColor.Black);
            else
                this.previewLabel.ForeColor = (Color)this.foreColorComboBox.SelectedItem;

        }
    }

    /// <summary>
    /// Copies the picked size into the text box, whose TextChanged handler then updates styleClone;
    /// -1 means the selection was cleared and nothing is copied.
    /// </summary>
    private void fontSizeListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        if (this.fontSizeListBox.SelectedIndex == -1)
            return;

        this.fontSizeTextBox.Text = this.fontSizeListBox.Text;
    }

    /// <summary>
    /// Lists the styles of the family that styleClone names.
    /// </summary>
    private void FillFontStyles()
    {
        // The list is cleared first, so a missing or unknown family leaves it empty and keeps the
        // previous autocomplete source.
        this.fontStyleListBox.Items.Clear();
        var fontFamily = string.IsNullOrEmpty(styleClone.FontName) ? null : this.fontFamilyListBox.Items.OfType<FontFaceItem>().Where(ff => ff.Family.Name.ToLowerInvariant() == this.styleClone.FontName.ToLowerInvariant()).FirstOrDefault();
        if (fontFamily != null)
        {
            // Adds faces in a fixed order: Regular, Bold, Italic, then Bold | Italic when both
            // exist.
            if (fontFamily.Family.IsStyleAvailable(FontStyle.Regular))
                this.fontStyleListBox.Items.Add(FontStyle.Regular);
            if (fontFamily.Family.IsStyleAvailable(FontStyle.Bold))
                this.fontStyleListBox.Items.Add(FontStyle.Bold);
            if (fontFamily.Family.IsStyleAvailable(FontStyle.Italic))
                this.fontStyleListBox.Items.Add(FontStyle.Italic);
            if (fontFamily.Family.IsStyleAvailable(FontStyle.Bold) && fontFamily.Family.IsStyleAvailable(FontStyle.Italic))
                this.fontStyleListBox.Items.Add(FontStyle.Bold | FontStyle.Italic);

            var fontStyleAutoComleteMode = new AutoCompleteStringCollection();
            fontStyleAutoComleteMode.AddRange(this.fontStyleListBox.Items.OfType<FontStyle>().Select(font => font.ToString()).ToArray());
            this.fontStyleTextBox.AutoCompleteCustomSource = fontStyleAutoComleteMode;
        }
    }

    /// <summary>
    /// Works only by setting the text; fontNameTextBox_TextChanged does the rest.
    /// </summary>
    private void fontFamilyListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        if (this.fontFamilyListBox.SelectedIndex == -1)
            return;

        this.fontNameTextBox.Text = this.fontFamilyListBox.Text;
    }

    private void fontStyleListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        if (this.fontStyleListBox.SelectedIndex == -1)
            return;

        this.fontStyleTextBox.Text = this.fontStyleListBox.Text;
    }

    /// <summary>
    /// Wired in the designer to the color combo box; skipped during programmatic fills.
    /// </summary>
    private void UpdatePreview(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        UpdatePreview();
    }

    /// <summary>
    /// An empty box sets the size to null; a number is stored as typed and highlighted in the list
    /// only when it is a whole listed value; text that does not parse leaves styleClone.FontSize
    /// unchanged.
    /// </summary>
    private void fontSizeTextBox_TextChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        if (string.IsNullOrEmpty(this.fontSizeTextBox.Text))
        {
            this.styleClone.FontSize = null;
            this.fontSizeListBox.SelectedIndex = -1;
        }
        else
        {
            double size;
            if (double.TryParse(this.fontSizeTextBox.Text, out size))
            {
                // The % 1 test keeps 12.5 from highlighting 12, since (int)12.5 is 12; 12 is
                // selected, while 12.5 clears the selection but is still stored.
                if (this.fontSizeListBox.Items.Contains((int)size) && size % 1 == 0)
                    this.fontSizeListBox.SelectedItem = (int)size;
                else
                    this.fontSizeListBox.SelectedIndex = -1;

                this.styleClone.FontSize = size;
            }
            else
                this.fontSizeListBox.SelectedIndex = -1;
        }

        UpdatePreview();

    }

    /// <summary>
    /// Parses the style text into Bold and Italic; empty text sets both to null, meaning not set.
    /// </summary>
    private void fontStyleTextBox_TextChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        FontStyle? fontStyle = null;
        if (this.autoCompleteSelected || !string.IsNullOrEmpty(this.fontStyleTextBox.Text))
        {
            try
            {
                // Accepts comma-separated names such as "Bold, Italic"; unreadable text leaves
                // fontStyle null, so only the list selection is cleared and Bold and Italic keep
                // their values.
                fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), this.fontStyleTextBox.Text);
            }
            catch
            { }
        }
        else
        {
            this.styleClone.Bold = null;
            this.styleClone.Italic = null;
            this.fontStyleListBox.SelectedIndex = -1;
        }

        if (fontStyle != null)
        {
            this.fontStyleListBox.SelectedItem = fontStyle.Value;
            // FontStyle.Bold is 1 and Italic is 2: "Bold, Italic" parses to 3, so 3 % 2 = 1 sets
            // Bold and 3 & 2 = 2 sets Italic, while "Regular" (0) sets both false.
            this.styleClone.Bold = (int)fontStyle.Value % 2 > 0;
            this.styleClone.Italic = ((int)fontStyle.Value & 2) > 0;
        }
        else
            this.fontStyleListBox.SelectedIndex = -1;

        UpdatePreview();
    }

    /// <summary>
    /// Rebuilds the style list for the typed family, keeps the current bold and italic choice when
    /// that face exists, updates the effect check boxes and stores the family name.
    /// </summary>
    private void fontNameTextBox_TextChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        this.fontStyleListBox.Items.Clear();

        // Clearing the name sets FontName to null and leaves the style list empty.
        if (string.IsNullOrEmpty(this.fontNameTextBox.Text))
        {
            this.styleClone.FontName = null;
            this.fontFamilyListBox.SelectedIndex = -1;
            UpdatePreview();
            return;
        }

        // Case-insensitive lookup; an unknown name clears the family selection and leaves
        // styleClone.FontName as it was.
        var font = this.fontFamilyListBox.Items.OfType<FontFaceItem>()
                .Where(f => f.Family.Name.ToLowerInvariant() == this.fontNameTextBox.Text.ToLowerInvariant()).FirstOrDefault();
        if (font != null)
        {
            if (font.Family.IsStyleAvailable(FontStyle.Regular))
                this.fontStyleListBox.Items.Add(FontStyle.Regular);
            if (font.Family.IsStyleAvailable(FontStyle.Bold))
                this.fontStyleListBox.Items.Add(FontStyle.Bold);
            if (font.Family.IsStyleAvailable(FontStyle.Italic))
                this.fontStyleListBox.Items.Add(FontStyle.Italic);
            if (font.Family.IsStyleAvailable(FontStyle.Bold) && font.Family.IsStyleAvailable(FontStyle.Italic))
                this.fontStyleListBox.Items.Add(FontStyle.Bold | FontStyle.Italic);

            // Starts from Regular (0), so unset Bold and Italic select the Regular face.
            var currentStyle = new FontStyle();
            if (styleClone.Bold == true)
                currentStyle |= FontStyle.Bold;
            if (styleClone.Italic == true)
                currentStyle |= FontStyle.Italic;


            if (this.fontStyleListBox.Items.Contains(currentStyle))
                this.fontStyleListBox.SelectedItem = currentStyle;
            else
                this.fontStyleListBox.SelectedIndex = -1;

            // Each effect box is enabled only if the family reports that style available; both
            // states are reloaded from styleClone.
            this.fontStrikeoutCheckBox.Enabled = font.Family.IsStyleAvailable(FontStyle.Strikeout);
            this.fontStrikeoutCheckBox.CheckState = FormatHelpers.ToCheckState(this.styleClone.Strikeout);
            this.fontUnderlineCheckBox.Enabled = font.Family.IsStyleAvailable(FontStyle.Underline);
            this.fontUnderlineCheckBox.CheckState = FormatHelpers.ToCheckState(this.styleClone.Underline);

            var fontStyleAutoComleteMode = new AutoCompleteStringCollection();
            fontStyleAutoComleteMode.AddRange(this.fontStyleListBox.Items.OfType<FontStyle>().Select(fs => fs.ToString()).ToArray());
            this.fontStyleTextBox.AutoCompleteCustomSource = fontStyleAutoComleteMode;

            // Selecting the item fires fontFamilyListBox_SelectedIndexChanged, which writes the
            // family's own name back to the text box; if only the case differed, this handler runs
            // once more with the exact name and then stops, since the selection no longer changes.
            this.fontFamilyListBox.SelectedItem = font;
            // Stores the family's own spelling rather than the typed case.
            this.styleClone.FontName = font.Family.Name;
        }
        else
            this.fontFamilyListBox.SelectedIndex = -1;


        UpdatePreview();
    }

    /// <summary>
    /// Draws each family name in its own face, on a background chosen by item state: disabled,
    /// selected or normal.
    /// </summary>
    private void fontFamilyListBox_DrawItem(object sender, DrawItemEventArgs e)
    {
        if (e.Index == -1)
            return;

        // The FillRectangle below paints over this default background with the chosen brush.
        e.DrawBackground();
        e.DrawFocusRectangle();

        Brush backBrush, textBrush;

        if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
        {
            backBrush = new SolidBrush(SystemColors.Control);
            textBrush = new SolidBrush(SystemColors.ControlDark);
        }
        else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
            backBrush = new SolidBrush(SystemColors.Highlight);
            textBrush = new SolidBrush(SystemColors.HighlightText);
        }
        else
        {
            backBrush = new SolidBrush(this.fontFamilyListBox.BackColor);
            textBrush = new SolidBrush(this.fontFamilyListBox.ForeColor);
        }

        e.Graphics.FillRectangle(backBrush, e.Bounds);

        // Get the font of the item.
        var selectedItem = (sender as ListBox).Items[e.Index] as FontFaceItem;
        if (selectedItem != null)
        {
            var invalid = false;
            var createdFont = selectedItem.CreateFont(e.Graphics, out invalid);
            var itemFont = createdFont;

            if (invalid == true)
                itemFont = this.fontFamilyListBox.Font;

            // The created font is disposed right after drawing; the list's own font is never
            // disposed here.
            e.Graphics.DrawString(selectedItem.Family.Name, itemFont, textBrush, e.Bounds.Left, e.Bounds.Top);
            createdFont.Dispose();
        }

        textBrush.Dispose();
        backBrush.Dispose();
    }

    /// <summary>
    /// Gives each family row the height of its own face, at least 20 pixels, so tall faces are not
    /// clipped.
    /// </summary>
    private void fontFamilyListBox_MeasureItem(object sender, MeasureItemEventArgs e)
    {
        if (e.Index == -1)
            return;

        var selectedItem = this.fontFamilyListBox.Items[e.Index] as FontFaceItem;

        var invalid = false;
        var createdFont = selectedItem.CreateFont(e.Graphics, out invalid);
        var itemFont = createdFont;

        if (invalid == true)
            itemFont = new Font(this.fontFamilyListBox.Font, selectedItem.Style);

        // E.g. a face 23 pixels high gets a 23-pixel row; one 17 pixels high gets 20.
        e.ItemHeight = Math.Max(20, itemFont.Height);
        // Only a font made in this method is disposed, never the list's own font.
        if (itemFont != createdFont)
            itemFont.Dispose();
        createdFont.Dispose();
    }

    /// <summary>
    /// Draws each style name in the selected family's face with that style, so the entry previews
    /// it; without a selected family the control's font is used.
    /// </summary>
    private void fontStyleListBox_DrawItem(object sender, DrawItemEventArgs e)
    {
        if (e.Index == -1)
            return;

        e.DrawBackground();
        e.DrawFocusRectangle();

        Brush backBrush, textBrush;

        if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
        {
            backBrush = new SolidBrush(SystemColors.Control);
            textBrush = new SolidBrush(SystemColors.ControlDark);
        }
        else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
            backBrush = new SolidBrush(SystemColors.Highlight);
            textBrush = new SolidBrush(SystemColors.HighlightText);
        }
        else
        {
            backBrush = new SolidBrush(this.fontStyleListBox.BackColor);
            textBrush = new SolidBrush(this.fontStyleListBox.ForeColor);
        }

        e.Graphics.FillRectangle(backBrush, e.Bounds);

        var selectedItem = (FontStyle)(sender as ListBox).Items[e.Index];
        var selectedFont = this.fontFamilyListBox.SelectedItem as FontFaceItem;
        if (selectedFont != null)
        {
            var invalid = false;
            var createdFont = selectedFont.CreateFont(e.Graphics, out invalid, selectedItem);
            var itemFont = createdFont;

            if (invalid == true)
                itemFont = new Font(this.fontFamilyListBox.Font, selectedItem);

            e.Graphics.DrawString(selectedItem.ToString(), itemFont, textBrush, e.Bounds.Left, e.Bounds.Top);
            if (itemFont != createdFont)
                itemFont.Dispose();
            createdFont.Dispose();
        }
        else
            e.Graphics.DrawString(selectedItem.ToString(), this.Font, textBrush, e.Bounds.Left, e.Bounds.Top);

        textBrush.Dispose();
        backBrush.Dispose();
    }

    /// <summary>
    /// Sizes style rows like family rows, at least 20 pixels, from the selected family or the
    /// control's font.
    /// </summary>
    private void fontStyleListBox_MeasureItem(object sender, MeasureItemEventArgs e)
    {
        if (e.Index == -1)
            return;

        var selectedItem = (FontStyle)(sender as ListBox).Items[e.Index];

        var selectedFont = this.fontFamilyListBox.SelectedItem as FontFaceItem;
        if (selectedFont == null)
        {
            using (Font font = new Font(this.Font, selectedItem))
                e.ItemHeight = Math.Max(20, font.Height);

            return;
        }

        var invalid = false;
        using (var itemFont = selectedFont.CreateFont(e.Graphics, out invalid, selectedItem))
        {
            var font = itemFont;
            if (invalid == true)
                font = new Font(this.fontFamilyListBox.Font, selectedItem);

            e.ItemHeight = Math.Max(20, font.Height);
        }
    }

    /// <summary>
    /// Draws a 20-pixel-wide swatch inset by 2 pixels, then the color name; the Color.Empty entry
    /// shows a black swatch labelled "Empty", matching the black preview.
    /// </summary>
    private void foreColorComboBox_DrawItem(object sender, DrawItemEventArgs e)
    {
        if (e.Index == -1)
            return;

        var comboBox = sender as ComboBox;
        e.DrawBackground();
        e.DrawFocusRectangle();

        Brush backBrush, textBrush;

        if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
        {
            backBrush = new SolidBrush(SystemColors.Control);
            textBrush = new SolidBrush(SystemColors.ControlDark);
        }
        else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
            backBrush = new SolidBrush(SystemColors.Highlight);
            textBrush = new SolidBrush(SystemColors.HighlightText);
        }
        else
        {
            backBrush = new SolidBrush(comboBox.BackColor);
            textBrush = new SolidBrush(comboBox.ForeColor);
        }

        e.Graphics.FillRectangle(backBrush, e.Bounds);

        var selectedItem = (Color)comboBox.Items[e.Index];
        var rectColor = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
        if (!selectedItem.IsEmpty)
        {
            using (var brush = new SolidBrush(selectedItem))
                e.Graphics.FillRectangle(brush, rectColor);
        }
        else
        {
            using (var brush = new SolidBrush(Color.FromKnownColor(KnownColor.Black)))
                e.Graphics.FillRectangle(brush, rectColor);
        }

        e.Graphics.DrawRectangle(Pens.Black, rectColor);
        e.Graphics.DrawString(selectedItem.IsEmpty ? "Empty" : selectedItem.Name, this.Font, textBrush, rectColor.Right + 5, e.Bounds.Top + 4);

        textBrush.Dispose();
        backBrush.Dispose();
    }

    /// <summary>
    /// Centres the label in the group box from the measured size of a fixed sample sentence in the
    /// new font, keeping at least 5 pixels from the top and left. E.g. group width 209 and text
    /// width 300 give 104 - 150 = -46, so x becomes 5.
    /// </summary>
    private void previewLabel_FontChanged(object sender, EventArgs e)
    {
        var measuredSize = TextRenderer.MeasureText("The quick brown fox jumps over the lazy dog", this.previewLabel.Font);
        this.previewLabel.Location = new Point(Math.Max(5, this.previewGroupBox.Width / 2 - measuredSize.Width / 2), Math.Max(5, this.previewGroupBox.Height / 2 - measuredSize.Height / 2));
    }

    /// <summary>
    /// Wired in the designer to both check boxes; unlike UpdatePreview(object, EventArgs) it does
    /// not check updating.
    /// </summary>
    private void CheckBox_UpdatePreview(object sender, EventArgs e)
    {
        UpdatePreview();
    }

    /// <summary>
    /// Selecting all on entry lets typing replace the whole value.
    /// </summary>
    private void TextBox_SelectAll(object sender, EventArgs e)
    {
        (sender as TextBox).SelectAll();
    }

    private void OnSettingsChanged(string property, object oldValue, object newValue)
    {
        this.OnSettingsChanged(new StyleChangedEventArgs(property, oldValue, newValue));
    }

    /// <summary>
    /// Raised for each change to the working copy, with the property name and old and new values.
    /// </summary>
    protected void OnSettingsChanged(StyleChangedEventArgs e)
    {
        if (this.SettingsChanged != null)
            this.SettingsChanged(this, e);
    }

    public event EventHandler<StyleChangedEventArgs> SettingsChanged;

    /// <summary>
    /// Index 0, the Color.Empty entry, stores null so the color counts as not set.
    /// </summary>
    private void foreColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.styleClone.TextColor = (this.foreColorComboBox.SelectedIndex == 0 ? null : this.foreColorComboBox.SelectedItem as Color?);
    }

    private void fontStrikeoutCheckBox_CheckStateChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        // The designer makes these boxes three-state; the CheckState goes through
        // FormatHelpers.ToNullableBool before it is stored.
        this.styleClone.Strikeout = FormatHelpers.ToNullableBool(this.fontStrikeoutCheckBox.CheckState);
    }

    private void fontUnderlineCheckBox_CheckStateChanged(object sender, EventArgs e)
    {
        if (this.updating)
            return;

        this.styleClone.Underline = FormatHelpers.ToNullableBool(this.fontUnderlineCheckBox.CheckState);
    }

    /// <summary>
    /// Arrow keys in a text box move the matching list, and the list then fills the text box.
    /// </summary>
    private void fontNameTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        UpdateListboxSelection(this.fontNameTextBox, this.fontFamilyListBox, e.KeyData);
    }

    private void fontStyleTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        UpdateListboxSelection(this.fontStyleTextBox, this.fontStyleListBox, e.KeyData);
    }

    private void fontSizeTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        UpdateListboxSelection(this.fontSizeTextBox, this.fontSizeListBox, e.KeyData);
    }

    /// <summary>
    /// Passes each change of the working copy, with its property name and values, on to this
    /// control's subscribers.
    /// </summary>
    private void styleClone_SettingsChanged(object sender, StyleChangedEventArgs e)
    {
        OnSettingsChanged(e.Property, e.OldValue, e.NewValue);
    }
}
