/*
 * Lets the user pick a font family, typeface, size, brush, underline and strikeout, and shows the
 * choice in a preview. Each choice lives in a dependency property. The property setters raise
 * PropertyChanged by name. A shared static change callback turns each real value change into a
 * PropertyValueChanged event with spreadsheet-style names, converting the family to its source
 * string and style or weight to nullable booleans. UpdatePreview pushes an existing format into
 * the picker. Changing the family also scrolls the family list to it once the control is loaded.
 */
namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using IxvoTran.Spreadsheet;

/// <summary>
/// Interaction logic for FontPicker.xaml
/// </summary>
internal partial class FontPicker : UserControl, INotifyPropertyChanged, INotifyPropertyValueChanged
{
    /// <summary>
    /// Registered under the name "FontBrush", so the callback's nameof(FontBrush) test matches this
    /// property; the default is a black solid brush.
    /// </summary>
    public static readonly DependencyProperty FontColorProperty =
        DependencyProperty.Register(nameof(FontBrush), typeof(Brush), typeof(FontPicker),
        new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black), FrameworkPropertyMetadataOptions.AffectsRender, FontPicker.OnPropertyChanged));

    /// <summary>
    /// Defaults to the first system font family and uses OnPropertyChanged1, so a family change
    /// also scrolls the family list after the event is raised.
    /// </summary>
    public static readonly DependencyProperty FontProperty = DependencyProperty.Register(nameof(CurrentFont), typeof(FontFamily), typeof(FontPicker),
        new FrameworkPropertyMetadata(Fonts.SystemFontFamilies.FirstOrDefault(), (FrameworkPropertyMetadataOptions.AffectsRender), FontPicker.OnPropertyChanged1));

    /// <summary>
    /// The type is nullable so the style can be null, which FontItalic then reports as null rather
    /// than true or false.
    /// </summary>
    public static readonly DependencyProperty CurrentStyleProperty = DependencyProperty.Register(nameof(CurrentStyle), typeof(FontStyle?), typeof(FontPicker),
        new FrameworkPropertyMetadata(FontStyles.Normal, FrameworkPropertyMetadataOptions.AffectsRender, FontPicker.OnPropertyChanged));

    public static readonly DependencyProperty WeightProperty = DependencyProperty.Register(nameof(CurrentWeight), typeof(FontWeight?), typeof(FontPicker),
        new FrameworkPropertyMetadata(FontWeights.Normal, FrameworkPropertyMetadataOptions.AffectsRender, FontPicker.OnPropertyChanged));

    /// <summary>
    /// The default of 11 is one of the preset sizes offered in the size list.
    /// </summary>
    public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(nameof(CurrentSize), typeof(double?), typeof(FontPicker),
        new FrameworkPropertyMetadata(11.0, FrameworkPropertyMetadataOptions.AffectsRender, FontPicker.OnPropertyChanged));

    public static readonly DependencyProperty UnderlinedProperty = DependencyProperty.Register(nameof(Underline), typeof(bool?), typeof(FontPicker),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, FontPicker.OnPropertyChanged));

    public static readonly DependencyProperty StrikeoutProperty = DependencyProperty.Register(nameof(Strikeout), typeof(bool?), typeof(FontPicker),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, FontPicker.OnPropertyChanged));

    /// <summary>
    /// Backing delegate for PropertyValueChanged, replaced as a whole by the compare-exchange
    /// accessors below.
    /// </summary>
    private EventHandler<PropertyEventArgs> propertyValueChanged;
    /// <summary>
    /// True while OnFontFamiliyChanged rebuilds and reselects the style list, so OnFontStyleChanged
    /// does not copy those programmatic selections back into CurrentStyle and CurrentWeight.
    /// </summary>
    private bool isSettingStyle;

    private PropertyChangedEventHandler propertyChanged;

    public FontPicker()
    {
        this.InitializeComponent();
        this.Name = "ucfp";

        // Preset sizes offered in the size list.
        this.lstFontProperty.ItemsSource = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
        // The items are the reflected public properties of CustomColors followed by those of
        // Colors, not brushes, and the first one is preselected.
        this.lstColor.ItemsSource = typeof(CustomColors).GetProperties().Union(typeof(System.Windows.Media.Colors).GetProperties());
        this.lstColor.SelectedIndex = 0;
        // Families are listed in order of their Source name.
        this.lstFontNames.ItemsSource = Fonts.SystemFontFamilies.Cast<FontFamily>().OrderBy(f => f.Source).ToArray();
        this.lstFontStyle.SelectedIndex = 0;

        // Bindings that name no source resolve against this control's own properties.
        this.DataContext = this;

        // OnFontFamilyChanged does nothing before the control is loaded, so the scroll to the
        // default or preset family is repeated here once loading completes.
        this.Loaded += (o, s) =>
        {
            this.OnFontFamilyChanged(this.CurrentFont);
        };
    }

    /// <summary>
    /// Bold and italic are tri-state: true maps to Bold or Italic, false to Normal, and null clears
    /// the property to null. For example, bold null with italic true gives weight null and style
    /// Italic, so FontBold then reads null and FontItalic reads true. A name matching no system
    /// family sets CurrentFont to null.
    /// </summary>
    internal void UpdatePreview(string name, double? currentSize, bool? bold, bool? italic, bool? underline, bool? strikeout, Brush fontBrush)
    {
        this.CurrentFont = GetFont(name);
        this.CurrentSize = currentSize;

        if (bold.GetValueOrDefault())
        {
            this.CurrentWeight = FontWeights.Bold;
        }
        else if (bold == false)
        {
            this.CurrentWeight = FontWeights.Normal;
        }
        else
        {
            this.CurrentWeight = null;
        }

        if (italic.GetValueOrDefault())
        {
            this.CurrentStyle = FontStyles.Italic;
        }
        else if (italic == false)
        {
            this.CurrentStyle = FontStyles.Normal;
        }
        else
        {
            this.CurrentStyle = null;
        }

        this.Underline = underline;
        this.Strikeout = strikeout;
        this.FontBrush = fontBrush;
    }

    /// <summary>
    /// Linear search comparing Source with ordinal string equality, so the match is case-sensitive;
    /// null when nothing matches.
    /// </summary>
    private FontFamily GetFont(string name)
    {
        foreach (FontFamily f in Fonts.SystemFontFamilies)
        {
            if (f.Source == name)
            {
                return f;
            }
        }

        return null;
    }

    /// <summary>
    /// A null selection is reset to the first entry. Outside a family rebuild, the selected
    /// typeface's style and weight are copied into the properties, which raises the FontItalic and
    /// FontBold value events.
    /// </summary>
    private void OnFontStyleChanged(object sender, EventArgs e)
    {
        if (this.lstFontStyle.SelectedItem == null)
        {
            this.lstFontStyle.SelectedIndex = 0;
        }

        if (this.isSettingStyle is not true)
        {
            var s = this.lstFontStyle.SelectedItem as FamilyTypeface;

            this.CurrentStyle = s.Style;
            this.CurrentWeight = s.Weight;
        }
    }

    internal ListBox FontStylesList
    {
        get
        {
            return this.lstFontStyle;
        }
    }

    /// <summary>
    /// Rebuilds the typeface list for the current family, keeping only the normal and italic styles
    /// at normal, regular or bold weight. It then selects the entry matching the current weight and
    /// style. The guard flag stays set throughout, so the picker's own weight and style survive the
    /// reselection.
    /// </summary>
    private void OnFontFamiliyChanged(object sender, EventArgs e)
    {
        if (this.CurrentFont == null)
        {
            return;
        }

        this.isSettingStyle = true;
        this.lstFontStyle.ItemsSource = this.CurrentFont.FamilyTypefaces.Cast<FamilyTypeface>().Where(typeface => 
                typeface.Style == FontStyles.Normal && (typeface.Weight == FontWeights.Normal || typeface.Weight == FontWeights.Regular) 
                || typeface.Style == FontStyles.Italic && (typeface.Weight == FontWeights.Normal || typeface.Weight == FontWeights.Regular)
                || typeface.Style == FontStyles.Normal && typeface.Weight == FontWeights.Bold
                || typeface.Style == FontStyles.Italic && typeface.Weight == FontWeights.Bold).ToArray();

        var i = 0;
        var normal = true;

        // Example: with current weight Bold and style Italic, and typefaces listed as Regular,
        // Italic, Bold, Bold Italic, the loop stops at index 3. The order follows the family's
        // FamilyTypefaces.
        foreach (FamilyTypeface f in this.lstFontStyle.ItemsSource)
        {
            if (f.Weight == this.CurrentWeight && f.Style == this.CurrentStyle)
            {
                normal = false;
                this.lstFontStyle.SelectedIndex = i;
                break;
            }

            i++;
        }

        // With no match, the first typeface is shown, but CurrentStyle and CurrentWeight keep
        // their values because the guard is still set.
        if (normal)
        {
            this.lstFontStyle.SelectedIndex = 0;
        }

        this.isSettingStyle = false;
    }

    /// <summary>
    /// Raises PropertyChanged only when someone has subscribed.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        if (this.propertyChanged is not null)
        {
            this.propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The delegate is read once into a local so the null test and the call see the same value.
    /// </summary>
    protected void RaisePropertyValueChanged(PropertyEventArgs e)
    {
        var handler = this.propertyValueChanged;

        if (handler is not null)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Custom accessors that swap the delegate with a compare-exchange loop, retrying if another
    /// thread replaced it between the read and the swap.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            PropertyChangedEventHandler oldHandler;

            do
            {
                oldHandler = handler;
                PropertyChangedEventHandler newHandler = oldHandler + value;
                // CompareExchange returns the value it found, and the loop ends only when that
                // equals the delegate the new one was built from.
                handler = Interlocked.CompareExchange(ref this.propertyChanged, newHandler, oldHandler);
            }
            while ((object)handler != oldHandler);
        }

        remove
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            PropertyChangedEventHandler oldHandler;

            do
            {
                oldHandler = handler;
                PropertyChangedEventHandler newHandler = oldHandler - value;
                handler = Interlocked.CompareExchange(ref this.propertyChanged, newHandler, oldHandler);
            }
            while ((object)handler != oldHandler);
        }
    }

    /// <summary>
    /// Same lock-free add and remove pattern as PropertyChanged, applied to the value-change event.
    /// </summary>
    public event EventHandler<PropertyEventArgs> PropertyValueChanged
    {
        add
        {
            EventHandler<PropertyEventArgs> handler = this.propertyValueChanged;
            EventHandler<PropertyEventArgs> oldHandler;

            do
            {
                oldHandler = handler;
                EventHandler<PropertyEventArgs> newHandler = oldHandler + value;
                handler = Interlocked.CompareExchange(ref this.propertyValueChanged, newHandler, oldHandler);
            }
            while ((object)handler != oldHandler);
        }

        remove
        {
            EventHandler<PropertyEventArgs> handler = this.propertyValueChanged;
            EventHandler<PropertyEventArgs> oldHandler;

            do
            {
                oldHandler = handler;
                EventHandler<PropertyEventArgs> newHandler = oldHandler - value;
                handler = Interlocked.CompareExchange(ref this.propertyValueChanged, newHandler, oldHandler);
            }
            while ((object)handler != oldHandler);
        }
    }

    /// <summary>
    /// Get the name of the selected font.
    /// </summary>
    public string FontName
    {
        get
        {
            // Null when no family is selected.
            return this.CurrentFont?.Source;
        }
    }

    /// <summary>
    /// True if the selected font is italicized.
    /// </summary>
    public bool? FontItalic
    {
        get
        {
            // Null when the style is null; true only for Italic, so Oblique reads as false.
            return this.CurrentStyle.HasValue ? this.CurrentStyle.Value == FontStyles.Italic : null;
        }
    }

    /// <summary>
    /// True if the selected font is bold.
    /// </summary>
    public bool? FontBold
    {
        get
        {
            // True only for exactly Bold, so SemiBold or Black read as false; null when the weight
            // is null.
            return this.CurrentWeight.HasValue ? this.CurrentWeight.Value == FontWeights.Bold : null;
        }
    }

    /// <summary>
    /// Gets or sets the brush of the selected font.
    /// </summary>
    public Brush FontBrush
    {
        get { return (Brush)GetValue(FontColorProperty); }
        set
        {
            SetValue(FontColorProperty, value);
            // PropertyChanged fires on every set, while the dependency property callback fires
            // only when the value actually changes.
            this.OnPropertyChanged("FontBrush");
        }
    }

    /// <summary>
    /// Gets or sets the selected font family.
    /// </summary>
    public FontFamily CurrentFont
    {
        get { return (FontFamily)GetValue(FontProperty); }
        set
        {
            SetValue(FontProperty, value);
            this.OnPropertyChanged("CurrentFont");
        }
    }

    /// <summary>
    /// Gets or sets the style of the selected font.
    /// </summary>
    public FontStyle? CurrentStyle
    {
        get { return (FontStyle?)this.GetValue(CurrentStyleProperty); }
        set
        {
            SetValue(CurrentStyleProperty, value);
            this.OnPropertyChanged("CurrentStyle");
        }
    }

    /// <summary>
    /// Gets or sets the weight of the selected font.
    /// </summary>
    public FontWeight? CurrentWeight
    {
        get { return (FontWeight?)this.GetValue(WeightProperty); }
        set
        {
            SetValue(WeightProperty, value);
            this.OnPropertyChanged("CurrentWeight");
        }
    }

    /// <summary>
    /// Gets or sets the size of the selected font.
    /// </summary>
    public double? CurrentSize
    {
        get { return (double?)this.GetValue(SizeProperty); }
        set
        {
            SetValue(SizeProperty, value);
            this.OnPropertyChanged("CurrentSize");
        }
    }

    /// <summary>
    /// True if the selected font is underlined.
    /// </summary>
    public bool? Underline
    {
        get { return (bool?)GetValue(UnderlinedProperty); }
        set
        {
            SetValue(UnderlinedProperty, value);
            this.OnPropertyChanged("Underline");

            // Each true set appends the underline decoration again, so the else branch removes
            // every copy of each of its entries.
            if (value.GetValueOrDefault())
            {
                this.fontPreview.TextDecorations.Add(TextDecorations.Underline);
            }
            else
            {
                // Remove returns false once no equal entry is left, which ends the inner loop.
                foreach (var td in TextDecorations.Underline)
                {
                    while (this.fontPreview.TextDecorations.Remove(td))
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// True if the selected font is struck out.
    /// </summary>
    public bool? Strikeout
    {
        get { return (bool?)GetValue(StrikeoutProperty); }
        set
        {
            SetValue(StrikeoutProperty, value);
            this.OnPropertyChanged("Strikeout");

            // Strikethrough is handled the same way as underline: appended when true, with every
            // copy removed otherwise.
            if (value.GetValueOrDefault())
            {
                this.fontPreview.TextDecorations.Add(TextDecorations.Strikethrough);
            }
            else
            {
                foreach (var td in TextDecorations.Strikethrough)
                {
                    while (this.fontPreview.TextDecorations.Remove(td))
                    {
                    }
                }
            }
        }
    }

   /// <summary>
   /// Rebuilds the preview's decorations from scratch from the current flags, so the preview
   /// matches values that were set before it loaded.
   /// </summary>
   private void OnGroupBoxPreviewLoaded(object sender, RoutedEventArgs e)
   {
     this.fontPreview.TextDecorations.Clear();

     if (this.Underline.GetValueOrDefault())
     {
        this.fontPreview.TextDecorations.Add(TextDecorations.Underline);
     }

     if (this.Strikeout.GetValueOrDefault())
     {
        this.fontPreview.TextDecorations.Add(TextDecorations.Strikethrough);
     }
   }

  /// <summary>
  /// Shared callback that maps each dependency property to its outward event name and value form.
  /// For example, a weight change from Normal to Bold is reported as FontBold false to true, and a
  /// change to null is reported with new value null.
  /// </summary>
  private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
  {
     FontPicker picker = (FontPicker)obj;

     if (e.Property.Name == nameof(FontBrush))
     {
        picker.RaisePropertyValueChanged(new PropertyEventArgs(nameof(FontBrush), e.OldValue, e.NewValue));
     }

     if (e.Property.Name == nameof(CurrentFont))
     {
        // Families are reported as Source names under FontName, with null for a null family.
        picker.RaisePropertyValueChanged(new PropertyEventArgs(nameof(FontName), ((FontFamily)e.OldValue)?.Source, ((FontFamily)e.NewValue)?.Source));
     }

     if (e.Property.Name == nameof(CurrentStyle))
     {
        FontStyle? oldValue = (FontStyle?)e.OldValue;
        FontStyle? newValue = (FontStyle?)e.NewValue;

        bool? oldI = null;
        bool? newI = null;

        if (oldValue.HasValue)
        {
           // Only Italic counts as true; every other style gives false, and a null style leaves
           // the value null.
           oldI = oldValue.HasValue ? oldValue.GetValueOrDefault() == FontStyles.Italic : null;
        }

        if (newValue.HasValue)
        {
           newI = newValue.HasValue ? newValue.GetValueOrDefault() == FontStyles.Italic : null;
        }

        picker.RaisePropertyValueChanged(new PropertyEventArgs(nameof(FontItalic), oldI, newI));
     }

     if (e.Property.Name == nameof(CurrentWeight))
     {
        FontWeight? oldValue = (FontWeight?)e.OldValue;
        FontWeight? newValue = (FontWeight?)e.NewValue;

        bool? oldB = null;
        bool? newB = null;

        if (oldValue.HasValue)
        {
           // Only Bold counts as true; every other weight gives false, and a null weight leaves
           // the value null.
           oldB = oldValue.HasValue ? oldValue.GetValueOrDefault() == FontWeights.Bold : null;
        }

        if (newValue.HasValue)
        {
           newB = newValue.HasValue ? newValue.GetValueOrDefault() == FontWeights.Bold : null;
        }

        picker.RaisePropertyValueChanged(new PropertyEventArgs(nameof(FontBold), oldB, newB));
     }

     if (e.Property.Name == nameof(CurrentSize))
     {
        // The size change is reported under the name "FontSize".
        picker.RaisePropertyValueChanged(new PropertyEventArgs(nameof(FontSize), (double?)e.OldValue, (double?)e.NewValue));
     }

     if (e.Property.Name == nameof(Underline))
     {
        // Underline and strikeout are reported as "FontUnderline" and "FontStrikeout", not under
        // their property names.
        picker.RaisePropertyValueChanged(new PropertyEventArgs("FontUnderline", (bool?)e.OldValue, (bool?)e.NewValue));
     }

     if (e.Property.Name == nameof(Strikeout))
     {
        picker.RaisePropertyValueChanged(new PropertyEventArgs("FontStrikeout", (bool?)e.OldValue, (bool?)e.NewValue));
     }
  }

  /// <summary>
  /// Callback for the family property only. It raises the value event first, then scrolls the
  /// family list.
  /// </summary>
  private static void OnPropertyChanged1(DependencyObject obj, DependencyPropertyChangedEventArgs e)
  {
     OnPropertyChanged(obj, e);

     ((FontPicker)obj).OnFontFamilyChanged((FontFamily)e.NewValue);
  }

  /// <summary>
  /// Does nothing before load, since the Loaded handler repeats the call.
  /// </summary>
  private void OnFontFamilyChanged(FontFamily font)
  {
     if (IsLoaded is not true)
     {
        return;
     }

     // BeginInvoke defers the work until the dispatcher has finished its current work.
     // UpdateLayout brings the list's layout up to date before ScrollIntoView, and a null font
     // only updates the layout.
     this.lstFontNames.Dispatcher.BeginInvoke(() =>
     {
        this.lstFontNames.UpdateLayout();
        if (font != null)
        {
           this.lstFontNames.ScrollIntoView(font);
        }
     });
  }
}
