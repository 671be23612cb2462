/*
 * Edits a font choice (family, typeface, size, brush, underline and strikeout) and renders it in a
 * preview text block. HandleFontFormat loads values into nullable dependency properties. Each
 * change passes through OnCurrentPropertyChanged, which converts the old and new values into a
 * PropertyEventArgs keyed by a PropertyNames entry and raises PropertyValueChanged, while the CLR
 * setters also raise PropertyChanged. Choosing a family refills the typeface list and selects the
 * face matching the current weight and style, and the busy flag stops that refill from writing
 * back. Scrolling the family list waits until the control has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;
using System.ComponentModel;
using System.Reflection;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms {
	internal partial class FontEditorUserControl : UserControl, INotifyPropertyChanged, INotifyPropertyValueChanged {
        public FontEditorUserControl() {
            InitializeComponent();

            this.Name = "fonts";

            // sizes
			FontSizesList.ItemsSource = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

            // colors
            FontColorsList.ItemsSource = typeof(AutomaticColor).GetProperties()
                .Union(typeof(System.Windows.Media.Colors).GetProperties());
            // The colour items are PropertyInfo objects, with AutomaticColor's properties ahead of
            // those of Colors, so index 0 selects the Automatic entry.
            FontColorsList.SelectedIndex = 0;

            // fonts
            FontsList.ItemsSource = Fonts.SystemFontFamilies.Cast<FontFamily>().OrderBy(new Func<FontFamily, string>
                ((family) => {
                    // Families are sorted by Source, the same name that FindFontFamily matches and
                    // FontName reports.
                    return family.Source;
                }
                 )).ToArray();
            this.FontStylesList.SelectedIndex = 0;

			// Bindings in the markup resolve against this control's own properties, such as
			// CurrentFont and CurrentSize.
			this.DataContext = this;

			this.Loaded += (s, e) => {
				// HandleFontChanged does nothing before loading, so a font set earlier is only
				// scrolled into view from here.
				HandleFontChanged(CurrentFont);
			};
		}

		#region Font Preview

		/// <summary>
		/// This is registered as "FontBrush" rather than after the field. OnCurrentPropertyChanged
		/// tells properties apart by these registered names, so each name must keep matching the
		/// string it checks.
		/// </summary>
		public static readonly DependencyProperty FontColorProperty =
			DependencyProperty.Register(
				"FontBrush",
				typeof(Brush),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					(object) new SolidColorBrush(Colors.Black),
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentPropertyChanged))
				);

		/// <summary>
		/// Only this property uses OnCurrentFontChanged, which also scrolls the family list. Its
		/// default is the first system family, or null if there is none.
		/// </summary>
		public static readonly DependencyProperty FontProperty =
			DependencyProperty.Register(
				"CurrentFont",
				typeof(FontFamily),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					Fonts.SystemFontFamilies.FirstOrDefault(),
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentFontChanged))
				);

		/// <summary>
		/// It is nullable so that HandleFontFormat can store null when it gets no italic value, and
		/// listeners then receive null for FontItalic.
		/// </summary>
		public static readonly DependencyProperty CurrentStyleProperty =
			DependencyProperty.Register(
				"CurrentStyle",
				typeof(FontStyle?),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					(object) FontStyles.Normal,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentPropertyChanged))
				);

		public static readonly DependencyProperty WeightProperty =
			DependencyProperty.Register(
				"CurrentWeight",
				typeof(FontWeight?),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					(object) FontWeights.Normal,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentPropertyChanged))
				);

		public static readonly DependencyProperty SizeProperty =
			DependencyProperty.Register(
				nameof(CurrentSize),
				typeof(double?),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					(object) 11d,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentPropertyChanged))
				);

		public static readonly DependencyProperty UnderlinedProperty =
			DependencyProperty.Register(
				nameof(Underline),
				typeof(bool?),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					(object) false,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentPropertyChanged))
				);

		public static readonly DependencyProperty StrikeoutProperty =
			DependencyProperty.Register(
				nameof(Strikeout),
				typeof(bool?),
				typeof(FontEditorUserControl),
				new FrameworkPropertyMetadata(
					(object) false,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback (OnCurrentPropertyChanged))
				);

		/// <summary>
		/// Each flag maps to a property value and back: for example, isBold true gives Bold, false
		/// gives Normal and null gives null, which FontBold reports as true, false and null. Only
		/// assignments that change a value run the callback, so those raise PropertyValueChanged
		/// just like edits made in the control.
		/// </summary>
		internal void HandleFontFormat(string fontName, double? fontSize, bool? isBold, bool? isItalic, bool? isUnderlined, bool? isStrikeout, Brush brush)
		{
			// A name that is not among the system families yields null, which leaves FontName null
			// and gives an empty typeface list when OnFontSelectionChanged runs.
			CurrentFont = FindFontFamily(fontName);
			
			CurrentSize = fontSize;

			if (isBold == true)
				CurrentWeight = FontWeights.Bold;
			else if (isBold == false)
				CurrentWeight = FontWeights.Normal;
			else
				CurrentWeight = null;

			if (isItalic == true)
				CurrentStyle = FontStyles.Italic;
			else if (isItalic == false)
				CurrentStyle = FontStyles.Normal;
			else
				CurrentStyle = null;

			Underline = isUnderlined;
			Strikeout = isStrikeout;
			FontBrush = brush;
		}

		/// <summary>
		/// Scans the system families for an exact, case-sensitive Source match, and returns null
		/// for a null or unknown name.
		/// </summary>
		private FontFamily FindFontFamily (string fontName)
		{
			foreach (var fontFamily in Fonts.SystemFontFamilies)
				if (fontFamily.Source == fontName)
					return fontFamily;

			return null;
		}

		private void OnFontStyleSelectionChanged (object sender, EventArgs e)
		{
			// An empty selection, for example after the list is refilled, is replaced by the first
			// item.
			if (this.FontStylesList.SelectedItem == null)
				this.FontStylesList.SelectedIndex = 0;

			if (this.busy) return;
			// Outside a refill, the chosen face's style and weight are copied into CurrentStyle
			// and CurrentWeight, and listeners receive them as FontItalic and FontBold changes.
			var selType = this.FontStylesList.SelectedItem as FamilyTypeface;

			// set the Weight and Style from the selected values in FontStylesList
			this.CurrentStyle = selType.Style;
			this.CurrentWeight = selType.Weight;
		}

		internal ListBox FontStylesList
		{
			get { return this.FontStyleListBox;  }
		}

		/// <summary>
		/// This is true only while OnFontSelectionChanged refills and reselects the typeface list,
		/// so those selection changes keep the current style and weight.
		/// </summary>
		private bool busy = false;
		private void OnFontSelectionChanged (object sender, EventArgs e)
		{
			this.busy = true;

			// Only upright or italic faces of normal, regular or bold weight are kept.
			// FontWeights.Normal and Regular are both 400, so the regular, italic, bold and bold
			// italic faces remain in the family's own order. No current font gives an empty list.
			this.FontStylesList.ItemsSource = (this.CurrentFont == null) ? new FamilyTypeface[0] :
				this.CurrentFont.FamilyTypefaces.Cast<FamilyTypeface>().Where (typeface => {
					if ((typeface.Style == FontStyles.Normal && typeface.Weight == FontWeights.Normal) ||
						(typeface.Style == FontStyles.Normal && typeface.Weight == FontWeights.Regular) ||
						(typeface.Style == FontStyles.Italic && typeface.Weight == FontWeights.Normal) ||
						(typeface.Style == FontStyles.Italic && typeface.Weight == FontWeights.Regular) ||
						(typeface.Style == FontStyles.Normal && typeface.Weight == FontWeights.Bold) ||
						(typeface.Style == FontStyles.Italic && typeface.Weight == FontWeights.Bold))
						return true;
					else
						return false;
				}).ToArray();

			// select the FontStyle item which best matches the current text's font weight and font style
			int i = 0; bool hasStyle = true;
			// The first face whose weight and style both equal the current ones is selected. For
			// example, with faces [regular, italic, bold, bold italic], weight Bold and style
			// Normal, index 2 is chosen. A null weight or style never matches, so hasStyle stays
			// true and index 0 is used.
			foreach (FamilyTypeface typeface in this.FontStylesList.ItemsSource) {
				if (typeface.Weight == this.CurrentWeight) {
					if (typeface.Style == this.CurrentStyle) {
						hasStyle = false;
						this.FontStylesList.SelectedIndex = i;
						break;
					}
				}
				i++;
			}

			if (hasStyle)
				this.FontStylesList.SelectedIndex = 0;

			this.busy = false;
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Only the CLR setters call this. A change made straight through SetValue, such as by a
		/// binding, runs the dependency-property callback but raises no PropertyChanged.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region INotifyPropertyValueChanged Members

		/// <summary>
		/// Occurs when a property value has changed.
		/// </summary>
		public event EventHandler<PropertyEventArgs> PropertyValueChanged;

		/// <summary>
		/// Raises the PropertyValueChanged event.
		/// </summary>
		/// <param name="e">Event's data.</param>
		protected void RaisePropertyValueChanged(PropertyEventArgs e)
		{
			// The handler is copied first so that an unsubscribe between the check and the call
			// cannot leave it null.
			EventHandler<PropertyEventArgs> handler = PropertyValueChanged;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Public Properties

		public string FontName
		{
			get { return (CurrentFont != null) ? CurrentFont.Source : null; }
		}

		public bool? FontItalic
		{
			// This is null when no style is set, and otherwise true only for Italic, so Oblique
			// reads as false.
			get { return (CurrentStyle.HasValue) ? CurrentStyle.Value == FontStyles.Italic : (bool?) null; }
		}

		public bool? FontBold
		{
			// This is true only for exactly Bold, so SemiBold reads as false.
			get { return (CurrentWeight.HasValue) ? CurrentWeight.Value == FontWeights.Bold : (bool?)null; }
		}
	
		public Brush FontBrush
		{
			get { return (Brush) GetValue(FontColorProperty); }
			set
			{
				// When the value changes, SetValue runs the callback, so PropertyValueChanged is
				// raised before PropertyChanged.
				SetValue(FontColorProperty, value);
				OnPropertyChanged("FontBrush");
			}
		}

		public FontFamily CurrentFont
		{
			get { return (FontFamily) GetValue(FontProperty); }
			set
			{
				SetValue(FontProperty, value);
				OnPropertyChanged("CurrentFont");
			}
		}

		public FontStyle? CurrentStyle
		{
			get { return (FontStyle?) GetValue(CurrentStyleProperty); }
			set
			{
				SetValue(CurrentStyleProperty, value);
				OnPropertyChanged("CurrentStyle");
			}
		}

		public FontWeight? CurrentWeight
		{
			get { return (FontWeight?) GetValue(WeightProperty); }
			set
			{
				SetValue(WeightProperty, value);
				OnPropertyChanged("CurrentWeight");
			}
		}

		public double? CurrentSize
		{
			get { return (double?) GetValue(SizeProperty); }
			set
			{
				SetValue(SizeProperty, value);
				OnPropertyChanged("CurrentSize");
			}
		}

		public bool? Underline
		{
			get { return (bool?) GetValue(UnderlinedProperty); }
			set
			{
				SetValue(UnderlinedProperty, value);
				OnPropertyChanged("Underline");

				// Only the underline entries are removed and then re-added when the value is true,
				// so any strikethrough stays in place and null counts as false.
				foreach (TextDecoration td in TextDecorations.Underline)
					this.PreviewTextBlock.TextDecorations.Remove(td);
				if (value == true)
					this.PreviewTextBlock.TextDecorations.Add(TextDecorations.Underline);
			}
		}

		public bool? Strikeout
		{
			get { return (bool?) GetValue(StrikeoutProperty); }
			set
			{
				SetValue(StrikeoutProperty, value);
				OnPropertyChanged("Strikeout");

				foreach (TextDecoration td in TextDecorations.Strikethrough)
					this.PreviewTextBlock.TextDecorations.Remove(td);
				if (value == true)
					this.PreviewTextBlock.TextDecorations.Add(TextDecorations.Strikethrough);
			}
		}

		private void OnTextDecorationsChanged (object sender, RoutedEventArgs e)
		{
			// Rebuilds the preview decorations from both flags at once, and a null flag counts as
			// off.
			this.PreviewTextBlock.TextDecorations.Clear();
			if (this.Underline == true)
				this.PreviewTextBlock.TextDecorations.Add(TextDecorations.Underline);

			if (this.Strikeout == true)
				this.PreviewTextBlock.TextDecorations.Add(TextDecorations.Strikethrough);
		}

		/// <summary>
		/// Maps each registered name to a PropertyNames key and converts values: a FontFamily
		/// becomes its Source, a style becomes an italic flag and a weight a bold flag, while size
		/// and decoration flags pass through unchanged.
		/// </summary>
		private static void OnCurrentPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
		{
			FontEditorUserControl fmc = (FontEditorUserControl)dobj;

			// update the value in IxvoTran.Spreadsheet
			if (e.Property.Name == "FontBrush")
				fmc.RaisePropertyValueChanged(new PropertyEventArgs(PropertyNames.FontBrush, e.OldValue, e.NewValue));

			if (e.Property.Name == "CurrentFont")
				fmc.RaisePropertyValueChanged(new PropertyEventArgs(PropertyNames.FontName,
					(e.OldValue != null) ? ((FontFamily) e.OldValue).Source : null,
					(e.NewValue != null) ? ((FontFamily) e.NewValue).Source : null));

			// For example, Normal to Italic reports FontItalic as false to true, and a change to
			// null reports the new value as null.
			if (e.Property.Name == "CurrentStyle")
			{
				var oldStyle = (FontStyle?) e.OldValue;
				var newStyle = (FontStyle?) e.NewValue;

				bool? newValue = null;
				bool? oldValue = null;

				if (oldStyle != null)
					oldValue = (oldStyle == FontStyles.Italic);

				if (newStyle != null)
					newValue = (newStyle == FontStyles.Italic);

				fmc.RaisePropertyValueChanged(new PropertyEventArgs (PropertyNames.FontItalic, oldValue, newValue));
			}

			if (e.Property.Name == "CurrentWeight")
			{
				var oldWeight = (FontWeight?) e.OldValue;
				var newWeight = (FontWeight?) e.NewValue;

				bool? oldValue = null;
				bool? newValue = null;
				
				if (oldWeight != null)
					oldValue = (oldWeight == FontWeights.Bold);
				
				if (newWeight != null)
					newValue = (newWeight == FontWeights.Bold);

				fmc.RaisePropertyValueChanged(new PropertyEventArgs(PropertyNames.FontBold, oldValue, newValue));
			}

			if (e.Property.Name == "CurrentSize")
				fmc.RaisePropertyValueChanged(new PropertyEventArgs(PropertyNames.FontSize, (double?)e.OldValue, (double?)e.NewValue));

			if (e.Property.Name == "Underline")
				fmc.RaisePropertyValueChanged(new PropertyEventArgs(PropertyNames.FontUnderline, (bool?)e.OldValue, (bool?)e.NewValue));

			if (e.Property.Name == "Strikeout")
				fmc.RaisePropertyValueChanged(new PropertyEventArgs(PropertyNames.FontStrikeout, (bool?) e.OldValue, (bool?) e.NewValue));
		}

		private static void OnCurrentFontChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The shared callback runs first, so listeners hear of the new font before the list
			// scrolls.
			OnCurrentPropertyChanged (d, e);
           
            // scroll the font list to the new font
            FontEditorUserControl fmc = (FontEditorUserControl)d;
            fmc.HandleFontChanged ((FontFamily) e.NewValue);
        }

		/// <summary>
		/// Until the control is loaded this returns at once, and the Loaded handler calls it again
		/// with the current font.
		/// </summary>
		private void HandleFontChanged (FontFamily fontFamily)
		{
			// Check if the control has been loaded.
			// We need it to be loaded.
			if (this.IsLoaded == false)
				return;

			// The work is queued on the dispatcher and UpdateLayout runs first, so the list's
			// items exist before ScrollIntoView looks for the family. A null family only updates
			// the layout.
			this.FontsList.Dispatcher.BeginInvoke(new Action (delegate {
				// Bring the current font into view
				this.FontsList.UpdateLayout();
				if (fontFamily != null)
					this.FontsList.ScrollIntoView(fontFamily);
			}));

		}

		#endregion
	}
}
