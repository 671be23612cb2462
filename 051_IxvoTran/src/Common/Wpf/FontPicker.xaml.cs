/*
 * A WPF user control for picking a font family, typeface, size, brush, underline and strikeout,
 * and showing the result on a preview. Each value lives in a dependency property. The CLR setters
 * store the value and raise PropertyChanged. The shared static callback turns each real change
 * into a PropertyValueChanged event with an outward name and form, such as CurrentWeight reported
 * as FontBold with nullable booleans. A null in a nullable property means an undetermined state,
 * so FontBold or FontItalic also reads null. The isAdjustingSelection flag stops the font
 * handler's rebuild of the style list from writing back into CurrentStyle and CurrentWeight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using IxvoTran.Common.Wpf.Properties;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Common.Wpf
{
    /// <summary>
    /// Provides user interface for font selection in a dialog.
    /// </summary>
    internal partial class FontPicker : UserControl, System.ComponentModel.INotifyPropertyChanged, INotifyPropertyValueChanged
    {
        /// <summary>
        /// Identifies the <see cref="FontBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register(
                "FontColor", typeof(Brush), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                    new SolidColorBrush(Colors.Black),
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    OnCurrentPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="CurrentFont"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontProperty =
            DependencyProperty.Register(
                "Font", typeof(FontFamily), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                        Fonts.SystemFontFamilies.FirstOrDefault(),
                        FrameworkPropertyMetadataOptions.AffectsRender,
                        OnCurrentFontChanged));

        /// <summary>
        /// Identifies the <see cref="CurrentStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentStyleProperty =
            DependencyProperty.Register(
                "CurrentStyle", typeof(FontStyle?), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                        FontStyles.Normal,
                        FrameworkPropertyMetadataOptions.AffectsRender,
                        OnCurrentPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="CurrentWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeightProperty =
            DependencyProperty.Register(
                "CurrentWeight", typeof(FontWeight?), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                        FontWeights.Normal,
                        FrameworkPropertyMetadataOptions.AffectsRender,
                        OnCurrentPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="CurrentSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.Register(
                "CurrentSize", typeof(double?), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                        11d,
                        FrameworkPropertyMetadataOptions.AffectsRender,
                        OnCurrentPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Underline"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UnderlinedProperty =
            DependencyProperty.Register(
                "Underline", typeof(bool?), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                        false,
                        FrameworkPropertyMetadataOptions.AffectsRender,
                        OnCurrentPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Strikeout"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrikeoutProperty =
            DependencyProperty.Register(
                "Strikeout", typeof(bool?), typeof(FontPicker),
                    new FrameworkPropertyMetadata(
                        false,
                        FrameworkPropertyMetadataOptions.AffectsRender,
                        OnCurrentPropertyChanged));

        /// <summary>
        /// Creates new instance of control.
        /// </summary>
        public FontPicker()
        {
            // This must run first, because every list and PreviewControl used below is created by
            // the generated component code.
            InitializeComponent();

            this.Name = "FontPicker";

            // These are only the offered choices. CurrentSize can still hold any other double, or
            // null, and its registered default is 11.
            FontSizesList.ItemsSource = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

            // The items are PropertyInfo objects for the public properties of BoxFillColors
            // followed by those of Colors, not brushes.
            FontAttributeList.ItemsSource =
                typeof(BoxFillColors).GetProperties()
                .Union(typeof(Colors).GetProperties());
            FontAttributeList.SelectedIndex = 0;

            // The families are sorted by their Source name and stored as an array, so the order
            // stays fixed for the control's lifetime.
            FontsList.ItemsSource =
                Fonts.SystemFontFamilies
                .Cast<FontFamily>()
                .OrderBy(f => f.Source)
                .ToArray();

            // At construction the style list may still be empty, because it is only filled by the
            // font-selection handler.
            FontStylesList.SelectedIndex = 0;

            // Bindings in the control's markup then resolve against the control's own properties.
            DataContext = this;

            // AdjustPreview does nothing before the control is loaded. Repeating it here scrolls a
            // font set before loading into view.
            Loaded += (s, e) =>
            {
                AdjustPreview(this.CurrentFont);
            };
        }

        #region internals
        /// <summary>
        /// Loads a whole set of values from outside. A nullable true or false maps to a concrete
        /// value, and null maps to the undetermined state. Each setter raises PropertyChanged, and
        /// each real change also raises PropertyValueChanged through the callback.
        /// </summary>
        internal void OverridePropertyValues(
            string fontName,
            double? fontSize,
            bool? bold,
            bool? italic,
            bool? underline,
            bool? strikeout,
            Brush fontBrush)
        {
            // An unknown or null name yields a null family, which leaves no font selected, an
            // empty style list and a null FontName.
            this.CurrentFont = GetFontFamily(fontName);
            this.CurrentSize = fontSize;
            // For example, bold true gives Bold, false gives Normal, and null gives a null weight,
            // so FontBold then reads null.
            this.CurrentWeight = bold == true
                ? FontWeights.Bold
                : bold == false
                ? FontWeights.Normal
                : default(FontWeight?);
            this.CurrentStyle = italic == true
                ? FontStyles.Italic
                : italic == false
                ? FontStyles.Normal
                : default(FontStyle?);
            // The Underline and Strikeout setters also add or remove the matching decorations on
            // the preview text.
            this.Underline = underline;
            this.Strikeout = strikeout;
            this.FontBrush = fontBrush;
        }

        /// <summary>
        /// A linear search for an exact, case-sensitive match on Source, where the first match
        /// wins.
        /// </summary>
        private FontFamily GetFontFamily(string fontName)
        {
            foreach (var f in Fonts.SystemFontFamilies)
                if (f.Source == fontName)
                    return f;

            return null;
        }
        #endregion internals

        #region private
        // Handlers for the style panel 

        private void OnFontStyleSelectionChanged(object sender, EventArgs e)
        {
            // A cleared selection falls back to the first typeface, so a style stays selected when
            // the list has items.
            if (FontStylesList.SelectedItem == null)
                FontStylesList.SelectedIndex = 0;

            // While the style list is being rebuilt, its selection changes are only visual.
            // Writing them back here would overwrite the style and weight that were loaded from
            // outside.
            if (!isAdjustingSelection)
            {
                var style = FontStylesList.SelectedItem as FamilyTypeface;
                this.CurrentStyle = style.Style;
                this.CurrentWeight = style.Weight;
            }
        }

        /// <summary>
        /// Exposes the StylesList element under the name the handlers use.
        /// </summary>
        internal ListBox FontStylesList { get { return StylesList; } }

        // Handlers for the main panel

        private void OnFontSelectionChanged(object sender, EventArgs e)
        {
            // The flag must be set before ItemsSource is replaced, because replacing the source
            // and setting the index both change the selection.
            isAdjustingSelection = true;

            // Keeps at most four kinds of typeface: regular, italic, bold and bold italic. Normal
            // and Regular share the weight value 400 in WPF. For example, a family with Light,
            // Regular, SemiBold and Bold faces shows only Regular and Bold, plus any italic forms
            // of them. A null font gives an empty list.
            FontStylesList.ItemsSource = (CurrentFont != null
                ? CurrentFont.FamilyTypefaces.Cast<FamilyTypeface>()
                : Enumerable.Empty<FamilyTypeface>())
                .Where(f =>
                    f.Style == FontStyles.Normal &&
                        (f.Weight == FontWeights.Normal || f.Weight == FontWeights.Regular) ||
                    f.Style == FontStyles.Italic &&
                        (f.Weight == FontWeights.Normal || f.Weight == FontWeights.Regular) ||
                    f.Style == FontStyles.Normal &&
                        f.Weight == FontWeights.Bold ||
                    f.Style == FontStyles.Italic &&
                        f.Weight == FontWeights.Bold)
                .ToArray();

            var exists = false;
            var index = 0;
            // Selects the typeface that matches the current weight and style. For example, Bold
            // with Italic in the list [Regular, Italic, Bold, Bold Italic] selects index 3. A null
            // CurrentWeight or CurrentStyle never compares equal, so it falls through to the
            // default.
            foreach (FamilyTypeface fs in FontStylesList.ItemsSource)
            {
                if (fs.Weight == CurrentWeight && fs.Style == CurrentStyle)
                {
                    exists = true;
                    FontStylesList.SelectedIndex = index;
                    break;
                }
                index += 1;
            }

            // The fallback to the first typeface is only shown. With the flag still set,
            // CurrentStyle and CurrentWeight keep their values, including null.
            if (!exists)
                FontStylesList.SelectedIndex = 0;

            isAdjustingSelection = false;
        }

        /// <summary>
        /// This is true only while OnFontSelectionChanged is refilling and reselecting the style
        /// list.
        /// </summary>
        private bool isAdjustingSelection;

        // INotifyPropertyValueChanged

        private void CurrentPropertyChanged(string propName)
        {
            // Called with the registered dependency-property name, not the CLR property name. For
            // example, it uses FontColor for FontBrush and Font for CurrentFont.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Raises the <see cref="PropertyValueChanged"/> event.
        /// </summary>
        protected void CurrentValueChanged(PropertyEventArgs e)
        {
            // Called only from the static change callback, with the outward names such as FontBold
            // and FontName.
            if (PropertyValueChanged != null)
                PropertyValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event EventHandler<PropertyEventArgs> PropertyValueChanged;

        /// <summary>
        /// Gets the current font name.
        /// </summary>
        public string FontName { get { return CurrentFont != null ? CurrentFont.Source : null; } }

        /// <summary>
        /// Gets the italic state.
        /// </summary>
        public bool? FontItalic
        {
            get
            {
                // Null stays null. Any style other than Italic, including Oblique, gives false.
                return CurrentStyle.HasValue ? CurrentStyle == FontStyles.Italic : default(bool?);
            }
        }

        /// <summary>
        /// Gets the bold state.
        /// </summary>
        public bool? FontBold
        {
            get
            {
                // Only exactly Bold counts as true. SemiBold or Black gives false.
                return CurrentWeight.HasValue ? CurrentWeight == FontWeights.Bold : default(bool?);
            }
        }

        /// <summary>
        /// Gets or sets the font brush.
        /// </summary>
        public Brush FontBrush
        {
            get { return (Brush)GetValue(FontColorProperty); }
            set
            {
                SetValue(FontColorProperty, value);
                // PropertyChanged is raised on every set, even when the value is unchanged.
                // PropertyValueChanged comes from the callback and fires only on a real change.
                CurrentPropertyChanged("FontColor");
            }
        }

        /// <summary>
        /// Gets or sets the current font.
        /// </summary>
        public FontFamily CurrentFont
        {
            get { return (FontFamily)GetValue(FontProperty); }
            set
            {
                SetValue(FontProperty, value);
                CurrentPropertyChanged("Font");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="FontStyle"/> associated with the text.
        /// </summary>
        public FontStyle? CurrentStyle
        {
            get { return (FontStyle?)GetValue(CurrentStyleProperty); }
            set
            {
                SetValue(CurrentStyleProperty, value);
                CurrentPropertyChanged("CurrentStyle");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="FontWeight"/> associated with the text.
        /// </summary>
        public FontWeight? CurrentWeight
        {
            get { return (FontWeight?)GetValue(WeightProperty); }
            set
            {
                SetValue(WeightProperty, value);
                CurrentPropertyChanged("CurrentWeight");
            }
        }

        /// <summary>
        /// Gets or sets the current font size.
        /// </summary>
        public double? CurrentSize
        {
            get { return (double?)GetValue(SizeProperty); }
            set
            {
                SetValue(SizeProperty, value);
                CurrentPropertyChanged("CurrentSize");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be underlined.
        /// </summary>
        public bool? Underline
        {
            get { return (bool?)GetValue(UnderlinedProperty); }
            set
            {
                SetValue(UnderlinedProperty, value);
                CurrentPropertyChanged("Underline");

                // The value true adds the underline, while false and null both remove it from the
                // preview.
                if (value == true)
                {
                    this.PreviewControl.TextDecorations.Add(TextDecorations.Underline);
                }
                else
                {
                    foreach (var decoration in TextDecorations.Underline)
                    {
                        // This repeats until nothing is left, because setting true twice adds the
                        // decoration twice and Remove takes out one copy per call.
                        while (this.PreviewControl.TextDecorations.Remove(decoration)) { }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be striked out.
        /// </summary>
        public bool? Strikeout
        {
            get { return (bool?)GetValue(StrikeoutProperty); }
            set
            {
                SetValue(StrikeoutProperty, value);
                CurrentPropertyChanged("Strikeout");

                // This follows the same add-or-remove rule as Underline, for the strikethrough
                // decoration.
                if (value == true)
                {
                    this.PreviewControl.TextDecorations.Add(TextDecorations.Strikethrough);
                }
                else
                {
                    foreach (var decoration in TextDecorations.Strikethrough)
                    {
                        while (this.PreviewControl.TextDecorations.Remove(decoration)) { }
                    }
                }
            }
        }

        // handlers for all check boxes for "Text decorations"
        // removes and adds a respective text decoration from/to the text
        private void OnTextDecorationsChanged(object sender, RoutedEventArgs e)
        {
            // The decorations are rebuilt from scratch from the current values, so earlier adds or
            // removes cannot leave duplicates, and null counts as off.
            PreviewControl.TextDecorations.Clear();
            if (Underline == true)
                PreviewControl.TextDecorations.Add(TextDecorations.Underline);

            if (Strikeout == true)
                PreviewControl.TextDecorations.Add(TextDecorations.Strikethrough);
        }
        #endregion

        #region properties changed callbacks
        /// <summary>
        /// One callback serves every property except Font, which reaches it through
        /// OnCurrentFontChanged. It maps each registered name to an outward name: FontColor to
        /// FontBrush, Font to FontName, CurrentStyle to FontItalic, CurrentWeight to FontBold,
        /// CurrentSize to FontSize, Underline to FontUnderline and Strikeout to FontStrikeout.
        /// </summary>
        private static void OnCurrentPropertyChanged(
            DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            FontPicker me = (FontPicker)dobj;
            if (e.Property.Name == "FontColor")
            {
                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontBrush", e.OldValue, e.NewValue));
            }

            if (e.Property.Name == "Font")
            {
                // Families are reported by their Source string, and a null family is reported as a
                // null name.
                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontName",
                    e.OldValue != null ? ((FontFamily)e.OldValue).Source : null,
                    e.NewValue != null ? ((FontFamily)e.NewValue).Source : null));
            }

            if (e.Property.Name == "CurrentStyle")
            {
                var oldValue = (FontStyle?)e.OldValue;
                var newValue = (FontStyle?)e.NewValue;

                bool? oldItalic = default(bool?);
                bool? newItalic = default(bool?);

                // For example, Normal to Italic reports false to true, and null to Italic reports
                // null to true.
                if (oldValue.HasValue)
                    oldItalic = oldValue == FontStyles.Italic;
                if (newValue.HasValue)
                    newItalic = newValue == FontStyles.Italic;

                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontItalic", oldItalic, newItalic ));
            }

            if (e.Property.Name == "CurrentWeight")
            {
                var oldValue = (FontWeight?)e.OldValue;
                var newValue = (FontWeight?)e.NewValue;

                bool? oldBold = default(bool?);
                bool? newBold = default(bool?);
                // For example, SemiBold to Bold reports false to true. Normal to SemiBold still
                // raises an event, even though it reports false to false.
                if (oldValue.HasValue)
                    oldBold = oldValue == FontWeights.Bold;
                if (newValue.HasValue)
                    newBold = newValue == FontWeights.Bold;

                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontBold", oldBold, newBold));
            }

            if (e.Property.Name == "CurrentSize")
            {
                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontSize", (double?)e.OldValue, (double?)e.NewValue));
            }

            if (e.Property.Name == "Underline")
            {
                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontUnderline", (bool?)e.OldValue, (bool?)e.NewValue));
            }

            if (e.Property.Name == "Strikeout")
            {
                me.CurrentValueChanged(new PropertyEventArgs(
                    "FontStrikeout", (bool?)e.OldValue, (bool?)e.NewValue));
            }
        }

        private static void OnCurrentFontChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The change is reported first, and only then is the font list scrolled to the new
            // family.
            OnCurrentPropertyChanged(d, e);

            ((FontPicker)d).AdjustPreview((FontFamily)e.NewValue);
        }

        private void AdjustPreview(FontFamily family)
        {
            // Before loading there is no layout to scroll, and the Loaded handler repeats this
            // call later.
            if (!this.IsLoaded) return;

            // The work is queued on the list's dispatcher, so it runs after the current property
            // change has finished. UpdateLayout brings the list's layout up to date before
            // ScrollIntoView runs.
            var asyncCall = FontsList.Dispatcher.BeginInvoke(new Action(delegate
            {
                FontsList.UpdateLayout();
                // A null family leaves the list where it is.
                if (family != null)
                    FontsList.ScrollIntoView(family);
            }));
        }
        #endregion
    }
}
