/*
 * Adds a "Chart Wizard" command to the designer verbs of chart web controls; choosing it opens the
 * wizard form that matches the chart's concrete type. The verb collection is built on first
 * request and reused after that.
 */
using System;
using System.ComponentModel.Design;
using System.Web.UI.Design;
namespace IxvoTran.Charting.WebForms {
    public class ChartDesigner : System.Web.UI.Design.ControlDesigner {
        /// <summary>
        /// Stays null until Verbs is first read.
        /// </summary>
        DesignerVerbCollection verbs;
        public override DesignerVerbCollection Verbs { 
			get {
                // Built only once, so every later read returns the same collection and the same
                // single verb.
                if (verbs == null) {
					verbs = new DesignerVerbCollection();
					verbs.Add(new DesignerVerb("Chart Wizard", new EventHandler(OnStartChartWizard)));
				}
				return verbs;
			}
        }
		void OnStartChartWizard(object sender , EventArgs eevent) 
		{
			// The as-cast yields null for a component that is not a Chart. Every type test below
			// then fails, and no wizard opens.
			Chart chart = (this.Component as IxvoTran.Charting.WebForms.Chart);
			if(chart is IxvoTran.Charting.WebForms.BarChart)
			{
	            // Each wizard is constructed with the chart's site and then given the typed chart
	            // to edit.
	            IxvoTran.Charting.WebForms.ChartWizard.BarChartWizardForm wizard = new IxvoTran.Charting.WebForms.ChartWizard.BarChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as BarChart);
			}
			else if(chart is IxvoTran.Charting.WebForms.LineChart)
			{
				IxvoTran.Charting.WebForms.ChartWizard.LineChartWizardForm wizard = new IxvoTran.Charting.WebForms.ChartWizard.LineChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as LineChart);
			}
			else if(chart is IxvoTran.Charting.WebForms.RadarChart)
			{
				IxvoTran.Charting.WebForms.ChartWizard.RadarChartWizardForm wizard = new IxvoTran.Charting.WebForms.ChartWizard.RadarChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as RadarChart);
			}
			else if(chart is IxvoTran.Charting.WebForms.PieChart)
			{
				// A chart of any type other than these four falls through, and nothing happens.
				IxvoTran.Charting.WebForms.ChartWizard.PieChartWizardForm wizard = new IxvoTran.Charting.WebForms.ChartWizard.PieChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as PieChart);
			}
		}
	}
}
