/*
 * A font chooser control that keeps family, size, style, weight, underline, strikethrough and
 * brush in dependency properties and shows the decorations on the m_sample preview. Assigning
 * through a wrapper raises PropertyChanged; every real value change, however made, runs a callback
 * that raises PropertyValueChanged with old and new values under the names Name, Size, Bold,
 * Italic, Underline, Strikethrough or Color. Choosing a family rebuilds the typeface list under
 * the m_filtering guard, and choosing a typeface writes style and weight back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal partial class VisualProperties : UserControl, INotifyPropertyChanged, INotifyPropertyValueChanged
	{
		/// <summary>
		/// OnCurrentPropertyChanged matches on the registered name, so it tests "FontBrush" here,
		/// not the field name.
		/// </summary>
		public static readonly DependencyProperty FontColorProperty = DependencyProperty.Register("FontBrush", typeof(Brush), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black), FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPropertyChanged));
		/// <summary>
		/// Uses OnCurrentFontChanged, which also scrolls the family list; the default is the first
		/// installed family.
		/// </summary>
		public static readonly DependencyProperty FontProperty = DependencyProperty.Register("CurrentFont", typeof(FontFamily), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(Fonts.SystemFontFamilies.FirstOrDefault(), FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentFontChanged));
		public static readonly DependencyProperty CurrentStyleProperty = DependencyProperty.Register("CurrentStyle", typeof(FontStyle?), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(FontStyles.Normal, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPropertyChanged));
		public static readonly DependencyProperty WeightProperty = DependencyProperty.Register("CurrentWeight", typeof(FontWeight?), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(FontWeights.Normal, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPropertyChanged));
		/// <summary>
		/// The default must be a double literal: a boxed int 11 fails the default value type check
		/// when the property is registered.
		/// </summary>
		public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("CurrentSize", typeof(double?), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(11.0, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPropertyChanged));
		public static readonly DependencyProperty UnderlinedProperty = DependencyProperty.Register("Underline", typeof(bool?), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPropertyChanged));
		/// <summary>
		/// Registered as "Strikeout" but reported to PropertyValueChanged listeners as
		/// "Strikethrough".
		/// </summary>
		public static readonly DependencyProperty StrikeoutProperty = DependencyProperty.Register("Strikeout", typeof(bool?), typeof(IxvoTran.Spreadsheet.Wpf.StandardForms.VisualProperties), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPropertyChanged));

		/// <summary>
		/// Backing delegates for the two events; the accessors below lock on this instance while
		/// adding or removing.
		/// </summary>
		private PropertyChangedEventHandler _propertyChanged;
		private EventHandler<PropertyEventArgs> _propertyValueChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _propertyChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _propertyChanged -= value; }
		}
		
		public event EventHandler<PropertyEventArgs> PropertyValueChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _propertyValueChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _propertyValueChanged -= value; }
		}

		/// <summary>
		/// Called only from the wrapper setters, so a change made by a binding through SetValue
		/// raises no PropertyChanged, only PropertyValueChanged.
		/// </summary>
		private void NotifyPropertyChanged(string info)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(info));
		}

		protected void NotifyPropertyValueChanged(PropertyEventArgs e)
		{
			if (_propertyValueChanged != null)
				_propertyValueChanged(this, e);
		}
		public string FontName
		{
			get { return (CurrentFont != null) ? CurrentFont.Source : null; }
		}


		/// <summary>
		/// Null when the style is unknown; only FontStyles.Italic counts, so Oblique reads as
		/// false.
		/// </summary>
		public bool? FontItalic
		{
			get { return CurrentStyle == null ? (bool?)null : CurrentStyle == FontStyles.Italic;}
		}


		/// <summary>
		/// Only exactly FontWeights.Bold gives true, so SemiBold or Black read as false.
		/// </summary>
		public bool? FontBold
		{
			get { return CurrentWeight == null ? (bool?)null : CurrentWeight == FontWeights.Bold; }
		}

		public Brush FontBrush
		{
			get { return (Brush)GetValue(FontColorProperty); }
			// SetValue runs the change callback, with its Color notification, before
			// PropertyChanged; PropertyChanged fires even for an unchanged value, the callback
			// does not.
			set
			{
				SetValue(FontColorProperty, value);
				NotifyPropertyChanged("FontBrush");
			}
		}

		public FontFamily CurrentFont
		{
			get { return (FontFamily)GetValue(FontProperty); }
			set
			{
				SetValue(FontProperty, value);
				NotifyPropertyChanged("CurrentFont");
			}
		}

		public FontStyle? CurrentStyle
		{
			get { return (FontStyle?)GetValue(CurrentStyleProperty); }
			set
			{
				SetValue(CurrentStyleProperty, value);
				NotifyPropertyChanged("CurrentStyle");
			}
		}

		public FontWeight? CurrentWeight
		{
			get { return (FontWeight?)GetValue(WeightProperty); }
			set
			{
				SetValue(WeightProperty, value);
				NotifyPropertyChanged("CurrentWeight");
			}
		}

		public double? CurrentSize
		{
			get { return (double?)GetValue(SizeProperty); }
			set
			{
				SetValue(SizeProperty, value);
				NotifyPropertyChanged("CurrentSize");
			}
		}

		public bool? Underline
		{
			get { return (bool?)GetValue(UnderlinedProperty); }
			set
			{
				SetValue(UnderlinedProperty, value);
				NotifyPropertyChanged("Underline");
				// Every underline decoration is removed first, one by one from the stock collection,
				// so a strikethrough already on the preview is kept; only true adds it back.
				foreach (TextDecoration td in TextDecorations.Underline)
					m_sample.TextDecorations.Remove(td);
				if (value == true)
				{
					m_sample.TextDecorations.Add(TextDecorations.Underline);
				}
			}
		}

		public bool? Strikeout
		{
			get { return (bool?)GetValue(StrikeoutProperty); }
			set
			{
				SetValue(StrikeoutProperty, value);				
				NotifyPropertyChanged("Strikeout");
				// As with Underline, only strikethrough entries are removed, so an underline
				// stays.
				foreach (TextDecoration td in TextDecorations.Strikethrough)
					m_sample.TextDecorations.Remove(td);
				if (value == true)
				{
					m_sample.TextDecorations.Add(TextDecorations.Strikethrough);
				}
			}
		}


		/// <summary>
		/// Rebuilds the preview decorations from scratch: clears them, then adds underline and
		/// strikethrough for each property that is true.
		/// </summary>
		private void OnTextDecorationsChanged(object sender, RoutedEventArgs e)
		{
			m_sample.TextDecorations.Clear();
			if (Underline == true)
			{
				m_sample.TextDecorations.Add(TextDecorations.Underline);
			}
			if (Strikeout == true)
			{
				m_sample.TextDecorations.Add(TextDecorations.Strikethrough);
			}
		}

		/// <summary>
		/// Raises one PropertyValueChanged per change, chosen by the registered property name; e.g.
		/// CurrentStyle going Normal to Italic sends ("Italic", false, true).
		/// </summary>
		private static void OnCurrentPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
		{
            VisualProperties vms = (VisualProperties)dobj;
			if(e.Property.Name == "FontBrush")
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Color", e.OldValue, e.NewValue));
			// The font is reported by its Source string, null on either side when there was no
			// family.
			if (e.Property.Name == "CurrentFont")
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Name", e.OldValue != null ? ((FontFamily)e.OldValue).Source : null,
					e.NewValue != null ? ((FontFamily)e.NewValue).Source : null));
			if (e.Property.Name == "CurrentStyle")
			{
				FontStyle? oldStyle = (FontStyle?)e.OldValue;
				FontStyle? newStyle = (FontStyle?)e.NewValue;
				bool? oldItalic = null, newItalic = null;
				// A null style stays null; any other style maps to whether it is Italic, so Normal
				// to Oblique reports (false, false).
				if (oldStyle != null)
					oldItalic = oldStyle == FontStyles.Italic;
				if (newStyle != null)
					newItalic = newStyle == FontStyles.Italic;
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Italic", oldItalic, newItalic));				
			}
			if (e.Property.Name == "CurrentWeight")
			{
				FontWeight? oldWeight = (FontWeight?)e.OldValue;
				FontWeight? newWeight = (FontWeight?)e.NewValue;
				bool? oldBold = null, newBold = null;
				if (oldWeight != null)
					oldBold = oldWeight == FontWeights.Bold;
				if (newWeight != null)
					newBold = newWeight == FontWeights.Bold;
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Bold", oldBold, newBold));
			}
			if (e.Property.Name == "CurrentSize")
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Size", (double?)e.OldValue, (double?)e.NewValue));
			if (e.Property.Name == "Underline")
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Underline", (bool?)e.OldValue, (bool?)e.NewValue));
			if (e.Property.Name == "Strikeout")
				vms.NotifyPropertyValueChanged(new PropertyEventArgs("Strikethrough", (bool?)e.OldValue, (bool?)e.NewValue));
        }

		private static void OnCurrentFontChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnCurrentPropertyChanged(d, e);
			((VisualProperties)d).ScrollToSelectedFont((FontFamily)e.NewValue);
		}

		private void ScrollToSelectedFont(FontFamily found)
		{
			// Before the control is loaded there is nothing to scroll; the Loaded handler set in
			// the constructor repeats the call then.
			if (!IsLoaded)
				return;

			// BeginInvoke queues the work to run after the current change; UpdateLayout then gives
			// ScrollIntoView laid-out items.
			m_currentSelect.Dispatcher.BeginInvoke(
				(Action)delegate
				{
					this.m_currentSelect.UpdateLayout();
					if (found != null)
						this.m_currentSelect.ScrollIntoView(found);
				});
		}

		public VisualProperties()
		{
			// InitializeComponent runs first because it connects the named elements (m_size,
			// m_sample and the rest) used below.
			this.InitializeComponent();

			Name = "VisualProperties";

			m_size.ItemsSource = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
			// Items are PropertyInfo objects, not colors; Union keeps DisabledColors.Automatic
			// first, so index 0 selects it.
			m_colorPalette.ItemsSource = typeof(DisabledColors).GetProperties().Union(typeof(Colors).GetProperties());
			m_colorPalette.SelectedIndex = 0;
			
			m_currentSelect.ItemsSource = Fonts.SystemFontFamilies.Cast<FontFamily>()
				.OrderBy(f => f.Source).ToArray();
			m_fastSelect.SelectedIndex = 0;

			DataContext = this;

			Loaded += (s, e) => { ScrollToSelectedFont(CurrentFont); };
		}

		/// <summary>
		/// Takes a state from outside, font first; underline and strikethrough go through their
		/// setters so the preview decorations follow.
		/// </summary>
		internal void SetProperties(string otherFont, double? sz, bool? bold, bool? italic, bool? underline, bool? 
			strikethrough, Brush brush)
		{
			CurrentFont = GetFontFamily(otherFont);
			CurrentSize = sz;
			// Tri-state mapping: true to Bold, false to Normal, null to null, so FontBold reads
			// back what was passed.
			if (bold == true)
				CurrentWeight = FontWeights.Bold;
			else if (bold == false)
				CurrentWeight = FontWeights.Normal;
			else
				CurrentWeight = null;

			if (italic == true)
				CurrentStyle = FontStyles.Italic;
			else if (italic == false)
				CurrentStyle = FontStyles.Normal;
			else
				CurrentStyle = null;
			Underline = underline;
			Strikeout = strikethrough;
			FontBrush = brush;
		}

		/// <summary>
		/// Linear scan with ordinal, case-sensitive == on Source; a name differing only in case, or
		/// no match at all, returns null.
		/// </summary>
		private FontFamily GetFontFamily(string otherFont)
		{
			foreach (FontFamily f in Fonts.SystemFontFamilies)
			{
				if (f.Source == otherFont)
					return f;
			}
			return null;
		}

		/// <summary>
		/// True while OnFontSelectionChanged replaces the typeface list, so the selection changes
		/// that causes do not overwrite CurrentStyle and CurrentWeight.
		/// </summary>
		private bool m_filtering = false;

		private void OnFontStyleSelectionChanged(object sender, EventArgs e)
		{
			if (m_fastSelect.SelectedItem == null)
				m_fastSelect.SelectedIndex = 0;

			if (m_filtering == false)
			{
				// A user's pick of a typeface sets both style and weight, which raises Italic and
				// Bold notifications.
				FamilyTypeface tf = m_fastSelect.SelectedItem as FamilyTypeface;
				CurrentStyle = tf.Style;
				CurrentWeight = tf.Weight;
			}
		}

		internal ListBox FontStylesList { get { return m_fastSelect; } }

		private void OnFontSelectionChanged(object sender, EventArgs e)
		{
			m_filtering = true;
			// Keeps only the four faces the bold and italic choices map to: regular, italic, bold
			// and bold italic; a null family gives an empty list.
			m_fastSelect.ItemsSource = (CurrentFont == null) ? new FamilyTypeface[0] : CurrentFont.FamilyTypefaces
				.Cast<FamilyTypeface>()
				.Where<FamilyTypeface>(p => {
					if(p.Style == FontStyles.Normal && (p.Weight == FontWeights.Normal || p.Weight == FontWeights.Regular))
						return true;
					if (p.Style == FontStyles.Italic && (p.Weight == FontWeights.Normal || p.Weight == FontWeights.Regular))
						return true;
					if (p.Style == FontStyles.Normal && (p.Weight == FontWeights.Bold))
						return true;
					if (p.Style == FontStyles.Italic && (p.Weight == FontWeights.Bold))
						return true;
					return false;
				})
				.ToArray();

			// Selects the face matching the current weight and style; found stays true only when
			// none matches, and then index 0 is chosen, as for a null weight.
			int i = 0;
			bool found = true;
			foreach(FamilyTypeface p in m_fastSelect.ItemsSource)
			{
				if(p.Weight == CurrentWeight && p.Style == CurrentStyle)
				{
					found = false;
					m_fastSelect.SelectedIndex = i;
                    break;
				}
				i++;
			}

			if (found)
				m_fastSelect.SelectedIndex = 0;
			// Cleared only after the selection is set, so later user picks write back again.
			m_filtering = false;
		}
	}
}
