/*
 * Adds a "Chart Wizard" command to a Chart control at design time and, when it is invoked, opens
 * the wizard form that matches the chart's concrete type. The wizard receives the chart's site and
 * the chart itself.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel.Design;

using IxvoTran.Charting.WebForms.ChartWizard;

namespace IxvoTran.Charting.WebForms
{
	public class ChartDesigner : ControlDesigner
	{
		private DesignerVerbCollection verbs;

		public override DesignerVerbCollection Verbs
		{
			get 
			{
				// The collection is built on first access and then cached, so later reads return
				// the same collection holding the one verb.
				if (verbs == null)
				{
					verbs = new DesignerVerbCollection();
					verbs.Add( new DesignerVerb("Chart Wizard", 
						new EventHandler(this.OnStartChartWizard)) );
				}
				return verbs;
			}
		}
		
		private void OnStartChartWizard(Object sender, EventArgs eevent)
		{
			// If the component is not a Chart, or is none of the four types tested below, no
			// branch matches and no wizard opens.
			Chart chart = this.Component as Chart;

			if ( chart is BarChart )
			{
				BarChartWizardForm wizard = new BarChartWizardForm(chart.Site);
				wizard.ShowWizard( chart as BarChart );
			}
			else if ( chart is LineChart )
			{
				LineChartWizardForm wizard = new LineChartWizardForm(chart.Site);
				wizard.ShowWizard( chart as LineChart );
			}
			else if ( chart is RadarChart )
			{
				RadarChartWizardForm wizard = new RadarChartWizardForm(chart.Site);
				wizard.ShowWizard( chart as RadarChart );
			}
			else if ( chart is PieChart )
			{
				PieChartWizardForm wizard = new PieChartWizardForm(chart.Site);
				wizard.ShowWizard( chart as PieChart );
			}
		}
	}
}
