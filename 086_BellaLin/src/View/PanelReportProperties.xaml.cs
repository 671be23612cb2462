/*
 * Edits a Report's name in a panel with a fixed height. Show returns the window's result, and
 * saving is refused without a name.
 */
using ValmeZo.Language;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;

namespace BellaLin.View
{
	public partial class PanelReportProperties : PanelBase
	{

		public PanelReportProperties(Report panelReport) : base(Literals.ReportProperties, "report-properties")
		{
			InitializeComponent();
			this.IsHeightSizable = false;
			this.AcceptIconVisible = false;
			this.EstablecerViewModel(panelReport, false);
		}

		public static bool Show(Report report)
		{
			return VentanaBase.MostrarVentana(new PanelReportProperties(report));
		}

		public override bool GuardarCambios()
		{
			// A name made only of spaces is rejected here as well as a null or empty one.
			if (this.Name.IsNullOrEmptyOrSpaces())
			{
				ValmeZo.UserInteraction.Box(Literals.YouMustChooseTheNameOfTheReport);
				return false;
			}
			return base.GuardarCambios();
		}

	}
}
