/*
 * Adds a "Run wizard" design-time verb to chart controls and, when it is chosen, opens the wizard
 * form that matches the chart's type. The verb collection is built on first access and cached in
 * m_verbs, and the verb calls OnRunWizard. OnRunWizard tests the control against four chart types
 * in turn.
 */
namespace IxvoTran.Charting.WinForms
{
	using System;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using IxvoTran.Charting.WinForms.ChartWizard;

	/// <summary>
	/// A designer for the Chart control.
	/// </summary>
	public class ChartDesigner : ControlDesigner
	{
		/// <summary>
		/// Gets the designer verbs.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Built on first access only, so later reads return the same collection and verb.
				if (m_verbs == null)
				{
					m_verbs = new DesignerVerbCollection();
					m_verbs.Add(new DesignerVerb("Run wizard", new EventHandler(OnRunWizard)));
				}

				return m_verbs;
			}
		}

		private DesignerVerbCollection m_verbs;

		/// <summary>
		/// Called when the designer requests a wizard to run.
		/// </summary>
		private void OnRunWizard(object sender, EventArgs e)
		{
			// Determine chart type
			IxvoTran.Charting.WinForms.Chart chart = (Control as IxvoTran.Charting.WinForms.Chart);
			// The first matching type wins, and its branch returns. If the control is not a Chart,
			// the cast yields null, no test matches, and nothing opens.
			if (chart is IxvoTran.Charting.WinForms.BarChart)
			{
				BarChartWizardForm wizard = new BarChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as IxvoTran.Charting.WinForms.BarChart);

				return;
			}
			else if (chart is IxvoTran.Charting.WinForms.LineChart)
			{
				LineChartWizardForm wizard = new LineChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as IxvoTran.Charting.WinForms.LineChart);
				return;
			}
			else if (chart is IxvoTran.Charting.WinForms.RadarChart)
			{
				RadarChartWizardForm wizard = new RadarChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as IxvoTran.Charting.WinForms.RadarChart);
				return;
			}
			else if (chart is IxvoTran.Charting.WinForms.PieChart)
			{
				PieChartWizardForm wizard = new PieChartWizardForm(chart.Site);
				wizard.ShowWizard(chart as IxvoTran.Charting.WinForms.PieChart);
				return;
			}
		}
	}
}
