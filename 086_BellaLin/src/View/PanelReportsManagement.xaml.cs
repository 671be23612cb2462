/*
 * Shows a report manager dialog for a dashboard. The private constructor uses the dashboard as
 * view model, attaches a sortable-list helper to reportList, and hides the accept icon and cancel
 * button. ShowDialog is the only way to open it and returns the window's result.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ValmeZo;
using DorsaVel;
using DorsaVel.Paneles;

namespace BellaLin.View
{
	public partial class PanelReportsManagement : PanelBase, ISortableListControl<IReport>
	{
		[ModelProperty]
		public ObservableCollection<IReport> DataTarget { get; set; }

		public Report SelectedReport { get; set; }

		private readonly Dashboard Dashboard;

		private PanelReportsManagement(Dashboard dashboard) : base(ValmeZo.Language.Literals.ReportManager)
		{
			InitializeComponent();
			this.Dashboard = dashboard;
			EstablecerViewModel(dashboard);
			new SortableListHelper<IReport>(this, reportList);
			AcceptIconVisible = false;
			MostrarBtnCancelar = false;
		}

		public static new bool ShowDialog(Dashboard dashboard)
		{
			return VentanaBase.MostrarVentana(new PanelReportsManagement(dashboard));
		}
	}
}
