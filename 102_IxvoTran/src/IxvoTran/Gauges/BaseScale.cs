using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Base of the gauge scales. A scale maps values between <see cref="MinValue"/> and
	/// <see cref="MaxValue"/> to places on its figure, and holds what stands on it: the ticks and
	/// labels it builds from its tick settings, its ranges and its pointers. Painted in that
	/// order, after the figure, so the pointers lie on top.
	/// </summary>
	public abstract class BaseScale : ScaleElement
	{
		#region Fields

		readonly ScaleFigure figure;
		readonly List<Tick> ticks = new List<Tick>();
		readonly List<TickLabel> labels = new List<TickLabel>();
		ObservableCollection<Pointer> pointers;
		ObservableCollection<Range> ranges;
		MajorTickSettings majorTickSettings;
		MiddleTickSettings middleTickSettings;
		MinorTickSettings minorTickSettings;
		float minValue;
		float maxValue = 100;
		Length? startWidth;
		Length? endWidth;
		FunctionType functionType = FunctionType.Linear;
		double logarithmBase = 10;
		double functionArgument;
		FunctionDelegate customFunction;
		FunctionDelegate reversedCustomFunction;
		EventHandler<QueryLabelValueEventArgs> queryLabelValue;
		int initCount;
		bool dragging;

		static Bitmap measureBitmap;
		static Graphics measureGraphics;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseScale"/> class.
		/// </summary>
		protected BaseScale()
		{
			figure = new ScaleFigure(this);

			// Ticks are built once, at EndInit, not for each of the settings below.
			BeginInit();
			Pointers = new ObservableCollection<Pointer>();
			Ranges = new ObservableCollection<Range>();
			MajorTickSettings = new MajorTickSettings();
			MiddleTickSettings = new MiddleTickSettings();
			MinorTickSettings = new MinorTickSettings();
			EndInit();
		}

		#region Layout, called by the elements on the scale

		/// <summary>
		/// Returns the scale an element stands on: the one it was added to, else the nearest
		/// scale among its containers.
		/// </summary>
		internal static BaseScale GetBaseScale(VisualElement element)
		{
			ScaleElement scaleElement = element as ScaleElement;
			if (scaleElement != null && scaleElement.Scale != null)
				return scaleElement.Scale;
			return FindScale(element);
		}

		/// <summary>
		/// Returns the nearest scale among the containers of an element, or null.
		/// </summary>
		internal static BaseScale FindScale(VisualElement element)
		{
			for (VisualElement e = element.parent; e != null; e = e.parent)
			{
				BaseScale scale = e as BaseScale;
				if (scale != null)
					return scale;
			}
			return null;
		}

		/// <summary>
		/// Measures a text as the labels draw it.
		/// </summary>
		internal static SizeF MeasureString(string text, Font font)
		{
			lock (typeof(BaseScale))
			{
				if (measureGraphics == null)
				{
					measureBitmap = new Bitmap(1, 1);
					measureGraphics = Graphics.FromImage(measureBitmap);
				}
				return measureGraphics.MeasureString(text, font);
			}
		}

		/// <summary>
		/// Resolves a length across the scale, e.g. a label's font size.
		/// </summary>
		internal double ScaleWidth(Length length)
		{
			return GetAbsoluteLength(length);
		}

		internal virtual double GetAbsoluteLength(Length length)
		{
			return GetAbsoluteShortLength(length);
		}

		/// <summary>
		/// Resolves a length against the shorter side of the scale.
		/// </summary>
		internal virtual double GetAbsoluteShortLength(Length length)
		{
			return length.GetAbsoluteLength(Math.Min(DesiredSize.Width, DesiredSize.Height));
		}

		/// <summary>
		/// Returns the size of a pointer on this scale.
		/// </summary>
		internal SizeF MeasurePointer(Pointer pointer, SizeF constraint)
		{
			return SetPointerSizeInternal(pointer, GetFillSize(pointer, DesiredSize));
		}

		/// <summary>
		/// Returns the size a pointer takes from the scale's size; the base keeps the whole size.
		/// </summary>
		internal virtual SizeF GetFillSize(Pointer pointer, SizeF desiredSize)
		{
			return desiredSize;
		}

		internal virtual SizeF SetPointerSizeInternal(Pointer pointer, SizeF newSize)
		{
			return newSize;
		}

		/// <summary>
		/// Places a pointer at its value, through its transform.
		/// </summary>
		internal abstract void ArrangePointer(Pointer pointer);

		/// <summary>
		/// Returns the size of a tick on this scale.
		/// </summary>
		internal SizeF GetTickSize(Tick tick, SizeF constraint)
		{
			return SetTickSizeInternal(tick, GetFillSize(tick, DesiredSize));
		}

		internal virtual SizeF GetFillSize(Tick tick, SizeF desiredSize)
		{
			return desiredSize;
		}

		internal virtual SizeF SetTickSizeInternal(Tick tick, SizeF newSize)
		{
			return newSize;
		}

		/// <summary>
		/// Places a tick at its value, through its transform.
		/// </summary>
		internal abstract void ArrangeTick(Tick tick);

		/// <summary>
		/// Places a tick label at its value.
		/// </summary>
		internal void ArrangeLabel(TickLabel label)
		{
			ArrangeTickLabel(label);
		}

		internal abstract void ArrangeTickLabel(TickLabel label);

		/// <summary>
		/// Returns the size a range takes on the scale.
		/// </summary>
		internal abstract SizeF MeasureRange(Range range, SizeF constraint);

		/// <summary>
		/// Returns the figure of a range, sized to the range; a range with no figure gets the
		/// empty one.
		/// </summary>
		internal PathFigure ArrangeRange(Range range)
		{
			PathFigure rangeFigure = CreateRangeFigure(range);
			if (rangeFigure == null)
				return PathFigure.Empty;
			rangeFigure.Bounds = new RectangleF(PointF.Empty, range.DesiredSize);
			return rangeFigure;
		}

		internal abstract PathFigure CreateRangeFigure(Range range);

		/// <summary>
		/// Returns the figure of the scale in its own coordinates, or null while it has none.
		/// </summary>
		internal virtual PathFigure CreateScaleFigure()
		{
			return CreateFigure();
		}

		internal virtual PathFigure CreateFigure()
		{
			return null;
		}

		/// <summary>
		/// Gets the value on the scale at a point given in the scale's coordinates.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>The value, within the range of the scale.</returns>
		public abstract float GetValueFromPoint(PointF point);

		internal override void Paint(IGraphics graphics)
		{
			Render(graphics);
		}

		/// <summary>
		/// Paints the scale: its figure, ranges, ticks, labels and pointers.
		/// </summary>
		internal virtual void Render(IGraphics graphics)
		{
			base.Paint(graphics);
		}

		#endregion

		#region Values

		/// <summary>
		/// Returns the value limited to the range of the scale.
		/// </summary>
		internal float ClampValue(float value)
		{
			float low = Math.Min(MinValue, MaxValue);
			float high = Math.Max(MinValue, MaxValue);
			if (value < low)
				return low;
			if (value > high)
				return high;
			return value;
		}

		/// <summary>
		/// Returns the place on the scale, as a value of its even division, of a value as the
		/// scale's function shows it: the inverse of the function.
		/// </summary>
		internal float EngineeringValueFromRawValue(float value)
		{
			return (float)ApplyReversedFunction(value);
		}

		/// <summary>
		/// Returns the value the scale's function shows at a place of its even division. With a
		/// logarithmic function over 1 to 1000, the middle place (500.5) shows 31.6.
		/// </summary>
		internal double ApplyFunction(double value)
		{
			switch (FunctionType)
			{
				case FunctionType.Logarithmic:
					{
						if (Math.Abs(MaxValue - MinValue) < double.Epsilon)
							return value;
						if (Math.Abs(value - MinValue) < double.Epsilon)
							return value;
						// A minimum below 1 counts as 1, so the logarithm stays defined.
						double min = Math.Max(1, MinValue);
						double max = MaxValue;
						if (Math.Abs(max - min) < double.Epsilon)
							return value;
						return Math.Pow(LogarithmBase, ((value - min) / (max - min)) * Math.Log(max / min, LogarithmBase)) * min;
					}
				case FunctionType.Custom:
					if (CustomFunction != null)
						return CustomFunction(value, FunctionArgument);
					break;
			}
			return value;
		}

		/// <summary>
		/// The inverse of <see cref="ApplyFunction"/>.
		/// </summary>
		internal double ApplyReversedFunction(double value)
		{
			switch (FunctionType)
			{
				case FunctionType.Logarithmic:
					{
						if (Math.Abs(MaxValue - MinValue) < double.Epsilon)
							return value;
						if (Math.Abs(value - MinValue) < double.Epsilon)
							return value;
						double min = Math.Max(1, MinValue);
						double max = MaxValue;
						if (Math.Abs(max - min) < double.Epsilon)
							return value;
						return (Math.Log(value / min, LogarithmBase) / Math.Log(max / min, LogarithmBase)) * (max - min) + min;
					}
				case FunctionType.Custom:
					if (ReversedCustomFunction != null)
						return ReversedCustomFunction(value, FunctionArgument);
					break;
			}
			return value;
		}

		#endregion

		#region Ticks

		/// <summary>
		/// Starts a batch of changes: the ticks are not rebuilt until the matching EndInit.
		/// </summary>
		public void BeginInit()
		{
			initCount++;
		}

		/// <summary>
		/// Ends a batch of changes and rebuilds the ticks when it is the outermost.
		/// </summary>
		public void EndInit()
		{
			if (initCount > 0)
				initCount--;
			BuildTicks();
		}

		/// <summary>
		/// Makes the ticks and labels anew from the tick settings: major ticks over the whole
		/// range, middle ticks between them and minor ticks between those.
		/// </summary>
		internal void BuildTicks()
		{
			if (initCount != 0)
				return;

			ticks.Clear();
			labels.Clear();

			if (MajorTickSettings != null)
			{
				float min = MinValue;
				float max = MaxValue;

				// The range is extended to a whole number of major steps, so every major interval
				// is complete for the minor ticks: 0 to 95 in steps of 10 goes on to 100. Ticks
				// past the real maximum are left out.
				float step = GetValidStep(MajorTickSettings, max - min);
				if (step > 0)
				{
					float rest = (max - min) % step;
					if (rest != 0)
						max += step - rest;
				}

				Stack<TickSettings> levels = new Stack<TickSettings>();
				if (MinorTickSettings != null)
					levels.Push(MinorTickSettings);
				if (MiddleTickSettings != null)
					levels.Push(MiddleTickSettings);
				levels.Push(MajorTickSettings);
				CreateTicksAndLabels(levels, min, max, MaxValue, true, true);

				if (ticks.Count > 0)
				{
					bool atMax = ticks[ticks.Count - 1].RawValue == MaxValue;
					switch (MajorTickSettings.ShowMaxValueTick)
					{
						case DisplayType.Always:
							if (!atMax)
								CreateTickAndLabel(MaxValue, MajorTickSettings);
							break;
						case DisplayType.Never:
							if (atMax)
							{
								ticks.RemoveAt(ticks.Count - 1);
								labels.RemoveAt(labels.Count - 1);
							}
							break;
					}
				}
			}

			RebuildChildren();
		}

		private static float GetValidStep(TickSettings settings, float range)
		{
			if (!float.IsNaN(settings.Step) && settings.Step != 0)
				return Math.Abs(settings.Step);
			// Zero means no ticks at this level; with range 100 and Count 4 the step is 25.
			if (settings.Count <= 0)
				return 0;
			return Math.Abs(range) / settings.Count;
		}

		private void CreateTicksAndLabels(Stack<TickSettings> levels, float min, float max,
			float maxValue, bool addMin, bool addMax)
		{
			if (levels.Count == 0)
				return;

			TickSettings settings = levels.Pop();

			// Below the major level the range is one step of the level above, so Count means
			// "per interval": with a major step of 10 and a minor Count of 2, the minor step is 5.
			float step = GetValidStep(settings, max - min);
			if (step > 0)
			{
				int count = (int)Math.Round((max - min) / step);
				for (int i = 0; i <= count; i++)
				{
					float value = min + i * step;
					// Ticks at the ends of an interval belong to the level above, except at the
					// very ends of the scale.
					if ((i > 0 || addMin) && (i < count || addMax) && value <= maxValue + step / 1000)
						CreateTickAndLabel(value, settings);
					if (i < count)
						CreateTicksAndLabels(levels, value, value + step, maxValue, false, false);
				}
			}

			levels.Push(settings);
		}

		private void CreateTickAndLabel(float rawValue, TickSettings settings)
		{
			// The tick stands at its place of the even division (RawValue) and shows the value
			// the function gives there (Value).
			float value = (float)ApplyFunction(rawValue);

			Tick tick = new Tick(settings);
			tick.Scale = this;
			tick.Value = value;
			tick.RawValue = rawValue;
			tick.IsVisible = settings.ShowTicks;
			if (settings.Fill != null)
				tick.Fill = settings.Fill;
			if (settings.Stroke != null)
				tick.Stroke = settings.Stroke;
			ticks.Add(tick);

			// A label is made for every tick, shown or not, so ticks and labels pair by index.
			TickLabel label = new TickLabel(settings);
			label.Scale = this;
			label.Value = GetDisplayedValue(value, settings);
			label.RawValue = rawValue;
			label.Foreground = settings.LabelForeground;
			label.IsVisible = settings.ShowLabels;
			labels.Add(label);
		}

		private object GetDisplayedValue(float value, TickSettings settings)
		{
			if (queryLabelValue == null)
				return value;

			QueryLabelValueEventArgs e = new QueryLabelValueEventArgs();
			e.CalculatedLabelValue = value;
			e.Settings = settings;
			OnQueryLabelValue(e);
			return e.NewValue ?? value;
		}

		/// <summary>
		/// Raises the <see cref="QueryLabelValue"/> event.
		/// </summary>
		protected virtual void OnQueryLabelValue(QueryLabelValueEventArgs e)
		{
			if (queryLabelValue != null)
				queryLabelValue(this, e);
		}

		/// <summary>
		/// Puts the figure, ranges, ticks, labels and pointers into the scale, in painting order.
		/// </summary>
		private void RebuildChildren()
		{
			Children.Clear();
			Children.Add(figure);
			foreach (Range range in ranges)
				Children.Add(range);
			foreach (Tick tick in ticks)
				Children.Add(tick);
			foreach (TickLabel label in labels)
				Children.Add(label);
			foreach (Pointer pointer in pointers)
				Children.Add(pointer);
			Invalidate();
		}

		#endregion

		#region Invalidation

		/// <summary>
		/// The figure of the scale changed: ranges and the figure are made anew.
		/// </summary>
		internal void InvalidateScaleGeometry()
		{
			if (ranges != null)
				foreach (Range range in ranges)
					range.RequestMeasure();
			RequestArrange();
		}

		/// <summary>
		/// The place of the pointers changed.
		/// </summary>
		internal void InvalidatePointer()
		{
			if (pointers != null)
				foreach (Pointer pointer in pointers)
					pointer.RequestMeasure();
		}

		/// <summary>
		/// The layout of the scale changed; with rebuildTicks the ticks are made anew as well.
		/// </summary>
		internal void InvalidateMeasure(bool rebuildTicks)
		{
			if (rebuildTicks)
				BuildTicks();
			Invalidate();
		}

		/// <summary>
		/// The look of the gauge or the extent of the scale changed: everything on the scale is
		/// laid out again; with rebuildTicks the ticks are made anew.
		/// </summary>
		internal void OnDisplayStyleChanged(bool rebuildTicks)
		{
			InvalidateScaleGeometry();
			InvalidatePointer();
			InvalidateMeasure(rebuildTicks);
		}

		#endregion

		#region Mouse

		internal override void CollectHits(InputPoint input, PointF point)
		{
			// A press on the scale moves its interactive pointers to the value under the mouse,
			// and they follow the mouse until it is released.
			if (IsHitTestVisible && !RenderSize.IsEmpty)
			{
				switch (input.Action)
				{
					case MouseAction.MouseDown:
						if (HasInteractivePointer && HitTest(point))
						{
							dragging = true;
							UpdatePointersFromPoint(ToLocalPoint(point));
						}
						break;
					case MouseAction.MouseMove:
						if (dragging)
							UpdatePointersFromPoint(ToLocalPoint(point));
						break;
					case MouseAction.MouseUp:
						if (dragging)
						{
							UpdatePointersFromPoint(ToLocalPoint(point));
							dragging = false;
						}
						break;
				}
			}

			base.CollectHits(input, point);
		}

		private bool HasInteractivePointer
		{
			get
			{
				foreach (Pointer pointer in pointers)
					if (pointer.IsInteractive)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Sets the interactive pointers to the value at a point in the scale's coordinates,
		/// raising their ValueChanging and ValueChanged events.
		/// </summary>
		internal void UpdatePointersFromPoint(PointF point)
		{
			float value = (float)ApplyFunction(GetValueFromPoint(point));
			foreach (Pointer pointer in pointers)
			{
				if (!pointer.IsInteractive || pointer.Value == value)
					continue;
				float oldValue = pointer.Value;
				pointer.RaiseValueChanging(oldValue, value);
				pointer.Value = value;
				pointer.RaiseValueChanged(oldValue, pointer.Value);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the pointers of the scale.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The pointers of the scale.")]
		public ObservableCollection<Pointer> Pointers
		{
			get { return pointers; }
			set
			{
				if (pointers != null)
				{
					pointers.CollectionChanged -= OnPointersChanged;
					foreach (Pointer pointer in pointers)
						pointer.Scale = null;
				}
				pointers = value ?? new ObservableCollection<Pointer>();
				pointers.CollectionChanged += OnPointersChanged;
				foreach (Pointer pointer in pointers)
					pointer.Scale = this;
				if (ranges != null)
					RebuildChildren();
			}
		}

		private void OnPointersChanged(object sender, NotifyCollectionChangedEventArgs<Pointer> e)
		{
			if (e.OldItems != null)
				foreach (Pointer pointer in e.OldItems)
					pointer.Scale = null;
			if (e.NewItems != null)
				foreach (Pointer pointer in e.NewItems)
					pointer.Scale = this;
			RebuildChildren();
		}

		/// <summary>
		/// Gets or sets the ranges of the scale.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The ranges of the scale.")]
		public ObservableCollection<Range> Ranges
		{
			get { return ranges; }
			set
			{
				if (ranges != null)
				{
					ranges.CollectionChanged -= OnRangesChanged;
					foreach (Range range in ranges)
						range.Scale = null;
				}
				ranges = value ?? new ObservableCollection<Range>();
				ranges.CollectionChanged += OnRangesChanged;
				foreach (Range range in ranges)
					range.Scale = this;
				if (pointers != null)
					RebuildChildren();
			}
		}

		private void OnRangesChanged(object sender, NotifyCollectionChangedEventArgs<Range> e)
		{
			if (e.OldItems != null)
				foreach (Range range in e.OldItems)
					range.Scale = null;
			if (e.NewItems != null)
				foreach (Range range in e.NewItems)
					range.Scale = this;
			RebuildChildren();
		}

		/// <summary>
		/// Gets or sets the value at the start of the scale.
		/// </summary>
		[DefaultValue(0f), Description("The value at the start of the scale.")]
		public float MinValue
		{
			get { return minValue; }
			set
			{
				if (minValue == value)
					return;
				minValue = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the value at the end of the scale.
		/// </summary>
		[DefaultValue(100f), Description("The value at the end of the scale.")]
		public float MaxValue
		{
			get { return maxValue; }
			set
			{
				if (maxValue == value)
					return;
				maxValue = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the width of the scale's figure at its start. Unset, it is the gauge's
		/// default for its style.
		/// </summary>
		[Description("The width of the scale at its start.")]
		public Length StartWidth
		{
			get { return startWidth ?? AmbientWidth("StartWidth"); }
			set
			{
				if (startWidth == value)
					return;
				startWidth = value;
				OnDisplayStyleChanged(false);
			}
		}

		/// <summary>
		/// Gets or sets the width of the scale's figure at its end. Unset, it is the gauge's
		/// default for its style.
		/// </summary>
		[Description("The width of the scale at its end.")]
		public Length EndWidth
		{
			get { return endWidth ?? AmbientWidth("EndWidth"); }
			set
			{
				if (endWidth == value)
					return;
				endWidth = value;
				OnDisplayStyleChanged(false);
			}
		}

		/// <summary>
		/// A width the gauge gives, as a length or as a number in percent; 5% without one.
		/// </summary>
		private Length AmbientWidth(string propertyName)
		{
			object value = GetAmbientValue(propertyName);
			if (value is Length)
				return (Length)value;
			if (value is float)
				return new Length((float)value, LengthType.Relative);
			return new Length(5, LengthType.Relative);
		}

		/// <summary>
		/// Gets or sets how values are spread along the scale.
		/// </summary>
		[DefaultValue(FunctionType.Linear), Description("How values are spread along the scale.")]
		public FunctionType FunctionType
		{
			get { return functionType; }
			set
			{
				if (functionType == value)
					return;
				functionType = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the base of a logarithmic scale.
		/// </summary>
		[DefaultValue(10d), Description("The base of a logarithmic scale.")]
		public double LogarithmBase
		{
			get { return logarithmBase; }
			set
			{
				if (logarithmBase == value)
					return;
				logarithmBase = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the argument passed to the custom functions.
		/// </summary>
		[DefaultValue(0d), Description("The argument passed to the custom functions.")]
		public double FunctionArgument
		{
			get { return functionArgument; }
			set
			{
				if (functionArgument == value)
					return;
				functionArgument = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the function of a Custom scale: the value shown at a place of the even
		/// division.
		/// </summary>
		[Browsable(false)]
		public FunctionDelegate CustomFunction
		{
			get { return customFunction; }
			set
			{
				if (customFunction == value)
					return;
				customFunction = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the inverse of <see cref="CustomFunction"/>.
		/// </summary>
		[Browsable(false)]
		public FunctionDelegate ReversedCustomFunction
		{
			get { return reversedCustomFunction; }
			set
			{
				if (reversedCustomFunction == value)
					return;
				reversedCustomFunction = value;
				OnDisplayStyleChanged(true);
			}
		}

		/// <summary>
		/// Gets or sets the settings of the major ticks.
		/// </summary>
		[Description("The settings of the major ticks.")]
		public MajorTickSettings MajorTickSettings
		{
			get { return majorTickSettings; }
			set
			{
				if (majorTickSettings == value)
					return;
				SwapSettings(majorTickSettings, value);
				majorTickSettings = value;
				BuildTicks();
			}
		}

		/// <summary>
		/// Gets or sets the settings of the middle ticks.
		/// </summary>
		[Description("The settings of the middle ticks.")]
		public MiddleTickSettings MiddleTickSettings
		{
			get { return middleTickSettings; }
			set
			{
				if (middleTickSettings == value)
					return;
				SwapSettings(middleTickSettings, value);
				middleTickSettings = value;
				BuildTicks();
			}
		}

		/// <summary>
		/// Gets or sets the settings of the minor ticks.
		/// </summary>
		[Description("The settings of the minor ticks.")]
		public MinorTickSettings MinorTickSettings
		{
			get { return minorTickSettings; }
			set
			{
				if (minorTickSettings == value)
					return;
				SwapSettings(minorTickSettings, value);
				minorTickSettings = value;
				BuildTicks();
			}
		}

		private void SwapSettings(TickSettings oldSettings, TickSettings newSettings)
		{
			if (oldSettings != null)
				oldSettings.Changed -= OnTickSettingsChanged;
			if (newSettings != null)
				newSettings.Changed += OnTickSettingsChanged;
		}

		private void OnTickSettingsChanged(object sender, EventArgs e)
		{
			BuildTicks();
		}

		/// <summary>
		/// Occurs when a label value is calculated, so that the label can show another one.
		/// </summary>
		public event EventHandler<QueryLabelValueEventArgs> QueryLabelValue
		{
			add
			{
				queryLabelValue += value;
				BuildTicks();
			}
			remove
			{
				queryLabelValue -= value;
				BuildTicks();
			}
		}

		#endregion
	}
}
