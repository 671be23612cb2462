/*
 * Finds which bar of a bar chart is hit by passing each bar to the chart's bar painter in a fixed
 * order of quadrants around the axis start coordinates. Horizontal and vertical bars use different
 * quadrant orders, and cylinder mode switches which painter call is made. The painter's boolean
 * result decides a hit; the last hit in the order wins, and null means nothing was hit.
 */
namespace IxvoTran.Charting
{
	/// <summary>
	/// Summary description for BarHitTester.
	/// </summary>

	internal class BarHitTester
	{
		/// <summary>
		/// The chart whose bars, axis start coordinates, cylinder flag and painter are read on
		/// every test.
		/// </summary>
		BarChart chart;
		public BarHitTester(BarChart chart)
		{
			this.chart = chart;
		}

		#region testBars
		
		/// <summary>
		/// Four passes split the bars by whether the left edge is left of the Y axis start and
		/// whether the top edge is above the X axis start. The four conditions cover every
		/// combination, so each bar is tested exactly once. A later hit replaces an earlier one, so
		/// bars above beat bars at or below. Within each of those groups, bars right of the axis
		/// beat those left of it, and later bars in the list beat earlier ones.
		/// </summary>
		internal Bar testHorBars()
		{
			Bar bar = null;
			bool hit = false;

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Left<chart.YAxis_StartCoord.X &&
					bar1.layoutRect.Top>= chart.XAxis_StartCoord.Y)
				{
					// Cylinder mode tests the cylinder shape instead of the flat bar.
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawHorBar(bar1);
					else
						hit = chart.barPainter.DrawHorCylinder(bar1);

					if(hit)
					{
						bar = bar1;											
					}
				}
			}

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Left>= chart.YAxis_StartCoord.X &&
					bar1.layoutRect.Top>= chart.XAxis_StartCoord.Y)			
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawHorBar(bar1);
					else
						hit = chart.barPainter.DrawHorCylinder(bar1);

					if(hit)
					{
						bar = bar1;											
					}
				}
			}

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Left<chart.YAxis_StartCoord.X &&
					bar1.layoutRect.Top< chart.XAxis_StartCoord.Y)
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawHorBar(bar1);
					else
						hit = chart.barPainter.DrawHorCylinder(bar1);

					if(hit)
					{
						bar = bar1;											
					}
				}
			}

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Left>= chart.YAxis_StartCoord.X &&
					bar1.layoutRect.Top< chart.XAxis_StartCoord.Y)			
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawHorBar(bar1);
					else
						hit = chart.barPainter.DrawHorCylinder(bar1);

					if(hit)
					{
						bar = bar1;											
					}
				}
			}		
			// Null when no painter call reported a hit.
			return bar;
		}

		/// <summary>
		/// Same scheme in a different order: left of the Y axis start before right of it, and
		/// within each side below before above. A hit right of the axis therefore replaces one on
		/// the left, and above replaces below on the same side.
		/// </summary>
		internal Bar testVertBars()
		{
			bool hit=false;
			Bar bar = null;

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Top>= chart.XAxis_StartCoord.Y &&
					bar1.layoutRect.Left<chart.YAxis_StartCoord.X)			
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawVertBar(bar1);
					else
						hit = chart.barPainter.DrawVertCylinder(bar1);

					if(hit)
					{
						bar = bar1;	
					}
				}
			}

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Top< chart.XAxis_StartCoord.Y &&
					bar1.layoutRect.Left<chart.YAxis_StartCoord.X)			
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawVertBar(bar1);
					else
						hit = chart.barPainter.DrawVertCylinder(bar1);

					if(hit)
					{
						bar = bar1;	
					}
				}
			}

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Top>= chart.XAxis_StartCoord.Y &&
					bar1.layoutRect.Left>= chart.YAxis_StartCoord.X)			
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawVertBar(bar1);
					else
						hit = chart.barPainter.DrawVertCylinder(bar1);

					if(hit)
					{
						bar = bar1;	
					}
				}
			}

			for(int i=0; i<chart.bars.Count; i++)
			{
				Bar bar1 = chart.bars[i] as Bar;

				if(bar1.layoutRect.Top< chart.XAxis_StartCoord.Y &&
					bar1.layoutRect.Left>= chart.YAxis_StartCoord.X)			
				{
					if(!chart.Cylinder)
						hit = chart.barPainter.DrawVertBar(bar1);
					else
						hit = chart.barPainter.DrawVertCylinder(bar1);

					if(hit)
					{
						bar = bar1;	
					}
				}
			}		
			return bar;
		}
		#endregion
	}
}
