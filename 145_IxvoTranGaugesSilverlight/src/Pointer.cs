#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public class Pointer : Control
	{
		static readonly System.Type OwnerType = typeof(Pointer);

		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			"Value", typeof(double), OwnerType, new PropertyMetadata(
				new PropertyChangedCallback(OnValueChanged)));
		private ValueChangedEventHandler<double> ValueChangedEvent;

		public static readonly DependencyProperty IsAnimatedProperty = DependencyProperty.Register(
			"IsAnimated", typeof(bool), OwnerType, new PropertyMetadata(false));

		public static readonly DependencyProperty IsInteractiveProperty = DependencyProperty.Register(
			"IsInteractive", typeof(bool), OwnerType, new PropertyMetadata(false));

		public static readonly DependencyProperty PointerWidthProperty = DependencyProperty.Register(
			"PointerWidth", typeof(Length), OwnerType, new PropertyMetadata(
				new Length(80.0, LengthType.Relative), new PropertyChangedCallback(OnPointerWidthChanged)));

		public static readonly DependencyProperty PointerHeightProperty = DependencyProperty.Register(
			"PointerHeight", typeof(Length), OwnerType, new PropertyMetadata(
				new Length(20.0, LengthType.Relative), new PropertyChangedCallback(OnPointerHeightChanged)));

		public static readonly DependencyProperty PointerOffsetProperty = DependencyProperty.Register(
			"PointerOffset", typeof(Length), OwnerType, new PropertyMetadata(
				new PropertyChangedCallback(OnPointerOffsetChanged)));

		public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register(
			"Alignment", typeof(Alignment), OwnerType, new PropertyMetadata(
				Alignment.InnerInside, new PropertyChangedCallback(OnAlignmentChanged)));

		public static readonly DependencyProperty IsDiscreteProperty = DependencyProperty.Register(
			"IsDiscrete", typeof(bool), OwnerType, new PropertyMetadata(
				new PropertyChangedCallback(OnIsDiscreteChanged)));

		public static readonly DependencyProperty ActualPointerWidthProperty = DependencyProperty.Register(
			"ActualPointerWidth", typeof(double), OwnerType, new PropertyMetadata(0.0));

		public static readonly DependencyProperty ActualPointerHeightProperty = DependencyProperty.Register(
			"ActualPointerHeight", typeof(double), OwnerType, new PropertyMetadata(0.0));

		public Pointer()
		{
			DefaultStyleKey = OwnerType;
			// Mirrors the rendered size into read-only dependency properties so templates can bind
			// to it; ActualWidth itself raises no property change.
			SizeChanged += (s, e) => 
			{
				ActualPointerWidth = ActualWidth;
				ActualPointerHeight = ActualHeight;
			};
		}

		protected override Size MeasureOverride(Size constraint)
		{
			var scale = BaseScale.GetScale(this);
			if (scale != null)
			{
				// The scale resolves the relative PointerWidth and PointerHeight against its own
				// geometry and returns the size the pointer takes; that size is returned as is,
				// whatever the template measures.
				constraint = scale.GetPointerSize(this, constraint);
				var size = base.MeasureOverride(constraint);
				
				return constraint;
			}
			else 
			{
				return base.MeasureOverride(constraint);
			}
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			var scale = BaseScale.GetScale(this);
			if (scale != null)
			{
				// The scale places and rotates the pointer for the current value, offset and
				// alignment before the template is arranged.
				scale.ArrangePointer(this);
			}

			HasValueChanged = false;
			return base.ArrangeOverride(arrangeBounds);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			OnClicked(e);
		}

		public double Value 
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Pointer).OnValueChanged(
				(double)e.OldValue, (double)e.NewValue);
		}

		private bool insideValueChanged = false;
		private void OnValueChanged(double oldValue, double newValue)
		{
			// Rounding in UpdateDiscreteValue sets Value again and re-enters this method; the
			// guard drops that inner call, so only the outer call raises ValueChanged and carries
			// the caller's unrounded new value.
			if (insideValueChanged)
				return;

			if (IsDiscrete)
			{
				// The flag must be cleared afterwards, or every later change would be ignored; an
				// exception thrown by rounding would leave it set.
				insideValueChanged = true;
				UpdateDiscreteValue();
				insideValueChanged = false;
			}

			// Cleared again at the end of each arrange pass, so the scale can tell during
			// TransformPointer whether the value moved since the last layout.
			HasValueChanged = true;
			OnValueChanged(new ValueChangedEventArgs<double>(oldValue, newValue));
			InvalidateArrange();
		}

		internal bool HasValueChanged { get; private set; }

		public bool IsAnimated
		{
			get { return (bool)GetValue(IsAnimatedProperty); }
			set { SetValue(IsAnimatedProperty, value); }
		}

		public bool IsInteractive
		{
			get { return (bool)GetValue(IsInteractiveProperty); }
			set { SetValue(IsInteractiveProperty, value); }
		}

		public Length PointerWidth
		{
			get { return (Length)GetValue(PointerWidthProperty); }
			set { SetValue(PointerWidthProperty, value); }
		}

		private static void OnPointerWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Pointer).InvalidateMeasure();
		}

		public Length PointerHeight
		{
			get { return (Length)GetValue(PointerHeightProperty); }
			set { SetValue(PointerHeightProperty, value); }
		}

		private static void OnPointerHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Pointer).InvalidateMeasure();
		}

		public Length PointerOffset
		{
			get { return (Length)GetValue(PointerOffsetProperty); }
			set { SetValue(PointerOffsetProperty, value); }
		}

		private static void OnPointerOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Pointer).InvalidateArrange();
		}

		public Alignment Alignment
		{
			get { return (Alignment)GetValue(AlignmentProperty); }
			set { SetValue(AlignmentProperty, value); }
		}

		private static void OnAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Pointer).InvalidateArrange();
		}

		public bool IsDiscrete
		{
			get { return (bool)GetValue(IsDiscreteProperty); }
			set { SetValue(IsDiscreteProperty, value); }
		}

		private static void OnIsDiscreteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Pointer).UpdateDiscreteValue();
			(d as Pointer).InvalidateArrange();
		}

		private void UpdateDiscreteValue()
		{
			// Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
			Value = System.Math.Round(Value);
		}

		public double ActualPointerWidth
		{
			get { return (double)GetValue(ActualPointerWidthProperty); }
			private set { SetValue(ActualPointerWidthProperty, value); }
		}

		public double ActualPointerHeight
		{
			get { return (double)GetValue(ActualPointerHeightProperty); }
			private set { SetValue(ActualPointerHeightProperty, value); }
		}

		public event ValueChangedEventHandler<double> ValueChanged
		{
			add
			{
				var handler = this.ValueChangedEvent;
				ValueChangedEventHandler<double> comparand;
				// Lock-free subscribe: retries until no other thread replaced the delegate list
				// between the read and the compare-exchange.
				do
				{
					comparand = handler;
					var value2 = (ValueChangedEventHandler<double>)System.Delegate.Combine(comparand, value);
					handler = System.Threading.Interlocked.CompareExchange<ValueChangedEventHandler<double>>(ref this.ValueChangedEvent, value2, comparand);
				}
				while (handler != comparand);
			}
			remove
			{
				var handler = this.ValueChangedEvent;
				ValueChangedEventHandler<double> comparand;
				// Same retry loop as add, so a concurrent add or remove is not lost.
				do
				{
					comparand = handler;
					var value2 = (ValueChangedEventHandler<double>)System.Delegate.Remove(comparand, value);
					handler = System.Threading.Interlocked.CompareExchange<ValueChangedEventHandler<double>>(ref this.ValueChangedEvent, value2, comparand);
				}
				while (handler != comparand);
			}
		}

		protected virtual void OnValueChanged(ValueChangedEventArgs<double> e)
		{
			// The field is read twice, so a handler removed on another thread between the check
			// and the call can still leave a null to invoke.
			if (this.ValueChangedEvent != null)
				this.ValueChangedEvent(this, e);
		}

		/// <summary>
		/// Internal, so only gauge classes can subscribe; raised on every left-button press
		/// whatever IsInteractive holds.
		/// </summary>
		internal event System.EventHandler<MouseButtonEventArgs> Clicked;
		private void OnClicked(MouseButtonEventArgs e)
		{
			if (Clicked != null)
				Clicked(this, e);
		}
	}
}
