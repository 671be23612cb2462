using IxvoTran.Charting.Components;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using System.ComponentModel;

namespace IxvoTran.Charting.Blazor
{
	/// <summary>
	/// Represents a component that visualizes a series of numeric values 
	/// as a set of circular sectors.
	/// </summary>
	public class PieChart : Chart
	{
		private PieRenderer pie;

		/// <summary>
		/// Initializes a new instance of the PieChart class.
		/// </summary>
		public PieChart()
			: this(new PieRenderer(null))
		{
		}

		private PieChart(PieRenderer shape)
			: base(shape)
		{
			pie = shape;
		}

		/// <summary>
		/// Pie charts need a polar plot; StartAngle, AllowRotate and ChartPadding only work when
		/// Plot is a PolarPlot.
		/// </summary>
		protected override Plot CreatePlot()
		{
			return new PolarPlot();
		}

		internal override void ResetSeriesReferences()
		{
			Series = null;
		}

		internal override void AssignSeriesReferences()
		{
			// Only the first data-bound series is shown; with none, Series keeps its previous
			// value.
			if (DataBoundSeries.Count > 0)
				Series = DataBoundSeries[0];
		}

		/// <summary>
		/// Gets or sets the series associated with the chart.
		/// </summary>
		public virtual Series Series
		{
			get { return pie.Series; }
			set
			{
				pie.Series = value;
			}
		}

		// The rendered that draws series data.
		protected override SeriesRenderer SeriesRenderer
		{
			get { return pie; }
		}

		/// <summary>
		/// Determines the start angle of the pie chart.
		/// </summary>
		[DefaultValue(0d)]
		[Parameter]
		public double StartAngle
		{
			get
			{
				// If Plot is not a PolarPlot the getter returns 0 and the setter does nothing.
				IxvoTran.Charting.PolarPlot plot = Plot as IxvoTran.Charting.PolarPlot;
				return plot != null ? plot.StartAngle : 0;
			}
			set
			{
				IxvoTran.Charting.PolarPlot plot = Plot as IxvoTran.Charting.PolarPlot;
				if (plot != null)
				{
					plot.StartAngle = (float)value;
				}
				// Rebinds even when the value is unchanged or no polar plot exists.
				Rebind();
			}
		}

        /// <summary>
        /// Determines whether the chart can be rotated around the center using the keyboard.
        /// </summary>
		[DefaultValue(true)]
		[Parameter]
		public bool AllowRotate
		{
			get
			{
				IxvoTran.Charting.PolarPlot plot = Plot as IxvoTran.Charting.PolarPlot;
				// Reports false when there is no polar plot, even though the default is true.
				return plot != null  && plot.AllowRotate;
			}
			set
			{
				IxvoTran.Charting.PolarPlot plot = Plot as IxvoTran.Charting.PolarPlot;
				if (plot != null)
				{
					plot.AllowRotate = value;
				}
			}
		}

		/// <summary>
		/// Determines the space between the inner border of the chart container 
		/// and the pie slices, in pixels.
		/// </summary>
		[DefaultValue(0)]
		[Parameter]
		public int ChartPadding
		{
			get
			{
				IxvoTran.Charting.PolarPlot plot = Plot as IxvoTran.Charting.PolarPlot;
				return plot != null ? plot.Padding : 0;
			}
			set
			{
				IxvoTran.Charting.PolarPlot plot = Plot as IxvoTran.Charting.PolarPlot;
				if (plot != null)
				{
					plot.Padding = value;
				}
				// Rebinds on every set, including unchanged values.
				Rebind();
			}
		}

		/// <summary>
		/// Determines how far emphasized pie slices stick out of the circle, 
		/// compared to its radius.
		/// </summary>
		/// <remarks>
		/// If this property is 0, emphasized (detached) slices will be 
		/// as far from the center as the longest slice.
		/// </remarks>
		[DefaultValue(0d)]
		[Parameter]
		public double DetachOffset
		{
			get
			{
				PieRenderer pie = this.pie;
				return pie != null ? pie.DetachOffset : 0;
			}
			set
			{
				PieRenderer pie = this.pie;
				// Unlike StartAngle, this setter does not call Rebind.
				if (pie != null)
					pie.DetachOffset = (float)value;
			}
		}

		/// <summary>
		/// Specifies whether the chart is visualized as a doughnut (annular, sectional).
		/// </summary>
		[DefaultValue(false)]
		[Parameter]
		public bool Doughnut
		{
			get
			{
				PieRenderer pie = this.pie;
				return pie != null ? pie.Doughnut : false;
			}
			set
			{
				PieRenderer pie = this.pie;
				if (pie != null)
					pie.Doughnut = value;
			}
		}

		/// <summary>
		/// Gets a collection of pie chart's emphasized circular sectors.
		/// </summary>
		[DefaultValue(null)]
		public IList<int> DetachedSlices
		{
			get
			{
				// A new list is built on each read, so adding to it does not detach any slices;
				// assign through the setter instead.
				List<int> slices = new List<int>();
                if (Series == null)
                    return slices;
				// Lists slice indexes in ascending order, one for each emphasized element.
				for (int i = 0; i < Series.Size; i++)
				{
					if (Series.IsEmphasized(i))
						slices.Add(i);
				}
				return slices;
			}
			set
			{
				// Ignored when the series is not a PieSeries, so the getter may then list
				// different slices than were set.
				PieSeries pie = Series as PieSeries;
				if (pie != null)
					pie.DetachedSlices = value;
			}
		}
	}
}
