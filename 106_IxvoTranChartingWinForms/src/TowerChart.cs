/*
 * Draws a tower chart with up to two series, one on each side, through a TowerRenderer created
 * with no series. The renderer is passed to the base Chart and kept in towerRenderer. LeftSeries
 * and RightSeries delegate to it, and the appearance properties forward to it, skip unchanged
 * values and call Invalidate when a value changes. The data-binding hooks clear both sides and
 * fill them from the first two bound series.
 */
using System;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	// Tower chart type.
	public class TowerChart : Chart
	{
		/// <summary>
		/// This field is set once in the constructor and never reassigned in this class.
		/// </summary>
		private TowerRenderer towerRenderer;

		/// <summary>
		/// Both sides start null until they are assigned or bound.
		/// </summary>
		public TowerChart() : this(new TowerRenderer(null, null))
		{
		}

		private TowerChart(
			TowerRenderer renderer)
			: base(renderer)
		{
			towerRenderer = renderer;

			this.LegendRenderer.ShowSeriesElements = true;
		}

		internal override void _observableCollectionDataCleanup()
		{
			// Both sides are cleared so that a refresh with fewer bound series leaves no old
			// series on either side.
			LeftSeries = null;
			RightSeries = null;
		}

		internal override void _observableCollectionUserGenRefresh()
		{
			// The first bound series goes to the left side and the second to the right; any
			// further series are ignored. With only one bound series, RightSeries stays null after
			// _observableCollectionDataCleanup.
			if (DataBoundSeries.Count > 0)
				LeftSeries = DataBoundSeries[0];

			if (DataBoundSeries.Count > 1)
				RightSeries = DataBoundSeries[1];
		}

		//
		// Data
		//

		[
		Category("Data"),
		Description("Series whose data is drawn on the left side of this chart."),
		DesignerSerializationVisibility(
		DesignerSerializationVisibility.Hidden)
		]
		public virtual Series LeftSeries
		{
			get { return towerRenderer.LeftSeries; }
			set { towerRenderer.LeftSeries = value; }
		}

		[
		Category("Data"),
		Description("Series whose data is drawn on the right side of this chart."),
		DesignerSerializationVisibility(
		DesignerSerializationVisibility.Hidden)
		]
		public virtual Series RightSeries
		{
			get { return towerRenderer.RightSeries; }
			set { towerRenderer.RightSeries = value; }
		}

		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return towerRenderer; }
		}

		//
		// Appearance
		//

		[
		Category("Appearance"),
		DefaultValue(TowerLayout.Interleave),
		Description("Specifies the layout of tower segments.")
		]
		public TowerLayout TowerLayout
		{
			get
			{
				TowerRenderer renderer = towerRenderer;
				// Falls back to Interleave when there is no renderer, matching the DefaultValue
				// attribute.
				return renderer != null ? renderer.Layout : TowerLayout.Interleave;
			}
			set
			{
				TowerRenderer renderer = towerRenderer;
				if (renderer != null)
				{
					if (renderer.Layout != value)
					{
						renderer.Layout = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(TowerSegmentShape.Triangle),
		Description("Specifies the shape of tower segments.")
		]
		public TowerSegmentShape SegmentShape
		{
			get
			{
				TowerRenderer renderer = towerRenderer;
				return renderer != null ?
					renderer.SegmentShape : TowerSegmentShape.Triangle;
			}
			set
			{
				TowerRenderer renderer = towerRenderer;
				if (renderer != null)
				{
					if (renderer.SegmentShape != value)
					{
						renderer.SegmentShape = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(null),
		Description("Specifies fixed data range size.")
		]
		public double? Range
		{
			get
			{
				TowerRenderer renderer = towerRenderer;
				return renderer != null ? renderer.Range : null;
			}
			set
			{
				TowerRenderer renderer = towerRenderer;
				if (renderer != null)
				{
					// This is a lifted comparison on double?: null against 5.0 counts as a change
					// and null against null does not, so clearing a range that is already null
					// skips the repaint.
					if (renderer.Range != value)
					{
						renderer.Range = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		DefaultValue(0),
		Description("Specifies the padding distance between series.")
		]
		public int SeriesPadding
		{
			get
			{
				TowerRenderer renderer = towerRenderer;
				return renderer != null ? renderer.SeriesPadding : 0;
			}
			set
			{
				TowerRenderer renderer = towerRenderer;
				if (renderer != null)
				{
					if (renderer.SeriesPadding != value)
					{
						renderer.SeriesPadding = value;
						Invalidate();
					}
				}
			}
		}

		[
		Category("Appearance"),
		Description("Specifies the size of margins around chart graphics.")
		]
		public Margins Margins
		{
			get
			{
				TowerRenderer renderer = towerRenderer;
				// With no renderer, a new Margins(0) is returned on each read rather than a stored
				// value, so changing it has no effect.
				return renderer != null ? renderer.Margins : new Margins(0);
			}
			set
			{
				TowerRenderer renderer = towerRenderer;
				if (renderer != null)
				{
					if (renderer.Margins != value)
					{
						renderer.Margins = value;
						Invalidate();
					}
				}
			}
		}
	}
}
