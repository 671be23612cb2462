using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace IxvoTran.Gauges
{
	using Brush = IxvoTran.Drawing.Brush;
	using IxvoTran.Drawing;
	using Pen = IxvoTran.Drawing.Pen;

	/// <summary>
	/// Represents an indicator of values in a <see cref="Scale"/> element.
	/// </summary>
	public class Pointer : ScaleElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Pointer"/> class.
		/// </summary>
		public Pointer()
		{
			// The shape is built at once, so a pointer has children before its first measure.
			this.Alignment = Alignment.TrueCenter;
			this.RebuildShape();
		}

        /// <summary>
        /// Replaces all children with a new container on every call. The container is absolute; the
        /// parts inside it are relative.
        /// </summary>
        internal void RebuildShape()
        {
            VisualElementContainer cont = new VisualElementContainer();
            cont.RelativeCoordinates = false;
            switch (this.Shape)
            {
                case PointerShape.Custom:
                    // A null CustomShape gives a figure with no segments. Malformed data throws
                    // here, and so from the Shape or CustomShape setter.
                    PathFigure customMarker = new PathFigure(this.CustomShape);
                    customMarker.RelativeCoordinates = true;
                    cont.Children.Add(customMarker);
                    break;
                case PointerShape.Needle:
                    Ellipse needleHub = new Ellipse();
                    needleHub.Margin = new Thickness(0, 0, 0.75f, 0);
                    needleHub.RelativeCoordinates = true;
                    cont.Children.Add(needleHub);

                    PathFigure needleNeedle = new PathFigure("M 0,0.5 L 6,1 6,0 Z");
                    needleNeedle.RelativeCoordinates = true;
                    needleNeedle.Name = "needle";
                    cont.Children.Add(needleNeedle);
                    break;
                case PointerShape.Needle2:
                    Ellipse needle2Hub = new Ellipse();
                    needle2Hub.Margin = new Thickness(0, 0, 0.75f, 0);
                    needle2Hub.RelativeCoordinates = true;
                    cont.Children.Add(needle2Hub);

                    PathFigure needle2Needle = new PathFigure("M 0,0.5 L 6,1.5 6,1 7,1 7,0 6,0 6,-0.5 Z");
                    needle2Needle.RelativeCoordinates = true;
                    cont.Children.Add(needle2Needle);
                    break;
                case PointerShape.Ellipse:
                    Ellipse ellipse = new Ellipse();
                    ellipse.RelativeCoordinates = true;
                    cont.Children.Add(ellipse);
                    break;
                case PointerShape.Rectangle:
                    // Left with default RelativeCoordinates, unlike the other shapes.
                    PathFigure rect = new PathFigure("M 0,0 8,0 8,8 0,8 Z");
                    cont.Children.Add(rect);
                    break;
                // None leaves the container empty, so nothing is drawn.
                case PointerShape.None:
                    break;
            }

            this.Children.Clear();
            this.Children.Add(cont);

            this.Invalidate();
        }
 
		internal override void Paint(IGraphics g)
		{
			base.Paint(g);
		}

        protected override SizeF MeasureOverride(SizeF constraint)
        {
			// Without a scale, DesiredSize keeps its previous value.
			var scale = BaseScale.GetBaseScale(this);
			
			if (scale != null)
                DesiredSize = scale.MeasurePointer(this, constraint);

			// Shape can come from the scale's ambient value, which changes without calling the
			// Shape setter. Rebuilding on each measure picks that change up.
			RebuildShape();

			base.MeasureOverride(this.DesiredSize);

            return this.DesiredSize;
        }

        protected override void ArrangeOverride()
        {
            base.ArrangeOverride();

			// The scale places the pointer after the base arrangement, so its placement wins.
			var scale = BaseScale.GetBaseScale(this);

			if (scale != null)
				scale.ArrangePointer(this);
		}

		private void RoundValue()
		{
			// Math.Round rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
			Value = (float)Math.Round(Value);
		}

		internal void RaiseValueChanged(float oldValue, float newValue)
		{
			OnValueChanged(new ValueChangedEventArgs<float>(oldValue, newValue));
		}

		/// <summary>
		/// Provides notification that the value of this range has changed.
		/// </summary>
		/// <remarks>
		/// This event will be raised only when the value is changed in method call or
		/// interactively through user actions.
		/// </remarks>
		protected virtual void OnValueChanged(ValueChangedEventArgs<float> e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		internal void RaiseValueChanging(float oldValue, float newValue)
		{
			OnValueChanging(new ValueChangedEventArgs<float>(oldValue, newValue));
		}

		/// <summary>
		/// Provides notification that the value of the range is about to change.
		/// </summary>
		/// <remarks>
		/// This event will be raised only when the value is changed in method call or interactively
		/// through user actions.
		/// </remarks>
		protected virtual void OnValueChanging(ValueChangedEventArgs<float> e)
		{
			if (ValueChanging != null)
				ValueChanging(this, e);
		}

		private void Pointer_PropertyChanged(float oldValue, float newValue)
		{
			// RoundValue sets Value, which calls back here. The flag stops that nested call. For
			// 2.6 the setter stores 2.6, rounding stores 3, and RequestMeasure runs once.
			if (_ignorePropChanges)
				return;

			if (this.IsDiscrete)
			{
				_ignorePropChanges = true;
				this.RoundValue();
				_ignorePropChanges = false;
			}

			// Setting Value never raises ValueChanging or ValueChanged. Those events come only
			// from the internal Raise methods.
			RequestMeasure();
		}

		#region Properties

		internal override IxvoTran.Drawing.Brush DefaultFill
		{
			get
			{
				if (this.Shape == PointerShape.Ellipse)
				{
					// Each get returns a new brush.
					return Utils.RadialGradient(
						  0.0f, Color.DarkGray,
						  0.2f, Color.DarkGray,
						  0.8f, Color.WhiteSmoke,
						  1.0f, Color.WhiteSmoke);
				}
				return Utils.LinearGradient(
						  90,
						  0.4f, Color.DarkGray,
						  0.6f, Color.WhiteSmoke);
			}
		}

		internal override IxvoTran.Drawing.Pen DefaultStroke
		{
			get
			{
                // Zero width: the pen is drawn as thin as the surface allows.
                return new Pen(Color.FromArgb(51, 51, 51), 0);
			}
		}

		/// <summary>
		/// Sets or gets the value this pointer points to.
		/// </summary>
		[DefaultValue(0f), Description("The value this pointer points to.")]
		public float Value
		{
			get { return this.value; }
			set 
			{
				// Exact float comparison. Any change, however small, counts.
				if (this.value == value)
					return;

				float old = this.value;
				this.value = value;

				this.Pointer_PropertyChanged(old, value);
			}
		}

        /// <summary>
        /// Gets or sets whether the position of this pointer is affected by user interactions.
        /// </summary>
        [DefaultValue(false), Description("Specifies whether the pointer position should be affected by user interactions.")]
        public bool IsInteractive
        {
            get { return this.isInteractive; }
            set { this.isInteractive = value; }
        }

		/// <summary>
		/// Gets or sets the width of the pointer.
		/// </summary>
		[DefaultValue(typeof(Length), "15%")]
		[Description("The width of the pointer.")]
		public Length PointerWidth
		{
			get
			{
				// Order: the local value, then the ambient value, then 15 percent relative.
				return this.pointerWidth ?? (Length)(GetAmbientValue("PointerWidth") ?? new Length(15, LengthType.Relative));
			}
			set
			{
				if (this.pointerWidth == value)
					return;

				this.pointerWidth = value;
				// Width and height only repaint. Offset and Alignment require a new measure.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the height of the pointer.
		/// </summary>
		[DefaultValue(typeof(Length), "15%")]
		[Description("The height of the pointer.")]
		public Length PointerHeight
		{
			get
			{
				return this.pointerHeight ?? (Length)(GetAmbientValue("PointerHeight") ?? new Length(15, LengthType.Relative));
			}
			set
			{
				if (this.pointerHeight == value)
					return;

				this.pointerHeight = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the offset of the pointer along the direction it points to.
		/// </summary>
		[DefaultValue(typeof(Length), "0")]
		[Description("The offset of the pointer along the direction it points to.")]
		public Length PointerOffset
		{
			get { return this.pointerOffset; }
			set
			{
				if (this.pointerOffset == value)
					return;

				this.pointerOffset = value;
				this.RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets the alignment of this element.
		/// </summary>
		[DefaultValue(Alignment.TrueCenter)]
		[Description("The alignment of the pointer relative to the scale.")]
		public Alignment Alignment
		{
			get { return this.alignment; }
			set 
			{
				if (this.alignment == value)
					return;

				this.alignment = value;
				this.RequestMeasure();
			}
		}

		/// <summary>
		/// Spedifies whether the pointer value can be changed only discretely.
		/// </summary>
		[DefaultValue(false), Description("Specifies whether the pointer value can be changed only discretely.")]
		public bool IsDiscrete
		{
			get { return this.isDiscrete; }
			set 
			{
				if (this.isDiscrete == value)
					return;

				this.isDiscrete = value;
				// Passes the current value so that turning this on rounds it at once. Turning it
				// off keeps the value and only remeasures.
				this.Pointer_PropertyChanged(this.value, this.value);
			}
		}

        /// <summary>
        /// Gets or sets the shape of the pointer.
        /// </summary>
        [Description("The shape of the pointer."), DefaultValue(PointerShape.Ellipse)]
        public PointerShape Shape
        {
            get 
			{
				// Order: the local value, then the scale's ambient value if it is a PointerShape,
				// otherwise Rectangle.
				if (this.shape != null)
					return (PointerShape)this.shape;

				if (this.Scale == null)
					return PointerShape.Rectangle;

				var value = this.Scale.GetAmbientValue("PointerShape");
				if (value is PointerShape)
					return (PointerShape)value;

                return PointerShape.Rectangle;
            }
            set 
			{
				if (this.shape == value)
					return;

				this.shape = value;
                this.RebuildShape();
            }
        }

        /// <summary>
        /// Gets or sets the custom shape of the pointer.
        /// </summary>
        [Description("The definition of the pointer shape when Shape is set to Custom."), DefaultValue("")]
        public string CustomShape
        {
            get
            {
                return this.customShape;
            }
            set
            {
                if (this.customShape == value)
                    return;

                string oldCustomShape = this.customShape;
                this.customShape = value;
                // Rebuilds even when Shape is not Custom. Data is parsed only for Custom.
                try
                {
                    RebuildShape();
                }
                catch
                {
                    this.customShape = oldCustomShape;
                    throw;
                }
            }
        }

		/// <summary>
		/// Not supported.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Thickness Margin
		{
			// Hidden from designers, but the value still reaches the base element.
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		#endregion

		#region Events
		
		/// <summary>
		/// Fires after the pointer value has changed.
		/// </summary>
		[Description("Occurs when the Value of this pointer has changed interactively.")]
		public event ValueChangedEventHandler<float> ValueChanged;

		/// <summary>
		/// Fires before the pointer value changes.
		/// </summary>
		[Description("Occurs when the Value of this pointer is being changed interactively.")]
		public event ValueChangedEventHandler<float> ValueChanging;

		#endregion

		#region Fields

		bool _ignorePropChanges;
		Length? pointerWidth;
		Length? pointerHeight;
		Length pointerOffset;
		Alignment alignment;
		/// <summary>
		/// Null means the shape follows the scale.
		/// </summary>
		PointerShape? shape;
		string customShape;
		bool isDiscrete;
		float value;
        bool isInteractive;

		#endregion
	}
}
