using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.ComponentModel;

namespace IxvoTran.Gauges
{
	using Brush = IxvoTran.Drawing.Brush;
	using IxvoTran.Drawing;
	using Pen = IxvoTran.Drawing.Pen;

	/// <summary>
	/// Represents a range on a <see cref="IxvoTran.Gauges.Scale"/>.
	/// </summary>
	public class Range : ScaleElement, IDisposable
	{
		public Range()
		{
			// Both widths are 5 percent relative, and all strokes and caps are on.
			this.StartWidth = new Length(5, LengthType.Relative);
			this.EndWidth = new Length(5, LengthType.Relative);
			this.StrokeInside = true;
			this.StrokeOutside = true;
			this.CapStart = true;
			this.CapEnd = true;
		}

		protected override SizeF MeasureOverride(SizeF constraint)
        {
			var scale = BaseScale.GetBaseScale(this);
			
			if (scale != null)
            {
                // Width and Height are set before the base measure so that it uses them.
                var size =  scale.MeasureRange(this, constraint);
                this.Width = size.Width;
                this.Height = size.Height;
            }

            return base.MeasureOverride(constraint);
        }

		protected override void ArrangeOverride()
        {
			var scale = BaseScale.GetBaseScale(this);

			PathFigure range = null;
			if (scale != null)
			{
                // The old figures hold cached GraphicsPaths and are disposed before being dropped.
                this.DisposeChildren();

                this.Children.Clear();
				// A new figure is built and sealed on each arrange, so every setter below only
				// needs RequestMeasure.
				range = scale.ArrangeRange(this);
                range.Seal();
				this.Children.Add(range);
			}

			// Without a scale, the previous children are kept.
			base.ArrangeOverride();

			if (range != null)
				this.RenderSize = new SizeF(range.WidthF, range.HeightF);
		}

		void IDisposable.Dispose()
		{
            // Disposes the sealed figures' cached paths.
            this.DisposeChildren();
		}

		/// <summary>
		/// Gets or sets the starting <see cref="IxvoTran.Gauges.Scale.Value"/> of this range.
		/// </summary>
		[DefaultValue(0.0f), Description("The start value of this range.")]
		public float MinValue
		{
			get { return this.minValue; }
			set
			{
				if (this.minValue == value)
					return;

				this.minValue = value;
				// Changing either end value reshapes the figure on the next arrange.
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets the ending <see cref="IxvoTran.Gauges.Scale.Value"/> of this range.
		/// </summary>
		[DefaultValue(0.0f), Description("The end value of this range.")]
		public float MaxValue
		{
			get { return this.maxValue; }
			set
			{
				if (this.maxValue == value)
					return;

				this.maxValue = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets the alignment of this range relative to the <see cref="IxvoTran.Gauges.Scale"/> it is associated with.
		/// </summary>
		[DefaultValue(typeof(Alignment), "InnerInside"), Description("The alignment of this range relative to the scale it is associated with.")]
		public Alignment Alignment
		{
			get { return this.alignment; }
			set 
			{
				if (this.alignment == value)
					return;

				this.alignment = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets the start width of this range.
		/// </summary>
		[DefaultValue(typeof(Length), "5%"), Description("The width of this range at its start.")]
		public Length StartWidth
		{
			get { return this.startWidth; }
			set 
			{
				if (this.startWidth == value)
					return;

				this.startWidth = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets the end width of this range.
		/// </summary>
		[DefaultValue(typeof(Length), "5%"), Description("The width of this range at its end.")]
		public Length EndWidth
		{
			get { return this.endWidth; }
			set 
			{
				if (this.endWidth == value)
					return;

				this.endWidth = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets the offset of this range from the default position for its alignment.
		/// </summary>
		[DefaultValue(typeof(Length), "0"), Description("The offset of the range from the position calculated according to its alignment.")]
		public Length Offset
		{
			get { return this.offset; }
			set 
			{
				if (this.offset == value)
					return;

				this.offset = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets whether the beginning of this range will be drawn.
		/// </summary>
		[DefaultValue(true), Description("Specifies whether to draw a stroke the beginning of this range.")]
		public bool CapStart
		{
			get { return this.capStart; }
			set 
			{
				if (this.capStart == value)
					return;

				this.capStart = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets whether the end of this range will be drawn.
		/// </summary>
		[DefaultValue(true), Description("Specifies whether to draw a stroke the beginning of this range.")]
		public bool CapEnd
		{
			get { return this.capEnd; }
			set 
			{
				if (this.capEnd == value)
					return;

				this.capEnd = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets whether to draw a stroke along the inside border of this range.
		/// </summary>
		[DefaultValue(true), Description("Specifies whether to draw a stroke at the inside of this range.")]
		public bool StrokeInside
		{
			get { return this.strokeInside; }
			set 
			{
				if (this.strokeInside == value)
					return;

				this.strokeInside = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets whether to draw a stroke along the outside border of this range.
		/// </summary>
		[DefaultValue(true), Description("Specifies whether to draw a stroke at the outside of this range.")]
		public bool StrokeOutside
		{
			get { return this.strokeOutside; }
			set 
			{
				if (this.strokeOutside == value)
					return;

				this.strokeOutside = value;
				RequestMeasure();
			}
		}

		/// <summary>
		/// Gets or sets whether the width of this range will be adjusted to the one on the scale it is associated with.
		/// </summary>
		[DefaultValue(false), Description("Specifies whether the start and end width of the range will be automatically adjusted to match the width of the scale.")]
		public bool AutoSize
		{
			get { return this.autoSize; }
            set
            {
                if (this.autoSize == value)
                    return;

                this.autoSize = value;
                RequestMeasure();
            }
        }

		/// <summary>
		/// Not supported.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Thickness Margin
		{
			get { return base.Margin; }
            set { base.Margin = value; }
        }

		#region Fields

		float minValue;
		float maxValue;
		Alignment alignment;
		Length startWidth;
		Length endWidth;
		Length offset;
		bool capStart;
		bool capEnd;
		bool strokeInside;
		bool strokeOutside;
		bool autoSize;

		#endregion
	}
}
