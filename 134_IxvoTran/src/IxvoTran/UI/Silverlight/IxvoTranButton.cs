using System;
using System.Windows;

namespace IxvoTran.UI.Silverlight
{
	/// <summary>
	/// The <see cref="ButtonElement"/> that the colour editor and picker templates use. A
	/// drop-down button (ButtonType DropDown) opens and closes its drop-down on each click;
	/// closing it raises <see cref="DropDownClosed"/>.
	/// </summary>
	public class IxvoTranButton : ButtonElement
	{
		public static readonly DependencyProperty IsDropDownOpenProperty =
			DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(IxvoTranButton),
			new PropertyMetadata(false, new PropertyChangedCallback(OnIsDropDownOpenChanged)));

		public IxvoTranButton()
		{
			DefaultStyleKey = typeof(IxvoTranButton);
		}

		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		public event EventHandler DropDownClosed;

		protected override void OnClick(EventArgs e)
		{
			if (ButtonType == IxvoTranButtonType.DropDown)
				IsDropDownOpen = !IsDropDownOpen;
			base.OnClick(e);
		}

		private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			IxvoTranButton button = (IxvoTranButton)d;
			if (!(bool)e.NewValue && button.DropDownClosed != null)
				button.DropDownClosed(button, EventArgs.Empty);
		}
	}
}
