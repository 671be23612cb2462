using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The drop-down button of a worksheet view (the list of a cell's validation): a press toggles
	/// IsSelected and raises StateChanged; the theme's template draws the arrow. The WPF form of
	/// 037's StateButton, written from its caller (WorksheetView).
	/// </summary>
	public class StateButton : Control
	{
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
			"IsSelected", typeof(bool), typeof(StateButton),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

		static StateButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(StateButton),
				new FrameworkPropertyMetadata(typeof(StateButton)));
		}

		/// <summary>
		/// Gets or sets whether the button is pressed (its list open).
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Raised when IsSelected changes, by a press or through its binding.
		/// </summary>
		public event EventHandler StateChanged;

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			// The press is handled here so the workbook view under the button starts no selection.
			e.Handled = true;
			IsSelected = !IsSelected;
		}

		static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var button = (StateButton)d;
			if (button.StateChanged != null)
				button.StateChanged(button, EventArgs.Empty);
		}
	}
}
