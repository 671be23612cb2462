using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// A button that raises <see cref="Click"/> when released over itself or, as a repeat button,
	/// repeatedly while held down (first after half a second, then every 50 ms). The WPF build of the
	/// Silverlight ButtonElement (134).
	/// </summary>
	public class IxvoTranButton : ContentControl
	{
		bool mouseDown;
		DispatcherTimer timer;

		static IxvoTranButton()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(IxvoTranButton), new FrameworkPropertyMetadata(typeof(IxvoTranButton)));
		}

		public IxvoTranButton()
		{
			timer = new DispatcherTimer();
			timer.Tick += OnTimerTick;
		}

		public static readonly DependencyProperty OverBackgroundProperty =
			DependencyProperty.Register("OverBackground", typeof(Brush), typeof(IxvoTranButton), new PropertyMetadata(null));
		public static readonly DependencyProperty PressedBackgroundProperty =
			DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(IxvoTranButton), new PropertyMetadata(null));
		public static readonly DependencyProperty ButtonStateProperty =
			DependencyProperty.Register("ButtonState", typeof(ButtonState), typeof(IxvoTranButton), new PropertyMetadata(ButtonState.Normal));
		public static readonly DependencyProperty ButtonTypeProperty =
			DependencyProperty.Register("ButtonType", typeof(IxvoTranButtonType), typeof(IxvoTranButton), new PropertyMetadata(IxvoTranButtonType.Normal));
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(IxvoTranButton), new PropertyMetadata(new CornerRadius(3)));

		public Brush OverBackground
		{
			get { return (Brush)GetValue(OverBackgroundProperty); }
			set { SetValue(OverBackgroundProperty, value); }
		}

		public Brush PressedBackground
		{
			get { return (Brush)GetValue(PressedBackgroundProperty); }
			set { SetValue(PressedBackgroundProperty, value); }
		}

		public ButtonState ButtonState
		{
			get { return (ButtonState)GetValue(ButtonStateProperty); }
			set { SetValue(ButtonStateProperty, value); }
		}

		public IxvoTranButtonType ButtonType
		{
			get { return (IxvoTranButtonType)GetValue(ButtonTypeProperty); }
			set { SetValue(ButtonTypeProperty, value); }
		}

		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Occurs when the button is clicked, or repeatedly while a repeat button is held.
		/// </summary>
		public event EventHandler Click;

		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			timer.Interval = TimeSpan.FromSeconds(0.05);
			OnClick(EventArgs.Empty);
		}

		private bool Contains(Point position)
		{
			return position.X >= 0 && position.X <= ActualWidth && position.Y >= 0 && position.Y <= ActualHeight;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			e.Handled = true;

			mouseDown = true;
			ButtonState = ButtonState.Pressed;
			if (ButtonType == IxvoTranButtonType.Repeat)
			{
				OnClick(EventArgs.Empty);
				timer.Interval = TimeSpan.FromSeconds(0.5);
				timer.Start();
			}
			CaptureMouse();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// A held repeat button stays pressed wherever the pointer goes.
			if (mouseDown && (ButtonType == IxvoTranButtonType.Repeat || Contains(e.GetPosition(this))))
				ButtonState = ButtonState.Pressed;
			else
				ButtonState = ButtonState.MouseOver;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			bool inside = Contains(e.GetPosition(this));
			ButtonState = inside ? ButtonState.MouseOver : ButtonState.Normal;

			// A repeat button has clicked while held, so its release doesn't click again.
			if (mouseDown && inside && ButtonType != IxvoTranButtonType.Repeat)
				OnClick(EventArgs.Empty);

			timer.Stop();
			mouseDown = false;
			ReleaseMouseCapture();
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			if (!mouseDown)
				ButtonState = ButtonState.Normal;
		}

		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			base.OnLostMouseCapture(e);
			if (mouseDown)
			{
				timer.Stop();
				mouseDown = false;
				ButtonState = ButtonState.Normal;
			}
		}
	}
}
