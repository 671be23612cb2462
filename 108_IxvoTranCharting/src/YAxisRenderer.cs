using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders a y coordinate axis.
	/// </summary>
	/// <remarks>
  /// Properties of the renderer add to the properties of the axis it renders 
  /// and allow for customizations like including tick marks and series labels.
	/// </remarks>
	/// <example>
	/// Setting up custom axis renderers.
	/// <code>
	/// // setup axis renderers to show x and y axis tick marks
	/// XAxisRenderer xAxisRenderer = (XAxisRenderer)plot2D1.XAxis.Renderer;
	/// 
	/// xAxisRenderer.PinLabels = true; 
	/// xAxisRenderer.ShowTicks = true;
	/// xAxisRenderer.TickLength = 5;
	/// 
	/// YAxisRenderer yAxisRenderer = (YAxisRenderer)plot2D1.YAxis.Renderer;
	/// 
	/// yAxisRenderer.PinLabels = true;
	/// yAxisRenderer.ShowTicks = true;
	/// yAxisRenderer.TickLength = 5;
	/// </code>
	/// </example>
	public class YAxisRenderer : AxisRenderer
	{
    /// <summary> 
    /// Initializes a new instance of a y-axis renderer.
    /// </summary>
    /// <returns> The new instance. </returns>
    /// <remarks>
    /// <para> Call this method to create and initialize a new y-axis renderer
    /// without assigning a custom x axis. To assign one, call 
    /// <see cref="IxvoTran.Charting.YAxisRenderer.YAxisRenderer(Axis,Axis)"/>.
    /// </para>
    /// </remarks>
    /// <seealso cref="IxvoTran.Charting.YAxisRenderer.YAxisRenderer(Axis)"/>
		public YAxisRenderer(Axis axis) : this(axis, null)
		{
		}

    /// <summary>
    /// Reused across series in RenderLabels and cleared for each one, so the labels of one series
    /// are laid out before the next series starts.
    /// </summary>
    private List<YAxisRenderer.LabelItem> renderedLabels = new List<YAxisRenderer.LabelItem>();

    private StringAlignment labelAlignment;
    private Axis xAxis;
    private int itemCount;
    private bool plotLeftSide;
    private double accumulatedWidth;
    private int labelIndex;

    /// <summary> 
    /// Initializes a new instance of a y-axis renderer.
    /// </summary>
    /// <returns> The new instance. </returns>
    /// <param name="xAxis"> The x axis of the plot. </param>
    /// <remarks>
    /// <para> If a custom <paramref name="xAxis"/> is specified, the series labels
    /// of the y-axis renderer are shown only for data points whose x values
    /// lie in the range of that <paramref name="xAxis"/>. </para>
    /// <para> The custom <paramref name="xAxis"/> is considered an auxiliary axis,
    /// not a part of the plot, so it will NOT be rendered.
    /// </para>
    /// </remarks>
    public YAxisRenderer(Axis axis, Axis xAxis)
			:base(axis)
    {
      this.xAxis = xAxis;
      // The constructor seeds the running width with one padding, but Draw resets it to 0 before
      // rendering, so only that reset value affects drawing.
      accumulatedWidth = LabelPadding;
      labelIndex = 0;
      PlotLeftSide = true;
      LabelAlignment = StringAlignment.Near;
    }

		#region Axis properties

    /// <summary>
    /// Gets the effective axis to be used for rendering and layout calculations.
    /// </summary>
    protected override Axis EffectiveAxis(RenderContext context)
    {
      return Axis ?? context.GetYAxis();
    }

    #endregion

    #region Layout

    /// <summary>
    /// Calculates the desired width and height of the axis.
    /// </summary>
    public override void Measure(double maxWidth, double maxHeight, RenderContext context)
    {
			Axis axis = EffectiveAxis( context );

      // Both sizes start unset. Width is then built up piece by piece through Add, and height is
      // left unset for the layout to choose.
      DesiredHeight = DesiredWidth = null;
      int coordinateIndex = 0;
      double axisLabelLength = 0;

      Font labelFont = EffectiveLabelFont( context );

      DesiredWidth = EffectiveAxisStrokeThickness( context );
      if (this.ShowTicks)
        DesiredWidth = Add(DesiredWidth, TickLength);

      if (this.ShowCoordinates)
      {
        axis.EnumerateTicks(this.PinLabels, (value, dimension) =>
        {
          // The running index is passed so FormatLabel sees the same label positions here as
          // RenderCoordinateLabels does when it draws them.
          string label = FormatLabel(coordinateIndex++, value, context);
          SizeF size = context.Graphics.MeasureString(label, labelFont, int.MaxValue, StringFormat.GenericTypographic);
          if (size.Width > axisLabelLength)
            axisLabelLength = size.Width;
        });

        // Padding is reserved only when a coordinate label has width, so an axis with no labels
        // gains no empty margin.
        if (axisLabelLength > 0)
          DesiredWidth = Add(DesiredWidth, LabelPadding + axisLabelLength);
      }

			// measure space for series labels
      this.itemCount = 0;
			var secondary = this.EffectiveXAxis( context );
      if (LabelsSource != null && ShowSeriesLabels)
      {
        foreach (Series series in LabelsSource.EnumSeries( ))
        {
          if ((series.SupportedLabels & LabelKinds.YAxisLabel) == 0)
            continue;

          labelTextCache.DomainDimension = LabelsSource.DomainDimension( series );

          itemCount++;
          axisLabelLength = 0;
					bool unsorted = this.DataIsUnsorted( series );
          // For unsorted data, which covers series with one dimension or where IsSorted(0) is
          // true, only the part found to lie in the secondary axis range is scanned. Otherwise the
          // whole series is scanned and checked point by point.
          int start = unsorted ? labelTextCache.FindFirstInRange( series, secondary, labelTextCache.GetXValue ) : 0;
          int end = unsorted ? labelTextCache.FindLastInRange( series, secondary, labelTextCache.GetXValue ) : series.Size - 1;

					// The range is widened by one point on each side and clamped to [0, Size-1].
					// For example start=3, end=7, Size=8 gives low=2, high=7.
					int low = (start - 1 > 0) ? start - 1 : 0;
					int high = (end + 1 < series.Size) ? end + 1 : series.Size - 1;
          for (int i = low; i <= high; i++)
          {
						double value = labelTextCache.GetYValue( series, i );
						double secondaryValue = labelTextCache.GetXValue( series, i );

            if (!secondary.InRange( secondaryValue ))
              continue;

						// The y-range check applies only to the full-scan branch; in the narrowed
						// branch labels outside the y range still count toward width.
						if (!unsorted && !axis.InRange( value ))
							continue;

            string label = series.GetLabel(i, LabelKinds.YAxisLabel);
            if (string.IsNullOrEmpty(label))
              continue;

            SizeF size = context.Graphics.MeasureString(label, labelFont, int.MaxValue, StringFormat.GenericTypographic);
            // Width is taken after rotation, so a label rotated by 90 degrees reserves its height
            // instead of its width.
            if (LabelRotationAngle != 0)
              size = ChartGeometry.RotateSize(size, LabelRotationAngle);

            if (size.Width > axisLabelLength)
              axisLabelLength = size.Width;

         }

          // Each series with visible labels adds its own column of padding plus the widest label,
          // matching the accumulatedWidth step in RenderLabels.
          if (axisLabelLength > 0)
            DesiredWidth = Add(DesiredWidth, LabelPadding + axisLabelLength);
        }
      }

      labelFont.Dispose();

      if (axis.Title.Length > 0)
      {
        Font titleFont = EffectiveTitleFont(context);
        SizeF titleSize = context.Graphics.MeasureString(axis.Title, titleFont, int.MaxValue, StringFormat.GenericTypographic);

        // The title is drawn rotated by -90 degrees, so its bounding width is the text height;
        // this matches RenderMainTitle, which advances by titleSize.Height.
        titleSize = ChartGeometry.RotateRectangleBounds(new RectangleF(new PointF(0, 0), titleSize), new PointF(0, 0), -90).Size;

        DesiredWidth = Add(DesiredWidth, LabelPadding + titleSize.Width);

        titleFont.Dispose();
      }

      // A trailing padding is added only when something was measured, keeping an empty axis at
      // zero width.
      if (DesiredWidth.HasValue == true && DesiredWidth.Value > 0)
        DesiredWidth = Add(DesiredWidth, LabelPadding);
    }

    void RenderTicks(RenderContext context, Axis axis)
		{
			var graphics = context.Graphics;
			if (this.ShowTicks)
      {				
        var tickPen = EffectivePen( context );

        axis.EnumerateTicks( this.PinLabels, ( value, dimension ) =>
        {
          var point = new PointF( 0, (float)value );
		
          PointF i, j;

          if ( PlotLeftSide )
          {
            i = new PointF( (float)( ActualWidth - TickLength ), (float)axis.MapValueToPixelY( point.Y, ActualHeight ) );
            j = new PointF( (float)( ActualWidth ), (float)axis.MapValueToPixelY( point.Y, ActualHeight ) );
          }
          else
          {
            i = new PointF( 0, (float)axis.MapValueToPixelY( point.Y, ActualHeight ) );
            j = new PointF( (float)TickLength, (float)axis.MapValueToPixelY( point.Y, ActualHeight ) );
          }

          graphics.DrawLine( tickPen, i, j );
        } );

        tickPen.Dispose();
        // Ticks are drawn at the right or left edge independently of accumulatedWidth; the advance
        // only keeps later parts from overlapping them on the right-side layout.
        accumulatedWidth += TickLength;
      }
    }

    void RenderCoordinateLabels( RenderContext context, Font labelFont, Axis axis )
    {
			var graphics = context.Graphics;
      if (this.ShowCoordinates)
      {
        float maxLabelWidth = 0;
        accumulatedWidth += LabelPadding;

        axis.EnumerateTicks( this.PinLabels, ( value, dimension ) =>
        {
          // labelIndex is reset in Draw, so the indexes restart at 0 on each draw, as they do in
          // Measure.
          string label = FormatLabel( labelIndex++, value, context );
          var point = new PointF( 0, (float)value );

          SizeF size = graphics.MeasureString( label, labelFont, int.MaxValue, StringFormat.GenericTypographic );
          if (size.Width > maxLabelWidth)
            maxLabelWidth = (float)size.Width;

          float y = (float)axis.MapValueToPixelY( point.Y, ActualHeight );

#if MAUI || XAMARIN
          Brush labelBrush = EffectiveLabelBrush( context );
#else
          using (Brush labelBrush = EffectiveLabelBrush( context ))
#endif
          {
            PointF location;
            // On the left side labels are right-aligned against the ticks, measured from the axis
            // edge. On the right side they start at the running offset.
            if ( PlotLeftSide )
              location = new PointF( (float)( ActualWidth - size.Width - LabelPadding - TickLength ), y - size.Height / 2 );
            else
              location = new PointF( (float)accumulatedWidth, y - size.Height / 2 );

            graphics.DrawString( label, labelFont, labelBrush, location );
          }
        } );

        accumulatedWidth += maxLabelWidth;
      }
    }

    void RenderLabels( RenderContext context, Font labelFont, Axis axis )
    {
			var graphics = context.Graphics;
      var secondary = this.EffectiveXAxis( context );

      if (this.LabelsSource != null)
      {        
        if (ShowSeriesLabels)
        {
          foreach (Series series in LabelsSource.EnumSeries( ))
          {
            if ((series.SupportedLabels & LabelKinds.YAxisLabel) == 0)
              continue;

            labelTextCache.DomainDimension = LabelsSource.DomainDimension( series );

            float longestLabel = 0;
						float labelWidth = 0;
						bool unsorted = this.DataIsUnsorted( series );
						int start = unsorted ? labelTextCache.FindFirstInRange( series, secondary, labelTextCache.GetXValue ) : 0;
						int end = unsorted ? labelTextCache.FindLastInRange( series, secondary, labelTextCache.GetXValue ) : series.Size - 1;


            // Same widening and clamping as in Measure, so the drawn labels match the width that
            // was reserved.
            int low = (start - 1 > 0) ? start - 1 : 0;
            int high = (end + 1 < series.Size) ? end + 1 : series.Size - 1;
            
            this.renderedLabels.Clear( );
            for (int i = low; i <= high; i++)
            {
							double value = labelTextCache.GetYValue( series, i );
							double secondaryValue = labelTextCache.GetXValue( series, i );

							if ( !secondary.InRange( secondaryValue ) )
								continue;

							if ( !unsorted && !axis.InRange( value ) )
                continue;

              string label = series.GetLabel(i, LabelKinds.YAxisLabel);
              if (string.IsNullOrEmpty(label))
                continue;

              LabelItem renderedLabel = new LabelItem( ) { Label = label };

              SizeF size = renderedLabel.LabelSize = context.Graphics.MeasureString( label, labelFont, int.MaxValue, StringFormat.GenericTypographic );
              
              // labelWidth is the unrotated width of the widest label and sets the width of each
              // label's layout rectangle, so LabelAlignment works within a shared column.
              if (size.Width > labelWidth)
                labelWidth = (float)size.Width;
              
              if (LabelRotationAngle != 0)
                size = ChartGeometry.RotateSize(size, LabelRotationAngle);

              if (size.Width > longestLabel)
                longestLabel = (float)size.Width;

							// Each label is centred vertically on its y value through the
							// rectangle below, whose top is offset by half the label height.
							renderedLabel.Location = new PointF( (float)accumulatedWidth, (float)axis.MapValueToPixelY(value, ActualHeight));
              this.renderedLabels.Add( renderedLabel );
            }

            foreach (LabelItem renderedLabel in renderedLabels)
            {
              string local    = renderedLabel.Label;
              PointF location = renderedLabel.Location;
              SizeF labelSize = renderedLabel.LabelSize;

              StringFormat format = new StringFormat(StringFormat.GenericTypographic);
              format.LineAlignment = 
                format.Alignment = StringAlignment.Center;
              // The earlier chained assignment sets both alignments to Center; this line then
              // replaces the horizontal one with LabelAlignment, leaving only the vertical one
              // centred.
              format.Alignment = this.LabelAlignment;
#if MAUI || XAMARIN
              format.ClipText = false;
              format.WrapText = false;
#else
              format.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
#endif

#if MAUI || XAMARIN
              Brush labelBrush = EffectiveLabelBrush(context);
#else
              using (Brush labelBrush = EffectiveLabelBrush(context))
#endif
              {
                RectangleF rect = new RectangleF(location.X, location.Y - labelSize.Height / 2, labelWidth,
                  labelSize.Height);

                if (LabelRotationAngle == 0)
                {
                  graphics.DrawString(local, labelFont, labelBrush, rect, format);
                }
                else
                {
                  PointF rotationCenter = location;
                  // Rotation is about the middle of the rotated column at the label's y, so labels
                  // turn in place without changing their row.
                  rotationCenter.X += longestLabel / 2;

                  var current = graphics.Transform;
                  Matrix m = (Matrix)current.Clone();
                  current.Dispose();
                  m.RotateAt((float)LabelRotationAngle, rotationCenter);

                  // The state is saved before the transform is replaced and restored afterwards,
                  // so the rotation does not carry over to the next label.
                  GraphicsState state = graphics.Save();
#if MAUI || XAMARIN
                  graphics.SetTransform(m);
#else
                  graphics.Transform = m;
#endif

                  graphics.DrawString(local, labelFont, labelBrush, rect, format);

                  graphics.Restore(state);
                  format.Dispose();
                  m.Dispose();
                }
              }
            }

            if (longestLabel > 0)
              accumulatedWidth += longestLabel + LabelPadding;
          }
        }
      }
    }
		
    void RenderMainTitle( RenderContext context, Axis axis )
		{
			var graphics = context.Graphics;
			if (axis.Title.Length > 0)
      {
        Font titleFont = EffectiveTitleFont(context);
        using (TextRenderer renderer = new TextRenderer(context, titleFont, EffectiveTitleBrush(context)))
        {
          SizeF titleSize = graphics.MeasureString(axis.Title,
            titleFont, int.MaxValue, StringFormat.GenericTypographic);

          RectangleF titleRect = new RectangleF((float)accumulatedWidth, 0,
            titleSize.Height, (float)ActualHeight);

          renderer.DrawRotatedLabelInRect(axis.Title, titleRect, EffectiveTitleBrush(context), StringAlignment.Center, StringAlignment.Center);

					accumulatedWidth += titleSize.Height + LabelPadding;            
        }
      }
    }

    /// <summary>
    /// Draws the contents of the axis.
    /// </summary>
    public override void Draw( RenderContext context)
    {
			// Drawing is skipped when there is no area, because the pixel mapping would divide by
			// a zero height.
			if ( this.ActualWidth <= 0 || this.ActualHeight <= 0 )
				return;

      Axis axis = EffectiveAxis(context);
			var graphics = context.Graphics;			
      
#if MAUI || XAMARIN
			var foreground = this.EffectivePen( context );
#else
			using ( var foreground = this.EffectivePen( context ) )
#endif
      {
        if (PlotLeftSide)
          graphics.DrawLine( foreground, (float)ActualWidth, 0, (float)ActualWidth, (float)ActualHeight );
        else
          graphics.DrawLine( foreground, 0, 0, 0, (float)ActualHeight );
          
      }

			Font labelFont = EffectiveLabelFont( context );

			this.labelIndex = 0;
			this.accumulatedWidth = 0;

			// Parts are drawn outward from the far edge: on the left side the title goes first at
			// x=0 and the ticks come last next to the axis line; on the right side the order is
			// reversed.
			if ( this.PlotLeftSide )
			{
				this.RenderMainTitle( context, axis );
				this.RenderLabels( context, labelFont, axis );
        this.RenderCoordinateLabels(context, labelFont, axis);
				this.RenderTicks( context, axis );
			}
			else
			{
				this.RenderTicks( context, axis );
				this.RenderCoordinateLabels(context, labelFont, axis);
				this.RenderLabels( context, labelFont, axis );
				this.RenderMainTitle( context, axis );
			}

			labelFont.Dispose( );
    }

		#endregion

		#region Axis properties

    /// <summary>
    /// Gets or sets a value indicating whether the axis labels are rendered on the left or the right side of the axis.
    /// </summary>
    /// <value>
    /// True if the axis labels are rendered on the left; otherwise, false.
    /// </value>
    /// <remarks>
    /// The axis can be positioned both on left and right side of the plot. The PlotLeftSide property defines where the 
    /// axis should be positioned, and also where the labels and title is rendered around the axis. 
    /// Setting this property to false negates the label positions and renders the labels to the right of the axis.
    /// </remarks>
    /// <example>
    /// To position the axis on the right side of the plot, set this property to false.
    /// <code>   
    /// // plot the axis on the right side of the plot
    /// ((YAxisRenderer)plot2D1.YAxis.Renderer).PlotLeftSide = false;
    /// </code>
    /// </example>
    public bool PlotLeftSide
		{
			get
			{
				return plotLeftSide;
			}
			set
			{
				if ( plotLeftSide != value)
				{
					plotLeftSide = value;
					InvalidateLayout( );
				}
			}
		}

    /// <summary>
		/// Gets or sets the horizontal alignment of the series labels.
		/// </summary>
		/// <value>
		/// Can be either StringAlignment.Near, StringAlignment.Center, or StringAlignment.Far. 
		/// The default is StringAlignment.Near.
		/// </value>
		/// <remarks>
    /// <para>
		/// This property defines the horizontal alignment of the series labels
		/// within the space reserved for them.
    /// </para>
		/// </remarks>
		/// <example>
		/// <code>
		/// YAxisRenderer yAxisRenderer = (YAxisRenderer)plot2D1.YAxis.Renderer;
		/// yAxisRenderer.LabelAlignment = StringAlignment.Far;
		/// </code>
		/// </example>
    /// <seealso cref="ShowSeriesLabels"/>
    public StringAlignment LabelAlignment
    {
      get { return labelAlignment; }
      set { labelAlignment = value;}
    }

    #endregion

    #region Scale helper methods

    private Axis EffectiveXAxis( RenderContext context )
		{
			return this.xAxis ?? context.GetXAxis( );
		}

		private bool DataIsUnsorted( Series series )
		{
			// True for single-dimension series or series that report dimension 0 as sorted; that
			// selects the bounded search rather than the full scan.
			return series.Dimensions <= 1 || series.IsSorted( 0 );
		}

		private class LabelItem
		{
			private string label;

			public string Label
			{
				get { return label; }
				set { label = value; }
			}

			private SizeF size;

			public SizeF LabelSize
			{
				get { return size; }
				set { size = value; }
			}

			private PointF location;

			public PointF Location
			{
				get { return location; }
				set { location = value; }
			}
		}

    #endregion
	}
}
