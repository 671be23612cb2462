namespace IxvoTran.Charting
{
	using System;
	using System.Collections.ObjectModel;
#if !MAUI && !XAMARIN
	using System.Drawing;
#endif

	// Implements a bar overlay chart renderer
	// Overlays are drawn in a back-to-front order.
	public class BarOverlayRenderer : Renderer2D, BarContainer
	{
		#region BarOverlayRenderer interface

		/// <summary>
		/// Spacing ratio 2 is applied through the property setter, so construction also raises the
		/// property-change notification.
		/// </summary>
		public BarOverlayRenderer( ObservableCollection<Series> series )
			: base(series)
		{
			this.BarSpacingRatio = 2;	// Overlaps are much more tedious on the eye
		}

        /// <summary>
        /// Stored in YDomain, so setting it swaps which axis carries the bar values.
        /// </summary>
        public bool HorizontalBars
        {
            get { return this.YDomain; }
            set { this.YDomain = value; }
        }

		/// <summary>
		/// Builds the layout for a single-bar cluster from the overlay value range measured in
		/// MeasureDataRange, with as many slots as the first series has points.
		/// </summary>
		BarMetrics BarClusterInfo( RenderContext context )
		{
			double valueRange = this.maxOverlayValue - this.minOverlayValue;
			// A zero or negative range (all values equal) is replaced by 1 so the layout never
			// divides by zero.
			if (valueRange <= 0) valueRange = 1; // this happens with flat line only!
		
			return new BarMetrics( this.GetPrimaryAxis(context), 1,
										this.Series[0].Size,
										valueRange,
										this.GetDomainExtent(context), 1, this.BarSpacingRatio );
		}
	
		// Portion of space in both directions that separates the textures
		// used to paint overlayed bars.
		protected virtual float BackToFrontRatio() { return 3f; }

		// Enumerate overlays in the specified order, pass them along to the specified handler
		protected void EnumVisibleOverlays( RenderContext context, bool frontToBack, ProcessBars process )
		{
			// With no series there is no Series[0] to size the layout from, so nothing is
			// enumerated.
			if (this.Series.Count == 0) return;

			// cached locals
			Axis xAxis = context.GetXAxis(this), yAxis = context.GetYAxis(this);

			BarMetrics info = BarClusterInfo(context);

			// Compute the size (width or height) of a single overlay
			float width = info.barWidth;
            
			// Separate textures for all series
			float totalSpace = width / this.BackToFrontRatio();

			// separation between bars in the same series
			float deltaX = this.Series.Count > 1 ? (width - totalSpace) / (this.Series.Count - 1) : 1f;

			// Every series is drawn in the same slot. Later series get narrower bars and are
			// centered in it, so earlier series stay visible behind them. Example: width 30, ratio
			// 3, 3 series gives totalSpace 10, deltaX 10 and depths 10, 20, 30 for series 0, 1, 2.
			this.EnumVisiblePoints( context, frontToBack,
				( seriesIndex, dataIndex, point ) =>
				{
					// Position of the bar
					float depths = width - 	((this.Series.Count - 1 - seriesIndex) * deltaX);
					// Half the width left unused, so the narrower bar is centered in the full
					// slot.
					float oy = (width - depths) / 2;
					RectangleF bounds;
					bool oppositeDirection;

					if (this.HorizontalBars)
					{
						// Base rectangle (full size), lower left vertex at right edge of the range border
						bounds = new RectangleF(
							0,
							point.Y - (info.barWidth / 2) + oy,
							point.X,
							depths );

						// Handle case with origin specified for value axis, could have reversed direction
						oppositeDirection = false;
						// Without an origin, the bar starts at pixel 0 of the horizontal range.
						if (xAxis.Origin != null)
						{
							float zero = (float)xAxis.MapValueToPixelX(
								xAxis.Origin.Value, (float)context.Component.ActualWidth );
						
							// A bar whose end lies left of the origin pixel is rebuilt to span
							// from its end to the origin and flagged as reversed, so labels anchor
							// on the left side.
							if (bounds.Right >= zero)
							{
								bounds.Width	= bounds.Right - zero;
								bounds.X		= zero;
							}
							else
							{
								bounds.Width	= zero - bounds.Right;
								bounds.X		= zero - bounds.Width;
								oppositeDirection = true;
							}
						}

						process( seriesIndex,	dataIndex, bounds, oppositeDirection );
					}
					else
					{
						// Base rectangle (full size), lower left vertex at right edge of the range border
						bounds = new RectangleF(
							point.X - (info.barWidth / 2) + oy,
							point.Y,
							depths,
							((float)context.Component.ActualHeight - point.Y) );

						// Handle case with origin specified for value axis, could have reversed direction
						oppositeDirection = false;
						// Without an origin, the bar extends down to the bottom edge of the
						// component.
						if ( yAxis.Origin != null )
						{
							float zero = (float)yAxis.MapValueToPixelY(
								yAxis.Origin.Value, (float)context.Component.ActualHeight);
						
							// Pixel Y grows downward, so a top above the origin pixel means a
							// positive bar. Otherwise the bar hangs from the origin and is flagged
							// as reversed.
							if (bounds.Y <= zero)
							{
								bounds.Height = zero - bounds.Y;
							}
							else
							{
								bounds.Height = bounds.Y - zero;
								bounds.Y = zero;
								oppositeDirection = true;
							}
						}

						process( seriesIndex,	dataIndex, bounds, oppositeDirection );
					}
				} );
		}

		public double BarSpacingRatio
		{
			get { return this.barSpacingRatio; }
			set
			{
				// Notifies only on an actual change, to avoid redundant relayouts.
				if (this.barSpacingRatio != value)
				{
					this.barSpacingRatio = value;
					OnPropertyChanged(StringResources.GetString(18813));
				}
			}
		}
	
		/// <summary>
		/// Pads the value-axis range by half a step plus the bar gap on each side, so the outermost
		/// bars are not clipped at the plot edges.
		/// </summary>
		protected internal override void MeasureDataRange(RenderContext context)
		{
			base.MeasureDataRange(context);
			if (this.Series.Count == 0)
				return;

			// An empty first series has no bars to pad for.
			if (this.Series[0].Size == 0)
				return;

			Axis valueAxis = this.GetPrimaryAxis(context);
			// Infinite measured extents mean nothing was measured, so the domain limits are used
			// instead.
			this.minOverlayValue = double.IsInfinity(valueAxis.MeasuredMinValue) ? this.GetDomainMinimum() : valueAxis.MeasuredMinValue;
			this.maxOverlayValue = double.IsInfinity(valueAxis.MeasuredMaxValue) ? this.GetDomainMaximum() : valueAxis.MeasuredMaxValue;  

			double range = maxOverlayValue - minOverlayValue;
			if (range <= 0) range = 1;

			int N = Series[0].Size;
			// Value distance between adjacent points. With a single point the whole range is used.
			// Example: range 10 over 6 points gives dpp 2.
			double dpp = N <= 1 ? range : range / (N - 1);
			
			int n = 1;
			double factor = 1;
			double spaceRatio = this.BarSpacingRatio;

			// Same gap formula as the bar layout, with one bar per cluster (n = 1). Example: dpp
			// 2, ratio 2 gives 2 / 3 * 2 / 2, about 0.67.
			float space = (float)((float)(dpp / (n + (n - 1) / factor + spaceRatio)) * spaceRatio / 2);

			// Explicit axis limits set by the user are never padded.
			if (!valueAxis.MinValue.HasValue)
				valueAxis.MeasuredMinValue -= dpp / 2 + space;

			if (!valueAxis.MaxValue.HasValue)
				valueAxis.MeasuredMaxValue += dpp / 2 + space;

            ExpandMeasuredMinimum( context );
		}

		protected internal override void AdjustDataRange(RenderContext context)
		{
			base.AdjustDataRange(context);

			// Reserves headroom past the largest value so outer labels are not cut off. This is
			// only done when at least one visible bar has a nonempty outer label.
			if ((this.ShowDataLabels & LabelKinds.OuterLabel) != LabelKinds.None)
			{
				bool haslabels = false;
				this.EnumVisibleOverlays(
					context,
					true,					
					( int seriesIndex, int dataIndex, RectangleF bounds, bool oppositeDirection ) =>
					{
						if (!String.IsNullOrEmpty(this.Series[seriesIndex].GetLabel(dataIndex, LabelKinds.OuterLabel)))
							haslabels = true;
					} );

				if (haslabels)
				{
					if (this.HorizontalBars)
					{
						Axis axis = context.GetXAxis(this);
						// Converts a pixel margin to value units in proportion to the measured
						// maximum per pixel. Horizontal labels get six font heights, since text
						// runs along the value axis. Vertical labels get two.
						if (axis.MaxValue == null)
						{
							double w = context.Component.ActualWidth;
							int fontHeight = this.EffectiveLabelFont( context ).Height;
							axis.MeasuredMaxValue += fontHeight * 6 * (axis.MeasuredMaxValue / w);
						}
					}
					else
					{
						Axis axis = context.GetYAxis(this);
						if (axis.MaxValue == null)
						{
							double h = context.Component.ActualHeight;
							int fontHeight = this.EffectiveLabelFont( context ).Height;
							axis.MeasuredMaxValue += fontHeight * 2 * (axis.MeasuredMaxValue / h);
						}
					}
				}
			}
		}

		protected internal override void Draw( RenderContext context )
		{
			IxvoTran.Drawing.IGraphics grx = context.Graphics;
			TextRenderer textRenderer = this.CreateTextRenderer(context);

			try
			{
				// Back-to-front order, so narrower front bars paint over wider back bars.
				this.EnumVisibleOverlays( context,
					false,
					( int seriesIndex, int dataIndex, RectangleF bounds, bool oppositeDirection ) =>
					{
						// Fill the data point
#if MAUI || XAMARIN
						Brush b = this.EffectiveFill(seriesIndex, dataIndex, context);
#else
						using (Brush b = this.EffectiveFill(seriesIndex, dataIndex, context).CreateGdiBrush(bounds))
#endif
							grx.FillRectangle(b, bounds);

#if MAUI || XAMARIN
						Pen p = this.EffectiveStrokePen(seriesIndex, dataIndex, context);
#else
						using (System.Drawing.Pen p = this.EffectiveStrokePen(seriesIndex, dataIndex, context).CreateGdiPen(grx))
#endif
							grx.DrawRectangle( p, bounds );

						this.DrawBarLabels( context, seriesIndex, dataIndex, bounds, textRenderer, oppositeDirection );
					} );
			}
			finally
			{
				// The text renderer is disposed even if drawing throws.
				if (textRenderer != null)
					textRenderer.Dispose();
			}
		}

		// Draws data labels for the specified bar
		internal void DrawBarLabels(
			RenderContext context,
			int seriesIndex,
			int i,
			RectangleF pt,
			TextRenderer textRenderer,
			bool oppositeDirection )
		{
			if (this.CanShowLabel(this.Series[seriesIndex], LabelKinds.InnerLabel))
			{
				// Without a rotation, horizontal bars get aligned text and vertical bars get text
				// rotated into the bar. In both cases the text anchors at the origin end, which is
				// the far side for reversed bars.
				if (!this.InnerLabelRotation.HasValue)
				{

					if (this.HorizontalBars)
					{
						textRenderer.DrawLabelInRectAligned (
							this.Series[seriesIndex], i,
							pt, LabelKinds.InnerLabel,
							(oppositeDirection ? StringAlignment.Far : StringAlignment.Near),
							StringAlignment.Near);
					}
					else
					{
						textRenderer.DrawRotatedLabelAligned(
							this.Series[seriesIndex], i,
							pt, 
								LabelKinds.InnerLabel,
							(oppositeDirection ? StringAlignment.Far : StringAlignment.Near),
							StringAlignment.Near);
					}
				}
				else
				{
					// Draw rotated text
					string label =  this.Series[seriesIndex].GetLabel(i, LabelKinds.InnerLabel);
					// Rotated text is drawn centered at a point, so half the measured size is
					// added to keep it inside the bar's base corner.
					SizeF size = textRenderer.MeasureRotatedText( label, this.InnerLabelRotation.Value );

					if (this.HorizontalBars)
					{
						textRenderer.DrawRotatedText( label,
							(oppositeDirection ?
							new PointF(pt.Right - (size.Width / 2), pt.Top + (size.Height / 2)) :
							new PointF(pt.Left + (size.Width / 2), pt.Top + (size.Height / 2))),
							this.InnerLabelRotation.Value);
					}
					else
					{
						textRenderer.DrawRotatedText( label,
							(oppositeDirection ?
							new PointF(pt.Left + (size.Width / 2), pt.Top + (size.Height / 2)) :
							new PointF(pt.Left + (size.Width / 2), pt.Bottom - (size.Height / 2))),
							this.InnerLabelRotation.Value);
					}
				}
			}

			if ( this.CanShowLabel( this.Series[seriesIndex], LabelKinds.OuterLabel ) )
			{			
				if (!this.OuterLabelRotation.HasValue)
				{
					if (this.HorizontalBars)
					{
						if (oppositeDirection)
						{
							// The fixed 4-pixel and 9-pixel offsets keep outer labels clear of the
							// bar edge, on the side where the bar ends.
							textRenderer.DrawLeftFromPoint(
								this.Series[seriesIndex], i,
								new PointF(pt.Left - 4, GetCenterY(pt)), LabelKinds.OuterLabel);
						}
						else
						{
							textRenderer.DrawRightFromPoint(
								this.Series[seriesIndex], i,
								new PointF(pt.Right + 4, GetCenterY(pt)), LabelKinds.OuterLabel);
						}
					}
					else
					{
						textRenderer.DrawLabelAtPoint(
							this.Series[seriesIndex], i,
							(oppositeDirection ? 
								new PointF(GetCenterX(pt), pt.Bottom + 9) :
								new PointF(GetCenterX(pt), pt.Top - 9)),
							LabelKinds.OuterLabel);
					}
				}
				else
				{
					// Draw rotated text
					string label = this.Series[seriesIndex].GetLabel(i, LabelKinds.OuterLabel);
					SizeF size = textRenderer.MeasureRotatedText(label, this.OuterLabelRotation.Value);
					PointF pos;
					if (this.HorizontalBars)
					{
						pos = oppositeDirection ?
							new PointF(pt.Left - 4 - (size.Width / 2), GetCenterY(pt)) :
							new PointF(pt.Right + 4 + (size.Width / 2), GetCenterY(pt));
					}
					else
					{
						// The width of the rotated size is used along the vertical axis here, as
						// is.
						pos = oppositeDirection ?
							new PointF(GetCenterX(pt), pt.Bottom + 4 + (size.Width / 2)) :
							new PointF(GetCenterX(pt), pt.Top - 4 - (size.Width / 2));
					}

					textRenderer.DrawRotatedText(label, pos, this.OuterLabelRotation.Value);
				}
			}
		}

		// returns the index and visibility status of the item at specified position
		public override HitResult HitTest(RenderContext context, PointD location)
		{
			// Will remember the index of the last visible point whose bounding rectangle
			// contains the specified device point
			HitResult hitResult = null;

			// Front-to-back order, so the first hit is the visually topmost bar. Later bars are
			// skipped once one is found.
			this.EnumVisibleOverlays(context, true,
				( seriesIndex, dataIndex, bounds, oppositeDirection ) =>
				{
					if (hitResult != null) return;

					if (bounds.Contains((PointF)location))
					{
						hitResult = new HitResult(this, dataIndex,
							this.HorizontalBars ? this.XData(seriesIndex, dataIndex) : this.YData(seriesIndex, dataIndex),
							this.Series[seriesIndex]);
					}
				} );

			return hitResult;
		}

		// Calculates distance of the specified device point to the nearest visible series element
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
            HitResult result = null;
            float distance = float.MaxValue;
            var point = new PointF((float)location.X, (float)location.Y);

			this.EnumVisibleOverlays( context, true,
				( seriesIndex, dataIndex, bounds, oppositeDirection ) =>
				{
					float d = DistanceToRectangle( point, bounds );
    	            // "<" lets earlier (narrower, front) bars win ties, such as when the point lies
    	            // inside several overlapping bars at distance 0.
    	            if (d < distance)
						{
        	        	distance = d;

							result = new HitResult(this, dataIndex,
								this.HorizontalBars ? this.XData(seriesIndex, dataIndex) : this.YData(seriesIndex, dataIndex),
								this.Series[seriesIndex]);
							result.Distance = distance;
						}
				} );

			return result;
		}
            
		/// <summary>
		/// Draws the specified highlighted element.
		/// </summary>
		/// <param name="hitResult">Information about highlighted element.</param>
		protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
		{
			base.DrawHighlight(context, hitResult);

			Series series = hitResult.Series;
			int index = hitResult.Index;

			if (series == null)
				return;

			bool found = false;
			this.EnumVisibleOverlays( context, true,
				( seriesIndex, dataIndex, bounds, oppositeDirection ) =>
				{
					if (found) return;

					// The series is matched by reference and by index, and only the first match is
					// highlighted.
					if (Object.ReferenceEquals(Series[seriesIndex], series))
					{
						if (dataIndex == index)
						{
							found = true;

							if (this.ShowHighlight)
							{
#if MAUI || XAMARIN
								context.Graphics.DrawRectangle(context.CreateHighlightPen(), bounds);
#else
								using (System.Drawing.Pen p = context.CreateHighlightPen())
									context.Graphics.DrawRectangle(p, bounds);
#endif
							}

							if (this.CanShowLabel( this.Series[seriesIndex], LabelKinds.ToolTip ) && this.ShowToolTips)
							{
								string info = series.GetLabel( hitResult.Index, LabelKinds.ToolTip );

								if (!String.IsNullOrEmpty(info))
								{
									// The tooltip anchors at the bar's top-left, converted to root
									// coordinates.
									PointD mousePos = context.Component.LocalToRoot(new PointD(bounds.Left, bounds.Top));
									SetToolTip(info, mousePos, context);
								}
							}
						}
					}
				}
			);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to position outer data labels on the same horizontal line.
		/// </summary>
		public bool StackOuterLabels
		{
			get { return this.noOuterLabelOffset; }
			set { this.noOuterLabelOffset = value; }
		}

		/// <summary>
		/// Gets or sets the rotation angle of outer data labels.
		/// </summary>
		public Nullable<double> OuterLabelRotation
		{
			get { return this.outerLabelRotation; }
			set
			{
				if (this.outerLabelRotation != value)
				{	
					this.outerLabelRotation = value;
					OnPropertyChanged("OuterLabelRotation");
				}
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle of inner data labels.
		/// </summary>
		public Nullable<double> InnerLabelRotation
		{
			get { return this.innerLabelRotation; }
			set
			{
				if (this.innerLabelRotation != value)
				{	
					this.innerLabelRotation = value;
					OnPropertyChanged("InnerLabelRotation");
				}
			}
		}

		#endregion

		#region Members

		private double barSpacingRatio;
		private bool noOuterLabelOffset;
		private Nullable<double> outerLabelRotation;
		private Nullable<double> innerLabelRotation;
		private double minOverlayValue;
		private double maxOverlayValue;

		protected delegate void ProcessBars( int seriesIndex, int dataIndex, RectangleF bounds, bool oppositeDirection );

		#endregion
	}
}
