/*
 * Adds a "Chart Wizard" command to the Windows Forms designer for chart controls, and opens the
 * wizard form that matches the chart's concrete type. The command list is built on first access
 * and then reused. Picking the command passes the control's site to the bar, line, radar or pie
 * wizard and shows it for that chart.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Imaging;
using IxvoTran.Charting.WinForms.ChartWizard;

namespace IxvoTran.Charting.WinForms
{
	public class ChartDesigner : ControlDesigner
	{
		DesignerVerbCollection verbs;

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Built only on first access, so later queries return the same collection and
				// verb.
				if (verbs == null)
				{
					verbs = new DesignerVerbCollection();
					verbs.Add(new DesignerVerb("Chart Wizard", new EventHandler(OnStartChartWizard)));
				}

 				return verbs;
			}
		}

		private void OnStartChartWizard(object sender, EventArgs eevent)
		{
			Chart chart = Control as Chart;
			// If the control is none of these four types, or not a Chart at all so the cast yields
			// null, no wizard opens.
			if (chart is BarChart)
			{
				BarChartWizardForm wizard = new BarChartWizardForm(Control.Site);
				wizard.ShowWizard(chart as BarChart);
			}
			else if (chart is LineChart)
			{
				LineChartWizardForm wizard = new LineChartWizardForm(Control.Site);
				wizard.ShowWizard(chart as LineChart);
			}
			else if (chart is RadarChart)
			{
				RadarChartWizardForm wizard = new RadarChartWizardForm(Control.Site);
				wizard.ShowWizard(chart as RadarChart);
			}
			else if (chart is PieChart)
			{
				PieChartWizardForm wizard = new PieChartWizardForm(Control.Site);
				wizard.ShowWizard(chart as PieChart);
			}
		}

		#region [Design-time initialization]

		static ChartDesigner()
		{
		}
		#endregion
	}
}
