using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Shapes;
using GaugeGeometry;
using IxvoTran.Licensing;
using LicenseManager = IxvoTran.Licensing.LicenseManager;
using Tick = TickMarker;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Represents an abstract Scale.
	/// </summary>
	[TemplatePart(Name = "PART_ScaleRoot", Type = typeof(Grid))]
	public abstract class BaseScale : ItemsControl
	{
		public abstract double GetValueFromPoint(System.Windows.Point point);
		public abstract double GetAbsoluteValueFromPoint(Point point);

		/// <summary>
		/// Refreshes the component.
		/// </summary>
		internal abstract void UpdateScalePath();
		internal abstract Size GetPointerSize(Pointer owner, Size availableRange);
		internal abstract void ArrangePointer(Pointer owner);
		internal abstract Size GetTickSize(Tick tick, Size availableRange);
		internal abstract void ArrangeTick(Tick tick);
		internal abstract void ArrangeTickLabel(TickLabel label);
		internal abstract Size GetRangeSize(Range range, Size availableRange);
		internal abstract System.Windows.Media.Geometry GetRangeGeometry(Range range);
		internal abstract double GetLengthInAxis(Length value);

		/// <summary>
		/// Static initializers run in source order, so this field must stay above every Register
		/// call below; moved lower, they would get a null owner type.
		/// </summary>
		private static readonly Type thisType = typeof(BaseScale);

		#region Fields

		private string _licenseKey;
		private EventHandler<QueryLabelValueEventArgs> queryLabelValueEvent;
		private int beginInitCounter;

		private Panel ticksPanel;
		private Panel ticksHostPanel;
		private Panel rangesPanel;
		private Panel rangesHostPanel;
		private Panel tickLabelsPanel;
		private Panel tickLabelsHostPanel;
		private Panel pointersPanel;
		private Panel pointersHostPanel;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the BaseScale class.
		/// </summary>
		protected BaseScale()
		{
			// Read once here. CanAnimate queries the designer again on each call instead.
			inDesignMode = DesignerProperties.GetIsInDesignMode(this);

			ticksPanel = new Canvas();
			rangesPanel = new Canvas();
			tickLabelsPanel = new Canvas();
			pointersPanel = new Canvas();

			// The callbacks fired by these assignments reach BuildTicks, which returns early while
			// the counter is raised. EndInit then builds the ticks once. The panels are created
			// above because AddPointer and BuildTicks use them.
			this.BeginInit();
			this.Pointers = new ObservableCollection<Pointer>();
			this.Ranges = new ObservableCollection<Range>();

			// Set tick properties regardless the style of the scale.
			this.MajorTickSettings = new MajorTickSettings();
			this.MiddleTickSettings = new MiddleTickSettings();
			this.MinorTickSettings = new MinorTickSettings();

			this.EndInit();

			// Each size change re-renders through the derived class's RenderScale.
			this.SizeChanged += delegate(object s, SizeChangedEventArgs e)
			{
				RefreshScale();
			};
		}

		#endregion

		#region Properties

		#region Pointers

		/// <summary>
		/// Using a DependencyProperty as the backing store for Pointers.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty PointersProperty = 
						DependencyProperty.Register("Pointers", typeof(ObservableCollection<Pointer>), 
	 						thisType, new PropertyMetadata(new PropertyChangedCallback(OnPointersChanged)));

		/// <summary>
		/// Gets or sets the collection of pointers associated with the scale.
		/// </summary>
		public ObservableCollection<Pointer> Pointers
		{
			get { return this.GetValue(PointersProperty) as ObservableCollection<Pointer>; }
			set { this.SetValue(PointersProperty, value); }
		}

		/// <summary>
		/// Occurs when the Pointers property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnPointersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Unhooks the old collection and hooks the new one. Items already in the new
			// collection are added here, because no CollectionChanged is raised for them.
			BaseScale owner = d as BaseScale;
			if(e.OldValue != null)
			{
				(e.OldValue as ObservableCollection<Pointer>).CollectionChanged -= new NotifyCollectionChangedEventHandler(owner.OnPointersChanged);
				foreach(Pointer pointer in e.OldValue as ObservableCollection<Pointer>)
					owner.RemovePointer(pointer);
			}
			if(e.NewValue != null)
			{
				var collection = e.NewValue as ObservableCollection<Pointer>;
				collection.CollectionChanged += new NotifyCollectionChangedEventHandler(owner.OnPointersChanged);
				// Initialize the collection
				foreach(Pointer pointer in collection)
				{
					owner.AddPointer(pointer);
				}
			}
		}

		/// <summary>
		/// New items are handled before old ones. A Reset arrives with both lists null, so the
		/// pointers no longer in the collection are removed from the panel.
		/// </summary>
		private void OnPointersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(e.Action == NotifyCollectionChangedAction.Reset)
			{
				var collection = sender as ObservableCollection<Pointer>;
				var stale = new List<Pointer>();
				foreach(Pointer pointer in this.pointersPanel.Children)
					if(collection == null || !collection.Contains(pointer))
						stale.Add(pointer);
				foreach(Pointer pointer in stale)
					RemovePointer(pointer);
			}
			if(e.NewItems != null)
			{
				foreach(Pointer pointer in e.NewItems)
				{
					AddPointer(pointer);
				}
			}

			if(e.OldItems != null)
			{
				foreach(Pointer pointer in e.OldItems)
				{
					RemovePointer(pointer);
				}
			}
		}

		#endregion

		#region Ranges

		/// <summary>
		/// Using a DependencyProperty as the backing store for Ranges.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty RangesProperty =
						DependencyProperty.Register("Ranges", typeof(ObservableCollection<Range>),
	 						thisType, new PropertyMetadata(new PropertyChangedCallback(OnRangesChanged)));

		/// <summary>
		/// Gets or sets a collection of ranges associated with
		/// the scale.
		/// </summary>
		public ObservableCollection<Range> Ranges
		{
			get { return this.GetValue(RangesProperty) as ObservableCollection<Range>; }
			set { this.SetValue(RangesProperty, value); }
		}

		/// <summary>
		/// Occurs when the Ranges property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnRangesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			BaseScale owner = d as BaseScale;
			if(e.OldValue != null)
			{
				(e.OldValue as ObservableCollection<Range>).CollectionChanged -= new NotifyCollectionChangedEventHandler(owner.OnRangesChanged);
				foreach(Range range in e.OldValue as ObservableCollection<Range>)
					owner.RemoveRange(range);
			}
			if(e.NewValue != null)
			{
				var collection = e.NewValue as ObservableCollection<Range>;
				collection.CollectionChanged += new NotifyCollectionChangedEventHandler(owner.OnRangesChanged);
				// Initialize the collection
				foreach(Range range in collection)
				{
					owner.AddRange(range);
				}
			}
		}

		private void OnRangesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(e.NewItems != null)
			{
				foreach(Range range in e.NewItems)
				{
					AddRange(range);
				}
			}

			if(e.OldItems != null)
			{
				foreach(Range range in e.OldItems)
				{
					RemoveRange(range);
				}
			}
		}

		#endregion

		#region MinValue

		/// <summary>
		/// Using a DependencyProperty as the backing store for MinValue.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty MinValueProperty = 
							DependencyProperty.Register("MinValue", typeof(double), thisType, 
								new PropertyMetadata((double)0, new PropertyChangedCallback(OnMinValueChanged)));

		/// <summary>
		/// Gets or sets a minimum value represented by the
		/// scale.
		/// </summary>
		public double MinValue
		{
			get { return (double)GetValue(MinValueProperty); }
			set { this.SetValue(MinValueProperty, value);	}
		}

		/// <summary>
		/// Occurs when the MinValue property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, true, true);
		}

		#endregion

		#region MaxValue

		/// <summary>
		/// Using a DependencyProperty as the backing store for MaxValue.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty = 
							DependencyProperty.Register("MaxValue", typeof(double), thisType, 
								new PropertyMetadata((double)100, new PropertyChangedCallback(OnMaxValueChanged)));

		/// <summary>
		/// Gets or sets a maximum value represented by the scale.
		/// </summary>
		public double MaxValue
		{
			get { return (double)GetValue(MaxValueProperty); }
			set { this.SetValue(MaxValueProperty, value); }
		}

		/// <summary>
		/// Occurs when the MaxValue property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, true, true);
		}

		#endregion

		#region Stroke

		/// <summary>
		/// Using a DependencyProperty as the backing store for Stroke.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty StrokeProperty = 
							DependencyProperty.Register("Stroke", typeof(Brush), 
								thisType, new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a System.Windows.Media.Brush
		/// that represents the scale's stroke.
		/// </summary>
		public Brush Stroke
		{
			get { return GetValue(StrokeProperty) as Brush; }
			set { this.SetValue(StrokeProperty, value); }
		}

		#endregion

		#region StrokeThickness

		/// <summary>
		/// Using a DependencyProperty as the backing store for StrokeThickness.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty StrokeThicknessProperty = 
							DependencyProperty.Register("StrokeThickness", typeof(double), 
								thisType, new PropertyMetadata((double)0));

		/// <summary>
		/// Gets or sets the scale's stroke thickness.
		/// </summary>
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { this.SetValue(StrokeThicknessProperty, value); }
		}

		#endregion
		
		#region Fill

		/// <summary>
		/// Using a DependencyProperty as the backing store for Fill.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty FillProperty = 
							DependencyProperty.Register("Fill", typeof(Brush), thisType, new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a System.Windows.Media.Brush
		/// that represents the scale's fill.
		/// </summary>
		public Brush Fill
		{
			get { return GetValue(FillProperty) as Brush; }
			set { this.SetValue(FillProperty, value); }
		}

		#endregion

		#region Ticks
		
		#region MajorTickSettings

		/// <summary>
		/// Using a DependencyProperty as the backing store for MajorTickSettings.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty MajorTickSettingsProperty = 
							DependencyProperty.Register("MajorTickSettings", typeof(MajorTickSettings), 
								thisType, new PropertyMetadata(new PropertyChangedCallback(OnMajorTickSettingsChanged)));

		/// <summary>
		/// Gets the settings for the major ticks.
		/// </summary>
		public MajorTickSettings MajorTickSettings
		{
			get { return this.GetValue(MajorTickSettingsProperty) as MajorTickSettings; }
			set { this.SetValue(MajorTickSettingsProperty, value); }
		}

		/// <summary>
		/// Occurs when the MajorTickSettings property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnMajorTickSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as BaseScale;
			owner.OnTickSettingsChanged(e.OldValue as TickSettings, e.NewValue as TickSettings);
		}

		#endregion

		#region MiddleTickSettings

		/// <summary>
		/// Using a DependencyProperty as the backing store for MiddleTickSettings.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty MiddleTickSettingsProperty = 
							DependencyProperty.Register("MiddleTickSettings", typeof(MiddleTickSettings), 
								thisType, new PropertyMetadata(new PropertyChangedCallback(OnMiddleTickSettingsChanged)));

		/// <summary>
		/// Gets the settings for the middle ticks.
		/// </summary>
		public MiddleTickSettings MiddleTickSettings
		{
			get { return this.GetValue(MiddleTickSettingsProperty) as MiddleTickSettings; }
			set { this.SetValue(MiddleTickSettingsProperty, value); }
		}

		/// <summary>
		/// Occurs when the MiddleTickSettings property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnMiddleTickSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as BaseScale;
			owner.OnTickSettingsChanged(e.OldValue as TickSettings, e.NewValue as TickSettings);
		}

		#endregion

		#region MinorTickSettings

		/// <summary>
		/// Using a DependencyProperty as the backing store for MinorTickSettings.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty MinorTickSettingsProperty = 
							DependencyProperty.Register("MinorTickSettings", typeof(MinorTickSettings), 
								thisType, new PropertyMetadata(new PropertyChangedCallback(OnMinorTickSettingsChanged)));

		/// <summary>
		/// Gets the settings for the minor ticks.
		/// </summary>
		public MinorTickSettings MinorTickSettings
		{
			get { return this.GetValue(MinorTickSettingsProperty) as MinorTickSettings; }
			set { this.SetValue(MinorTickSettingsProperty, value); }
		}

		/// <summary>
		/// Occurs when the MinorTickSettings property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnMinorTickSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as BaseScale;
			owner.OnTickSettingsChanged(e.OldValue as TickSettings, e.NewValue as TickSettings);
		}

		#endregion

		#region OnTickSettingsChanged

		/// <summary>
		/// Occurs when a tick settings property of the scale changes.
		/// </summary>
		/// <param name="oldValue">Old tick settings.</param>
		/// <param name="newValue">New tick settings.</param>
		private void OnTickSettingsChanged(TickSettings oldValue, TickSettings newValue)
		{
			if(oldValue != null)
			{
				oldValue.PropertyChanged -= new PropertyChangedEventHandler(OnTickSettingsChanged);
				this.Items.Remove(oldValue);
			}

			if(newValue != null)
			{
				newValue.PropertyChanged += new PropertyChangedEventHandler(OnTickSettingsChanged);
				this.Items.Add(newValue);
			}

			InvalidateScale(this, true);
		}

		/// <summary>
		/// Occurs when a property of a tick settings object changes.
		/// </summary>
		/// <param name="sender">Who raised this event.</param>
		/// <param name="e">A set of event arguments.</param>
		private void OnTickSettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			// Plain PropertyChangedEventArgs always rebuild. A PropertyUpdateEventArgs rebuilds
			// only when RequiresUpdate is true.
			PropertyUpdateEventArgs arguments = e as PropertyUpdateEventArgs;
			if(arguments != null)
				if(arguments.RequiresUpdate == false)
					return;

			InvalidateScale(this, true);
		}

		#endregion

		#endregion

		#region Geometry

		#region StartWidth

		/// <summary>
		/// Using a DependencyProperty as the backing store for StartWidth.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty StartWidthProperty = 
							DependencyProperty.Register("StartWidth", typeof(Length), thisType, 
								new PropertyMetadata(new PropertyChangedCallback(OnStartWidthChanged)));

		/// <summary>
		/// Gets or sets the scale's start width in pixels.
		/// </summary>
		public Length StartWidth
		{
			get { return (Length)this.GetValue(StartWidthProperty); }
			set { this.SetValue(StartWidthProperty, value); }
		}

		/// <summary>
		/// Occurs when the StartWidth property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnStartWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, false, true);
		}

		#endregion

		#region EndWidth

		/// <summary>
		/// Using a DependencyProperty as the backing store for EndWidth.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty EndWidthProperty = 
							DependencyProperty.Register("EndWidth", typeof(Length), thisType, 
								new PropertyMetadata(new PropertyChangedCallback(OnEndWidthChanged)));

		/// <summary>
		/// Gets or sets the scale's end width in pixels.
		/// </summary>
		public Length EndWidth
		{
			get { return (Length)this.GetValue(EndWidthProperty); }
			set { this.SetValue(EndWidthProperty, value); }
		}

		/// <summary>
		/// Occurs when the EndWidth property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnEndWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, false, true);
		}

		#endregion

		#region FunctionType

		/// <summary>
		/// Using a DependencyProperty as the backing store for FunctionType.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty FunctionTypeProperty = 
						DependencyProperty.Register("FunctionType", typeof(FunctionType), thisType, 
										new PropertyMetadata(FunctionType.Linear, new PropertyChangedCallback(OnFunctionTypeChanged)));

		/// <summary>
		/// Gets or sets a value specifying the way scale
		/// values are mapped to screen coordinates.
		/// </summary>
		public FunctionType FunctionType
		{
			get { return (FunctionType)this.GetValue(FunctionTypeProperty); }
			set { this.SetValue(FunctionTypeProperty, value); }
		}

		/// <summary>
		/// Occurs when the FunctionType property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnFunctionTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, true);
		}

		#endregion

		#region FunctionArgument

		/// <summary>
		/// Using a DependencyProperty as the backing store for FunctionArgument.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty FunctionArgumentProperty = 
						DependencyProperty.Register("FunctionArgument", typeof(double), thisType, 
								new PropertyMetadata(new PropertyChangedCallback(OnFunctionArgumentChanged)));

		/// <summary>
		/// Gets or sets a custom argument for the function.
		/// Use FunctionType to set the intended function. The argument
		/// represents the pow in linear function and the base in logarithmic function.
		/// </summary>
		public double FunctionArgument
		{
			get { return (double)this.GetValue(FunctionArgumentProperty); }
			set { this.SetValue(FunctionArgumentProperty, value); }
		}

		/// <summary>
		/// Occurs when the FunctionArgument property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnFunctionArgumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, true);
		}

		#endregion

		#region LogarithmBase

		/// <summary>
		/// Using a DependencyProperty as the backing store for LogarithmBase.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty LogarithmBaseProperty = 
						DependencyProperty.Register("LogarithmBase", typeof(double), thisType, 
							new PropertyMetadata((double)10, new PropertyChangedCallback(OnLogarithmBaseChanged)));

		/// <summary>
		/// Gets or sets the custom argument for the logarithmic function.
		/// </summary>
		public double LogarithmBase
		{
			get { return (double)this.GetValue(LogarithmBaseProperty); }
			set { this.SetValue(LogarithmBaseProperty, value); }
		}

		/// <summary>
		/// Occurs when the LogarithmBase property changes.
		/// </summary>
		/// <param name="owner">Who owns the changed property.</param>
		/// <param name="e">A set of event arguments.</param>
		private static void OnLogarithmBaseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			InvalidateScale(d, true);
		}

		#endregion

		#region ScaleProperty

		/// <summary>
		/// Using a DependencyProperty as the backing store for ScaleProperty.  This enables animation, styling, binding, etc...
		/// </summary>
		internal static readonly DependencyProperty ScaleProperty = 
							DependencyProperty.RegisterAttached("Scale", thisType, thisType,
								new PropertyMetadata(null));

		/// <summary>
		/// Gets the scale which owns the specified component.
		/// </summary>
		/// <param name="component">The sub-component which's owner to get.</param>
		/// <returns>The scale which owns the component.</returns>
		internal static BaseScale GetScale(DependencyObject component)
		{
			return component.GetValue(ScaleProperty) as BaseScale;
		}

		/// <summary>
		/// Sets the scale to which the specified component belongs.
		/// </summary>
		/// <param name="component">The component which's owner to set.</param>
		/// <param name="value">The Gauge which owns the component.</param>
		internal static void SetScale(DependencyObject component, BaseScale value)
		{
			component.SetValue(ScaleProperty, value);
		}

		/// <summary>
		/// Clears the value of the scale property on the specified component.
		/// </summary>
		/// <param name="component">The component which's property value to clear.</param>
		internal static void ClearScale(DependencyObject component)
		{
			component.ClearValue(ScaleProperty);
		}

		#endregion

		#region CustomFunction

		private FunctionDelegate _customFunction;
		/// <summary>
		/// Gets or sets a custom function for mapping scale denominations to screen coordinates.
		/// </summary>
		public FunctionDelegate CustomFunction
		{
			get { return _customFunction; }
			set
			{
				// Delegate inequality compares target and method, so assigning an equal delegate
				// does not rebuild the ticks.
				if (_customFunction != value)
				{
					_customFunction = value;
					BaseScale.InvalidateScale(this, true);
				}
			}
		}

		private FunctionDelegate _reversedCustomFunction;
		/// <summary>
		/// Gets or sets a custom function for mapping screen coordinates to scale denominations.
		/// </summary>
		public FunctionDelegate ReversedCustomFunction
		{
			get { return _reversedCustomFunction; }
			set
			{
				if (_reversedCustomFunction != value)
				{
					_reversedCustomFunction = value;
					BaseScale.InvalidateScale(this, true);
				}
			}
		}

		/// <summary>
		/// Inverse of ApplyFunction. Custom uses ReversedCustomFunction and falls back to the
		/// identity when it is null.
		/// </summary>
		internal double ApplyReversedFunction(double value)
		{
			switch (FunctionType)
			{
			case FunctionType.Linear: return value;
			case FunctionType.Logarithmic:
					// Cope with divisions by zero
					if (Math.Abs(this.MaxValue - this.MinValue) < double.Epsilon)
						return value;
					if (Math.Abs(value - this.MinValue) < double.Epsilon)
						return value;

					double minValue = this.MinValue;
					if (minValue < 1)
						minValue = 1;   // Logarithm

					double maxValue = this.MaxValue;
					if (Math.Abs(maxValue - minValue) < double.Epsilon)
						return value;
					// With min 1, max 1000 and base 10, the value 31.6 gives log 1.5 / 3 = 0.5,
					// then 0.5 * 999 + 1 = 500.5. A value of zero gives -Infinity from Math.Log,
					// and a negative value gives NaN.
					return (Math.Log(value / minValue, this.LogarithmBase) 
								/ Math.Log(maxValue / minValue, this.LogarithmBase)) * (maxValue - minValue) + minValue;
				case FunctionType.Custom:
					if (ReversedCustomFunction != null)
						return ReversedCustomFunction(value, FunctionArgument);
					break;
			}
			return value;
		}

		/// <summary>
		/// Maps a linear scale position to a displayed value. Linear is the identity, and Custom
		/// falls back to the identity when CustomFunction is null.
		/// </summary>
		internal double ApplyFunction(double value)
		{
			switch (FunctionType)
			{
			case FunctionType.Linear: return value;
			case FunctionType.Logarithmic:
                {
                    // A zero-width range would divide by zero below. A value at MinValue is
                    // returned unchanged.
                    if (Math.Abs(this.MaxValue - this.MinValue) < double.Epsilon)
                        return value;
                    if (Math.Abs(value - this.MinValue) < double.Epsilon)
                        return value;
                    double minValue = this.MinValue;
                    // A minimum below 1 is treated as 1, so max / min stays positive for the
                    // logarithm. The later check catches MaxValue equal to that clamped 1.
                    if (minValue < 1)
                        minValue = 1;   // Logarithm

                    double maxValue = this.MaxValue;

                    if (Math.Abs(maxValue - minValue) < double.Epsilon)
                        return value;

                    // The fraction of the linear range becomes a fraction of the log range. With
                    // min 1, max 1000 and base 10, the value 500.5 is halfway, which gives 10^(0.5
                    // * 3) ≈ 31.6. The value at MaxValue maps back to MaxValue.
                    return Math.Pow(this.LogarithmBase, (((value - minValue) / (maxValue - minValue)) * Math.Log(maxValue / minValue, this.LogarithmBase))) * minValue;
                }
				case FunctionType.Custom:
					if (CustomFunction != null)
						return CustomFunction(value, FunctionArgument);
					break;
			}
			return value;
		}

		#endregion

		#region EnableAnimation

		/// <summary>
		/// Using a DependencyProperty as the backing store for EnableAnimation.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty EnableAnimationProperty = 
							DependencyProperty.Register("EnableAnimation", typeof(bool), thisType,
                                new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets a value indicating whether scale's pointers are animated.
		/// </summary>
		public bool EnableAnimation
		{
            get { return (bool)GetValue(EnableAnimationProperty); }
			set { this.SetValue(EnableAnimationProperty, value); }
		}

		/// <summary>
		/// Animation runs only at run time and only while EnableAnimation is set.
		/// </summary>
		internal bool CanAnimate()
		{
            return !DesignerProperties.GetIsInDesignMode(this) && this.EnableAnimation;
		}

        #endregion

        #region PointerAnimationDuration

        /// <summary>
        /// Using a DependencyProperty as the backing store for PointerAnimationDuration.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty PointerAnimationDurationProperty =
                            DependencyProperty.Register("PointerAnimationDuration", typeof(TimeSpan), thisType,
                                new PropertyMetadata(TimeSpan.FromSeconds(1)));

        /// <summary>
        /// Gets or sets the duration of the animation of pointers.
        /// </summary>
        public TimeSpan PointerAnimationDuration
        {
            get { return (TimeSpan)GetValue(PointerAnimationDurationProperty); }
            set { this.SetValue(PointerAnimationDurationProperty, value); }
        }

        /// <summary>
        /// Using a DependencyProperty as the backing store for PointerAnimationSpeedRatio.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty PointerAnimationSpeedRatioProperty =
                            DependencyProperty.Register("PointerAnimationSpeedRatio", typeof(double), thisType,
                                new PropertyMetadata((double)1));

        /// <summary>
        /// Gets or sets the speed ratio of the pointers animation.
        /// </summary>
        public double PointerAnimationSpeedRatio
        {
            get { return (double)GetValue(PointerAnimationSpeedRatioProperty); }
            set { this.SetValue(PointerAnimationSpeedRatioProperty, value); }
        }

        /// <summary>
        /// Identifies the PointerAnimationDecelerationRatio dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerAnimationDecelerationRatioProperty =
                            DependencyProperty.Register("PointerAnimationDecelerationRatio", typeof(double), thisType,
                                new PropertyMetadata((double)0));

        /// <summary>
        /// Gets or sets the part of the pointers animation spent slowing down (0 to 1).
        /// </summary>
        public double PointerAnimationDecelerationRatio
        {
            get { return (double)GetValue(PointerAnimationDecelerationRatioProperty); }
            set { this.SetValue(PointerAnimationDecelerationRatioProperty, value); }
        }

        #endregion
		
		#region DefaultPointerStyle

		/// <summary>
		/// Using a DependencyProperty as the backing store for DefaultPointerStyle.  This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty DefaultPointerStyleProperty = 
							DependencyProperty.Register("DefaultPointerStyle", typeof(Style), thisType,
								new PropertyMetadata(null, new PropertyChangedCallback(OnDefaultPointerStyleChanged)));

		/// <summary>
		/// Gets or sets the style that will be applied to the scale's pointers.
		/// </summary>
		public Style DefaultPointerStyle
		{
			get	{ return (Style)GetValue(DefaultPointerStyleProperty);	}
			set	{ this.SetValue(DefaultPointerStyleProperty, value); }
		}

		private static void OnDefaultPointerStyleChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			BaseScale scale = s as BaseScale;
			scale.OnDefaultPointerStyleChanged(e.OldValue as Style, e.NewValue as Style);
		}

		/// <summary>
		/// Only pointers without a style receive the new default. Pointers that took the previous
		/// default keep it, because their Style is no longer null.
		/// </summary>
		private void OnDefaultPointerStyleChanged(Style oldValue, Style newValue)
		{
			foreach (Pointer item in Pointers)
			{
				if (item.Style == null)
					item.Style = newValue;
			}
		}

		#endregion

		#region IsMouseCaptured

		private bool _isMouseCaptured;
		private bool IsMouseCaptured
		{
			get { return _isMouseCaptured; }
			set { _isMouseCaptured = value; }
		}

		#endregion
		
		#region LicenseKey

		/// <summary>
		/// Gets or sets the license key.
		/// </summary>
		[DescriptionAttribute("The license key of the control.")]
		[DefaultValueAttribute("")]
		public string LicenseKey
		{
			get { return _licenseKey; }
			set
			{
				if (_licenseKey == value)
					return;

				_licenseKey = value;
				LicenseManager.AddLicense(value);
			}
		}

		#endregion

		#region IsLicensed

		/// <summary>
		/// Returns whether the execution assembly is licenses to be used
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				// Expects the executing assembly to carry ReleaseDateAttribute. Without it,
				// attr[0] throws.
				object[] attr = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false);
				ReleaseDateAttribute rda = (ReleaseDateAttribute)attr[0];
				DateTime ReleaseDate = rda.ToDateTime();
				KeyValidity validity = LicenseManager.CheckLicense(ReleaseDate, "IxvoTran.Gauges used without a valid license.",
											"Get an unlimited-evaluation version at http://www.gaugevendor.example/request_eval.aspx");
				return (validity == KeyValidity.Valid);
			}
		}

		#endregion

		#region IsDesignMode

		private readonly bool inDesignMode;

		/// <summary>
		/// Gets whether the roots the control is displayed on is in design mode.
		/// </summary>
		internal bool IsDesignMode
		{
			get { return inDesignMode; }
		}
		
		#endregion
		
		#endregion

		#endregion

		#region Events

		#region PointerClicked

		/// <summary>
		/// Occurs when a pointer is clicked.
		/// </summary>
		public event EventHandler<GaugeMouseEventArgs> PointerClicked;

		#endregion

		#region RangeClicked

		/// <summary>
		/// Occurs when a range is clicked.
		/// </summary>
		public event EventHandler<GaugeMouseEventArgs> RangeClicked;

		#endregion

		#region ScaleGeometryClicked

		/// <summary>
		/// Occurs when the geometry of the scale is clicked.
		/// </summary>
		public event EventHandler<GaugeMouseEventArgs> ScaleGeometryClicked;

		#endregion

		#region ScaleClicked

		/// <summary>
		/// Occurs when the scale is clicked.
		/// </summary>
		public event EventHandler<GaugeMouseEventArgs> ScaleClicked;

		#endregion

		#region QueryLabelValue

		/// <summary>
		/// Occurs when the value of a scale is about to be changed.
		/// </summary>
		public event EventHandler<QueryLabelValueEventArgs> QueryLabelValue
		{
			// Adding or removing a handler changes label text, so ticks are rebuilt. Synchronized
			// locks on the instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				queryLabelValueEvent += value;
				InvalidateScale(this, true);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				queryLabelValueEvent -= value;
				InvalidateScale(this, true);
			}
		}

		#endregion

		#endregion

		#region Methods

		#region BeginInit

		/// <summary>
		/// Begins the initialization of the scale.
		/// </summary>
		public void BeginInit()
		{
			beginInitCounter++;
		}

		#endregion

		#region EndInit

		/// <summary>
		/// Ends the initialization of the scale.
		/// </summary>
		public void EndInit()
		{
			// Rebuilds on every call. BuildTicks itself returns early until the outermost EndInit.
			beginInitCounter--;
			this.BuildTicks();
		}

		#endregion

		#region OnApplyTemplate

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application
		/// code or internal processes (such as a rebuilding layout pass) call
		/// System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this means
		/// the method is called just before a UI element displays in an
		/// application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// An element can have only one parent. The inner canvases are detached from the
			// previous template's hosts before being added to the new ones. A missing host part
			// leaves that canvas detached and not shown.
			base.OnApplyTemplate();

			// Reset all visual children as the style of the control could have changed.
			if(ticksHostPanel != null)
			{
				ticksHostPanel.Children.Remove(ticksPanel);
				ticksHostPanel = null;
			}

			if(rangesHostPanel != null)
			{
				rangesHostPanel.Children.Remove(rangesPanel);
				rangesHostPanel = null;
			}

			if (pointersHostPanel != null)
			{
				pointersHostPanel.Children.Remove(pointersPanel);
				pointersHostPanel = null;
			}

			if(tickLabelsHostPanel != null)
			{
				tickLabelsHostPanel.Children.Remove(tickLabelsPanel);
				tickLabelsHostPanel = null;
			}

			Panel tickPanelHost = this.GetTemplateChild("ticksTemplatePart") as Panel;
			if(tickPanelHost != null)
			{
				tickPanelHost.Children.Add(ticksPanel);
				ticksHostPanel = tickPanelHost;
			}

			Panel rangesPanelHost = this.GetTemplateChild("rangesTemplatePart") as Panel;
			if(rangesPanelHost != null)
			{
				rangesPanelHost.Children.Add(rangesPanel);
				rangesHostPanel = rangesPanelHost;
			}

            Panel pointersPanelHost = this.GetTemplateChild("pointersTemplatePart") as Panel;
            if (pointersPanelHost != null)
            {
                pointersPanelHost.Children.Add(pointersPanel);
                pointersHostPanel = pointersPanelHost;
            }

			Panel tickLabelsHost = this.GetTemplateChild("tickLabelsTemplatePart") as Panel;
			if(tickLabelsHost != null)
			{
				tickLabelsHost.Children.Add(tickLabelsPanel);
				tickLabelsHostPanel = tickLabelsHost;
			}

			Path scalePath = this.GetTemplateChild("scalePathTemplatePart") as System.Windows.Shapes.Path;
			if(scalePath != null)
			{
				// The handler is attached to each new template's path.
				scalePath.MouseLeftButtonDown += new MouseButtonEventHandler(OnScalePathClicked);
			}

			// The license is checked on every template application. The notice is added only
			// outside the designer, and only then is a template without ScaleRoot rejected.
			if (this.IsLicensed == false)
			{
				if (!IsDesignMode)
				{
					Grid scaleRoot = this.GetTemplateChild("ScaleRoot") as Grid;
					if (scaleRoot == null)
						throw new InvalidOperationException("Missing template part for BaseScale.");

					UIElementCollection children = scaleRoot.Children;

					Border b = new Border();
					b.Background = new SolidColorBrush(Color.FromArgb(220, 255, 255, 255));
					b.Padding = new Thickness(1);
					b.HorizontalAlignment = HorizontalAlignment.Left;
					b.VerticalAlignment = VerticalAlignment.Top;

					TextBlock tb = new TextBlock();
					tb.Text = "No valid IxvoTran.Gauges license found for this application.";
					tb.Foreground = new SolidColorBrush(Colors.Red);
					tb.FontFamily = new FontFamily("Verdana");
					tb.FontSize = 10;
					tb.FontWeight = FontWeights.Normal;

					b.Child = tb;

					children.Add(b);
				}
			}
		}

		#endregion

		#region MeasureOverride

		/// <summary>
		/// When implemented in a derived class, returns class-specific layout
		/// size values. In simplest terms, this is the method that determines
		/// how any custom layout panel sizes itself and positions its child
		/// elements.
		/// </summary>
		/// <param name="constraint">
		/// A size value that can be used to constrain output of the
		/// System.Windows.Controls.Panel.MeasureOverride(System.Windows.Size) method.
		/// </param>
		/// <returns>
		/// The size that this System.Windows.Controls.Panel object determines it needs
		/// during layout, based on its calculations of child object allotted sizes.
		/// </returns>
		protected override Size MeasureOverride(Size constraint)
		{
			// Children are re-measured against the new constraint, and the scale re-renders on
			// every measure pass. The casts rely on each canvas holding only its own element type.
			foreach (Pointer pointer in this.pointersPanel.Children)
				pointer.InvalidateMeasure();

			foreach(Range range in this.rangesPanel.Children)
				range.InvalidateMeasure();

			foreach(Tick tick in this.ticksPanel.Children)
				tick.InvalidateMeasure();

			foreach(TickLabel tickText in this.tickLabelsPanel.Children)
				tickText.InvalidateMeasure();

			RefreshScale();

			return base.MeasureOverride(constraint);
		}

		#endregion
		
		#region OnMouseLeftButtonDown

		/// <summary>
		/// Called before the MouseLeftButtonDown event occurs.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown (e);

			// ScaleClicked is raised before the pointers move, so handlers still see the old
			// pointer values.
			OnScaleClicked(e);
			bool mouseCaptured = this.CaptureMouse();
			// This flag, not the result of CaptureMouse, is what lets OnMouseMove keep dragging
			// pointers.
			this.IsMouseCaptured = true;
			UpdatePointersFromPoint(e.GetPosition(this));
		}

		#endregion
		
		#region OnMouseMove

		/// <summary>
		/// Called before the MouseMove event occurs.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.IsMouseCaptured)
			{
				UpdatePointersFromPoint(e.GetPosition(this));
			}
		}

		#endregion
		
		#region OnMouseLeftButtonUp

		/// <summary>
		/// Called before the MouseLeftButtonUp event occurs.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			// Capture is released only if this control started it.
			if (this.IsMouseCaptured)
			{
				this.IsMouseCaptured = false;
				ReleaseMouseCapture();
			}
		}
		
		#endregion

		#region UpdatePointersFromPoint

		/// <summary>
		/// The point is read as a linear position and then mapped, so dragged pointers get the same
		/// kind of value the ticks show. Every interactive pointer receives the same value, and
		/// non-interactive pointers never move.
		/// </summary>
		internal void UpdatePointersFromPoint(Point point)
		{
			double value = this.GetValueFromPoint(point);
			value = ApplyFunction(value);

			foreach(Pointer pointer in Pointers)
			{
				if (pointer.IsInteractive)
					pointer.Value = value;
			}
		}

		#endregion
		
		#region ArrangeOverride

		/// <summary>
		/// When implemented in a derived class, returns class-specific layout
		/// size values. In simplest terms, this is the method that determines
		/// how any custom layout panel sizes itself and positions its child
		/// elements.
		/// </summary>
		/// <param name="finalSize">
		/// A size value that can be used to constrain output of the
		/// System.Windows.Controls.Panel.MeasureOverride(System.Windows.Size) method.
		/// </param>
		/// <returns>
		/// The size that this System.Windows.Controls.Panel object determines it needs
		/// during layout, based on its calculations of child object allotted sizes.
		/// </returns>
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			foreach (Pointer pointer in this.pointersPanel.Children)
				pointer.InvalidateArrange();

			foreach(Range range in this.rangesPanel.Children)
				range.InvalidateArrange();

			foreach(Tick tick in this.ticksPanel.Children)
				tick.InvalidateArrange();

			foreach(TickLabel label in this.tickLabelsPanel.Children)
				label.InvalidateArrange();

			return base.ArrangeOverride(arrangeBounds);
		}

		#endregion		

		#region RefreshScale

		private void RefreshScale()
		{
			UpdateScalePath();
		}

		#endregion

		#region RefreshRanges

		private void RefreshRanges()
		{
			foreach (Range range in this.rangesPanel.Children)
				range.UpdatePathData();
		}

		#endregion

		#region InvalidateScale

		internal static void InvalidateScale(DependencyObject d, bool recalculateScaleInformation)
		{
			InvalidateScale(d, recalculateScaleInformation, false);
		}

		/// <summary>
		/// Does nothing for objects that are not scales. MinValue and MaxValue rebuild ticks and
		/// range paths. StartWidth and EndWidth redo only range paths. Function changes rebuild
		/// only ticks. Every call re-arranges and re-renders.
		/// </summary>
		internal static void InvalidateScale(DependencyObject d, bool recalculateScaleInformation, bool refreshRangesAndPointersStyle)
		{
			BaseScale scale = d as BaseScale;
			if (scale == null)
				return;

			if (recalculateScaleInformation)
				scale.BuildTicks();

			if (refreshRangesAndPointersStyle)
				scale.RefreshRanges();

			scale.InvalidateArrange();
			scale.RefreshScale();
		}

		#endregion

		#region ToAbsoluteLength

		/// <summary>
		/// An absolute length is taken as is. A relative length is a percentage of the overall
		/// length, so 25 of 200 gives 50.
		/// </summary>
		internal static double GetAbsoluteValue(Length value, double pointerOverallLength)
		{
			if (value.Type == LengthType.Absolute)
				return value.Value;
			return (value.Value * pointerOverallLength) / 100;
		}

		#endregion

		#region GetValidStep

		/// <summary>
		/// A set, non-zero Step wins over Count. A negative Step is returned as is and then draws
		/// nothing, because callers require step &gt; 0.
		/// </summary>
		private double GetValidStep(TickSettings tickProeprties, double range)
		{
			if(!double.IsNaN(tickProeprties.Step))
				if(tickProeprties.Step != 0)
					return tickProeprties.Step;
			
			// Zero means "no ticks at this level". With range 100 and Count 4, the step is 25.
			if(tickProeprties.Count <= 0)
				return 0;
			return range / (tickProeprties.Count);
		}
		#endregion

		#region Notify Tick Labels

		/// <summary>
		/// Rebuilds every tick and label from scratch. Major ticks are created first and finer
		/// levels inside them, so children are added in ascending value order and the last child is
		/// the highest tick not above MaxValue.
		/// </summary>
		internal void BuildTicks()
		{
			// Do not refresh scale while in batch initialization.
			if (beginInitCounter != 0)
				return;

			// Remove old ticks
			this.ticksPanel.Children.Clear();
			this.tickLabelsPanel.Children.Clear();

			// Prepare stack for ticks settings.
			Stack<TickSettings> settingsTable = new Stack<TickSettings>();
			// Pushed in reverse, so the major settings are popped first and the minor last.
			settingsTable.Push(MinorTickSettings);
			settingsTable.Push(MiddleTickSettings);
			settingsTable.Push(MajorTickSettings);

			double minValue = this.MinValue;
			double maxValue = this.MaxValue;

			// Prepare max value for creation.
			double step = GetValidStep(this.MajorTickSettings, maxValue - minValue);
			// Extends the range to a whole number of major steps so each major interval is
			// complete for the finer levels. With min 0, max 95 and step 10, diff is 5 and max
			// becomes 100. Ticks above 95 are still filtered by the this.MaxValue argument.
			if(step > 0)
			{
				double diff = (maxValue - minValue) % step;
				if(diff != 0)
					maxValue += (step - diff);
			}

			CreateTicksAndLabels(settingsTable, minValue, maxValue, this.MaxValue, true, true);

			if(this.ticksPanel.Children.Count > 0)
			{
				bool silentAdd = true;
				bool silentRemoveMaxValue = false;

				// Never drops the last tick when it sits exactly on MaxValue. Always adds a major
				// tick at MaxValue when the last one is elsewhere. Auto keeps what the loop
				// produced.
				switch(MajorTickSettings.ShowMaxValueTick)
				{
					case DisplayType.Never:
						silentAdd = false;
						silentRemoveMaxValue = ((this.ticksPanel.Children[this.ticksPanel.Children.Count - 1] as Tick).RawValue == this.MaxValue);
						break;
					case DisplayType.Auto:
						silentAdd = false;
						break;
					case DisplayType.Always:
						silentAdd = !((this.ticksPanel.Children[this.ticksPanel.Children.Count - 1] as Tick).RawValue == this.MaxValue);
						break;
				}

				if(silentAdd == true)
					this.CreateTickAndLabel(this.MaxValue, this.MajorTickSettings);
				else if(silentRemoveMaxValue == true)
				{
					// Each CreateTickAndLabel adds exactly one tick and one label, so the last
					// label belongs to the last tick.
					this.ticksPanel.Children.RemoveAt(this.ticksPanel.Children.Count - 1);
					this.tickLabelsPanel.Children.RemoveAt(this.tickLabelsPanel.Children.Count - 1);
				}
			}
		}
		#endregion

		#region Ticks

		/// <summary>
		/// Walks the tick levels recursively, one level per stack entry. It pops the current level,
		/// draws its ticks across [min, max], then recurses into each step-wide sub-interval for
		/// the next level. The settings go back on the stack before returning, so each caller's
		/// next loop pass sees the same levels again.
		/// </summary>
		private void CreateTicksAndLabels(Stack<TickSettings> tickLevelsSettings, double min,
				double max, double maxValue, bool silentAddMin, bool slientAddMax)
		{
			if(tickLevelsSettings.Count == 0)
				return;

			TickSettings settings = tickLevelsSettings.Pop();

			// At sub-levels the range is the parent's step, so Count means "per parent interval".
			// With a major step of 10 and a middle Count of 2, the middle step is 5.
			double step = GetValidStep(settings, max - min);

			// A level with no usable step draws nothing and never recurses, so every finer level
			// is skipped with it.
			if(step > 0)
			{
				for(double i = min; i <= max; i += step)
				{
					// Ticks within half a step of either end are skipped because the parent level
					// already drew them. In [0, 10] with step 5, only 5 is drawn. Only the top
					// call passes true for both flags, so the outermost ends are kept. The last
					// test drops ticks past the real MaxValue that exist only because max was
					// rounded up.
					if(Math.Abs(i - min) > step / 2 || silentAddMin)
						if(Math.Abs(i - max) > step / 2 || slientAddMax)
							if(i <= maxValue)
								this.CreateTickAndLabel(i, settings);
					// The 0.01 slack lets the last sub-interval be visited even when repeated
					// addition leaves i + step a little above max. It is an absolute amount in
					// scale units.
					if(i + step <= max + 0.01)
						this.CreateTicksAndLabels(tickLevelsSettings, i, i + step, maxValue, false, false);
				}
			}

			tickLevelsSettings.Push(settings);
		}

		#region CreateTickAndLabel
		private void CreateTickAndLabel(double val, TickSettings tickSettings)
		{
			// The tick keeps both values. Value is mapped through the function and drives custom
			// intervals and the label. RawValue is the linear position that BuildTicks compares
			// with MaxValue.
			double value = ApplyFunction( val);

			Tick tick = new Tick(this, tickSettings);
			tick.Value = value;
			tick.RawValue = val;
			tick.Visibility = tickSettings.ShowTicks ? Visibility.Visible : Visibility.Collapsed;
			bool isCustomIntervalProperty = false;
			// The first interval containing the mapped value wins. For each of stroke, thickness
			// and fill, only a locally set interval value overrides the settings.
			if (tickSettings.CustomIntervals != null)
		    {
			    foreach (CustomInterval interval in tickSettings.CustomIntervals)
			    {
				    if (interval.IsWithinRange(value))
				    {
					    if (interval.ReadLocalValue(CustomInterval.StrokeProperty) != DependencyProperty.UnsetValue)
						    tick.Stroke = interval.Stroke;
					    else
						    tick.Stroke = tickSettings.Stroke;

					    if (interval.ReadLocalValue(CustomInterval.StrokeThicknessProperty) != DependencyProperty.UnsetValue)
						    tick.StrokeThickness = interval.StrokeThickness;
					    else
						    tick.StrokeThickness = tickSettings.StrokeThickness;

					    if (interval.ReadLocalValue(CustomInterval.FillProperty) != DependencyProperty.UnsetValue)
						    tick.Fill = interval.Fill;
					    else
						    tick.Fill = tickSettings.Fill;

					    isCustomIntervalProperty = true;
					    break;
				    }
			    }
		    }
		    if (!isCustomIntervalProperty)
		    {
			    tick.Stroke = tickSettings.Stroke;
			    tick.StrokeThickness = tickSettings.StrokeThickness;
			    tick.Fill = tickSettings.Fill;
		    }

		    // Custom shapes take the user's TickStyle. Other shapes take EffectiveTickStyle.
		    if (tickSettings.TickShape == TickShape.Custom)
			    tick.Style = tickSettings.TickStyle;
		    else
			    tick.Style = tickSettings.EffectiveTickStyle;

		    this.ticksPanel.Children.Add(tick);

			// A label is always created, even when hidden, so ticks and labels stay paired by
			// index.
			TickLabel tickText = new TickLabel(this, tickSettings);
			tickText.Value = GetDisplayedValueForSettings(value, tickSettings);
			tickText.RawValue = val;
			tickText.Visibility = tickSettings.ShowLabels ? Visibility.Visible : Visibility.Collapsed;
			this.tickLabelsPanel.Children.Add(tickText);
		}

		#endregion

		#endregion

		#region Clicking

		private void OnScaleClicked(MouseButtonEventArgs e)
		{
			Point mousePosition = e.GetPosition(this);
			// This value comes straight from GetValueFromPoint and is not passed through
			// ApplyFunction.
			double value = this.GetValueFromPoint(mousePosition);
			var args = new GaugeMouseEventArgs(this, e.GetPosition(this), value);
			OnScaleClicked(args);
		}

		private void OnScalePathClicked(object sender, MouseButtonEventArgs e)
		{
			Point mousePosition = e.GetPosition(this);
			double value = this.GetValueFromPoint(mousePosition);
			var path = sender as Path;
			// There is no source element. The position is relative to the path, while the value
			// comes from the scale's own coordinates.
			GaugeMouseEventArgs args = new GaugeMouseEventArgs(null, e.GetPosition(path), value);
			OnScaleGeometryClicked(args);
		}

		#endregion

		#region Pointers

		/// <summary>
		/// The attached Scale property links the pointer back to this scale, and RemovePointer
		/// clears it again. A pointer without a style gets the current default.
		/// </summary>
		private void AddPointer(Pointer pointer)
		{
			SetScale(pointer, this);
			this.pointersPanel.Children.Add(pointer);
			pointer.Clicked += new EventHandler<MouseButtonEventArgs>(OnPointerClicked);

			if (pointer.Style == null)
				pointer.Style = this.DefaultPointerStyle;
		}

		private void RemovePointer(Pointer pointer)
		{
			ClearScale(pointer);
			this.pointersPanel.Children.Remove(pointer);
			pointer.Clicked -= new EventHandler<MouseButtonEventArgs>(OnPointerClicked);
		}

		private void OnPointerClicked(object sender, MouseButtonEventArgs e)
		{
			Point mousePosition = e.GetPosition(this);
			double value = this.GetValueFromPoint(mousePosition);
			var pointer = sender as Pointer;
			// The position is relative to the pointer, while the value comes from the scale's
			// coordinates.
			var args = new GaugeMouseEventArgs(pointer, e.GetPosition(pointer), value);
			OnPointerClicked(args);
		}

		#endregion

		#region Ranges

		private void AddRange(Range range)
		{
			SetScale(range, this);
			this.rangesPanel.Children.Add(range);
			range.Clicked += new EventHandler<MouseButtonEventArgs>(OnRangeClicked);
		}

		private void RemoveRange(Range range)
		{
			ClearScale(range);
			this.rangesPanel.Children.Remove(range);
			range.Clicked -= new EventHandler<MouseButtonEventArgs>(OnRangeClicked);
		}

		private void OnRangeClicked(object sender, MouseButtonEventArgs e)
		{
			Point mousePosition = e.GetPosition(this);
			double value = this.GetValueFromPoint(mousePosition);
			Range range = sender as Range;
			var args = new GaugeMouseEventArgs(range, e.GetPosition(range), value);
			OnRangeClicked(args);
		}
		#endregion

		#region Notify subscribers for events

		/// <summary>
		/// Occurs when a pointer is clicked.
		/// </summary>
		/// <param name="e">A set of event arguments.</param>
		protected virtual void OnPointerClicked(GaugeMouseEventArgs e)
		{
			if (PointerClicked != null)
				PointerClicked(this, e);
		}

		/// <summary>
		/// Occurs when a range is clicked.
		/// </summary>
		/// <param name="e">A set of event arguments.</param>
		protected virtual void OnRangeClicked(GaugeMouseEventArgs e)
		{
			if(RangeClicked != null)
				RangeClicked(this, e);
		}

		/// <summary>
		/// Occurs when the geometry of the scale is clicked.
		/// </summary>
		/// <param name="e">A set of event arguments.</param>
		protected virtual void OnScaleGeometryClicked(GaugeMouseEventArgs e)
		{
			if(ScaleGeometryClicked != null)
				ScaleGeometryClicked(this, e);
		}

		/// <summary>
		/// Occurs when the scale is clicked.
		/// </summary>
		/// <param name="e">A set of event arguments.</param>
		protected virtual void OnScaleClicked(GaugeMouseEventArgs e)
		{
			if(ScaleClicked != null)
				ScaleClicked(this, e);
		}

		#endregion

		#region DisplayedValue

		/// <summary>
		/// Notifies subscribers for an event when the value of a scale is about to be changd.
		/// </summary>
		private object GetDisplayedValueForSettings(double value, TickSettings settings)
		{
			// Without subscribers, the mapped value is formatted with LabelFormat. A handler may
			// supply any object through NewValue. When NewValue is left null, formatting falls
			// back to LabelFormat.
			if(queryLabelValueEvent == null)
				return value.ToString(settings.LabelFormat);
			QueryLabelValueEventArgs e =
						new QueryLabelValueEventArgs(); e.CalculatedLabelValue = value; e.Settings = settings;
			OnQueryLabelValue(e);
			if(e.NewValue != null)
				return e.NewValue;

			return value.ToString(settings.LabelFormat);
		}

		/// <summary>
		/// Occurs when the value of a scale is about to be changed.
		/// </summary>
		/// <param name="e">A set of event arguments.</param>
		protected virtual void OnQueryLabelValue(QueryLabelValueEventArgs e)
		{
			if(queryLabelValueEvent != null)
				queryLabelValueEvent(this, e);
		}

		#endregion

		#endregion
	}
}
