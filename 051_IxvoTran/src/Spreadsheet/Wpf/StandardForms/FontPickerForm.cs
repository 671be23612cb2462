using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// The font dialog: the VisualProperties font page with OK and Cancel. It starts from the given
	/// font and reports which of its parts the user changed (the WPF twin of 080's FontPickerForm),
	/// written from its caller (ChartForm's font buttons).
	/// </summary>
	public class FontPickerForm : Window
	{
		public FontPickerForm(Workbook workbook, string name, double? size, bool? bold, bool? italic,
			bool? underline, bool? strikeout, Brush textBrush)
		{
			this.workbook = workbook;
			Title = "Font";
			Width = 480;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			ShowInTaskbar = false;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;

			this.fonts = new VisualProperties();
			if (!string.IsNullOrEmpty(name))
				this.fonts.CurrentFont = new FontFamily(name);
			this.fonts.CurrentSize = size;
			this.fonts.CurrentWeight = bold == null ? (FontWeight?)null : bold.Value ? FontWeights.Bold : FontWeights.Normal;
			this.fonts.CurrentStyle = italic == null ? (FontStyle?)null : italic.Value ? FontStyles.Italic : FontStyles.Normal;
			this.fonts.Underline = underline;
			this.fonts.Strikeout = strikeout;
			if (textBrush != null)
				this.fonts.FontBrush = textBrush;
			// Only what the user changes afterwards counts as changed.
			this.fonts.PropertyValueChanged += (s, e) => this.changed.Add(e.PropertyName);

			var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 6, 0) };
			ok.Click += (s, e) => DialogResult = true;
			var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75 };
			var buttons = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right, Margin = new Thickness(8) };
			buttons.Children.Add(ok);
			buttons.Children.Add(cancel);

			var root = new DockPanel();
			DockPanel.SetDock(buttons, Dock.Bottom);
			root.Children.Add(buttons);
			root.Children.Add(Page);
			Content = root;
		}

		/// <summary>
		/// Shows the dialog over an owner window.
		/// </summary>
		public bool? ShowDialog(Window owner)
		{
			Owner = owner;
			return ShowDialog();
		}

		/// <summary>
		/// The page the dialog shows (the font page; FormatForm shows it among its own).
		/// </summary>
		internal virtual UIElement Page
		{
			get { return this.fonts; }
		}

		public string FontName { get { return this.fonts.FontName; } }
		public double? FontSize { get { return this.fonts.CurrentSize; } }
		public bool? Bold { get { return this.fonts.FontBold; } }
		public bool? Italic { get { return this.fonts.FontItalic; } }
		public bool? Underline { get { return this.fonts.Underline; } }
		public bool? Strikeout { get { return this.fonts.Strikeout; } }
		public Brush TextBrush { get { return this.fonts.FontBrush; } }

		public bool IsFontNameChanged { get { return this.changed.Contains("Name"); } }
		public bool IsFontSizeChanged { get { return this.changed.Contains("Size"); } }
		public bool IsBoldChanged { get { return this.changed.Contains("Bold"); } }
		public bool IsItalicChanged { get { return this.changed.Contains("Italic"); } }
		public bool IsUnderlineChanged { get { return this.changed.Contains("Underline"); } }
		public bool IsStrikeoutChanged { get { return this.changed.Contains("Strikethrough"); } }
		public bool IsTextBrushChanged { get { return this.changed.Contains("Color"); } }

		/// <summary>
		/// The workbook whose cells or objects the font is for.
		/// </summary>
		protected Workbook Workbook
		{
			get { return this.workbook; }
		}

		private readonly Workbook workbook;
		private readonly VisualProperties fonts;
		private readonly HashSet<string> changed = new HashSet<string>();
	}
}
