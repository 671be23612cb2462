using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Collections.Specialized;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight {
#else
namespace IxvoTran.Gauges.Wpf {
#endif
	/// <summary>
	/// Represents an indicator composed of multiple states.
	/// </summary>
	[ContentProperty("States")]
	public class Indicator : Control {
		private static readonly Type s_defaultStyleKey = typeof(Indicator);

		/// <summary>
		/// Initializes a new instance of the <see cref="Indicator">Indicator</see> class.
		/// </summary>
		public Indicator() {
			this.DefaultStyleKey = s_defaultStyleKey;
			// Assigning States here fires OnStatesChanged. That subscribes to the collection, so
			// intervals added later (for example as XAML content) re-evaluate the current state.
			States = new CustomIntervalCollection();
		}

		/// <summary>
		/// The first interval in collection order whose Contains accepts Value wins, so overlapping
		/// ranges resolve by order. If two listed intervals both contain 45, the earlier one is
		/// chosen. When none matches, or States is null, DefaultState is used, and it may itself be
		/// null.
		/// </summary>
		private void UpdateCurrentState() {
			CustomInterval state = null;
			if (States != null) {
				foreach (var s in States)
					if (s.IsWithinRange(Value)) {
						state = s;
						break;
					}
			}

			if (state == null)
				state = DefaultState;

			// CurrentState has no callback of its own. It is recomputed each time Value, States,
			// the collection contents or DefaultState change.
			CurrentState = state;
		}

		#region Dependency properties

		/// <summary>
		/// Identifies the CurrentState dependency property.
		/// </summary>
		public static readonly DependencyProperty CurrentStateProperty =
			DependencyProperty.Register(
				"CurrentState",
				typeof(CustomInterval),
				s_defaultStyleKey,
				new System.Windows.PropertyMetadata(null));

		/// <summary>
		/// Identifies the DefaultState dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultStateProperty =
			DependencyProperty.Register(
				"DefaultState",
				typeof(CustomInterval),
				s_defaultStyleKey,
				new System.Windows.PropertyMetadata(OnDefaultStateChanged));

		/// <summary>
		/// Identifies the Value dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register(
				"Value",
				typeof(double),
				s_defaultStyleKey,
				new System.Windows.PropertyMetadata(0.0, OnValueChanged));

		/// <summary>
		/// Identifies the States dependency property.
		/// </summary>
		public static readonly DependencyProperty StatesProperty =
			DependencyProperty.Register(
				"States",
				typeof(CustomIntervalCollection),
				s_defaultStyleKey,
				new System.Windows.PropertyMetadata(null, OnStatesChanged));

		/// <summary>
		/// Identifies the ActiveColor attached property.
		/// </summary>
		public static readonly DependencyProperty ActiveColorProperty =
		DependencyProperty.RegisterAttached(
			"ActiveColor",
			typeof(Color),
			s_defaultStyleKey,
			new System.Windows.PropertyMetadata(Colors.Red));

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the current state of the gauge.
		/// </summary>
		public CustomInterval CurrentState {
			get { return (CustomInterval)GetValue(CurrentStateProperty); }
			set { SetValue(CurrentStateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the default state of the gauge.
		/// </summary>
		public CustomInterval DefaultState {
			get { return (CustomInterval)GetValue(DefaultStateProperty); }
			set { SetValue(DefaultStateProperty, value); }
		}

		/// <summary>
		/// DefaultState matters only when no interval matches, but the state is recomputed in case
		/// it is the current fallback.
		/// </summary>
		private static void OnDefaultStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var me = d as Indicator;
			me.UpdateCurrentState();
		}

		/// <summary>
		/// Gets the current value of the gauge.
		/// </summary>
		public double Value {
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var me = d as Indicator;
			me.UpdateCurrentState();
		}

		/// <summary>
		/// Gets or sets the custom intervals determining the states of the gauge.
		/// </summary>
		public CustomIntervalCollection States {
			get { return (CustomIntervalCollection)GetValue(StatesProperty); }
			set { SetValue(StatesProperty, value); }
		}

		/// <summary>
		/// Unhooks the old collection so a replaced collection no longer drives this indicator, and
		/// hooks the new one. Then it recomputes, because the new set may match Value differently.
		/// </summary>
		private static void OnStatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var me = d as Indicator;
			if (e.OldValue != null)
				(e.OldValue as CustomIntervalCollection).CollectionChanged -= me.OnStatesChanged;
			if (e.NewValue != null)
				(e.NewValue as CustomIntervalCollection).CollectionChanged += me.OnStatesChanged;

			me.UpdateCurrentState();
		}

		/// <summary>
		/// Runs on adds, removes and replacements in States. Only collection changes raise this
		/// event.
		/// </summary>
		private void OnStatesChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateCurrentState();
		}

		#region Attached properties

		/// <summary>
		/// Gets the active color attached property value for the specified custom interval. 
		/// </summary>
		/// <param name="element">The custom interval whose attached property value is to be retrieved.</param>
		public static Color GetActiveColor(CustomInterval element) {
			// ActiveColor is attached to each interval rather than to the indicator, and defaults
			// to red.
			return (Color)element.GetValue(ActiveColorProperty);
		}

		/// <summary>
		/// Sets the active color attached property value for the specified custom interval. 
		/// </summary>
		/// <param name="element">The custom interval whose attached property value is to be set.</param>
		/// <param name="value">The attached property value.</param>
		public static void SetActiveColor(CustomInterval element, Color value) {
			element.SetValue(ActiveColorProperty, value);
		}

		#endregion

		#endregion
	}
}
