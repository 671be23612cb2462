/*
 * Backs the new panel, whose single command lets the user pick a cube or a catalog and opens a new
 * dashboard for it. EstablecerDataContext must run first, because NewDashboard uses ViewModel.
 */
using BellaLin.Models;
using ValmeZo;
using DorsaVel;
using System;

namespace BellaLin.View
{
	public partial class PanelNuevo : DorsaVel.Controls.PanelArchivo
	{

		private AppViewModel ViewModel;

		private Comando _NewDashboardCommand;
		public Comando NewDashboardCommand { get => _NewDashboardCommand; set => _NewDashboardCommand = value; }

		public PanelNuevo()
		{
			NewDashboardCommand = new Comando((a) => NewDashboard());
			InitializeComponent();
		}

		public void EstablecerDataContext(AppViewModel viewModel)
		{
			this.ViewModel = viewModel;
			this.DataContext = new Clon(this);
		}

		public void NewDashboard()
		{
			DorsaVel.Reports.PanelSeleccionCatalogo panel = new();

			if (DorsaVel.Paneles.VentanaBase.MostrarVentana(panel))
			{
				// The file panel closes as soon as the selection window is confirmed, before any
				// dashboard exists.
				this.RaiseCerrarArchivo();

				if (panel.Cube != null)
				{
					// A chosen cube opens only when NewCube returns true.
					if (DorsaVel.Reports.PanelCubeProperties.NewCube(panel.Cube))
					{
						this.ViewModel.OpenDocument(new ValmeZo.Dashboard(panel.Cube));
					}
				}
				else
					DorsaVel.ExtensionesDeSessionInfo.WaitIdle(DorsaVel.SessionInformation.Add("NewDocument", new Action(() =>
					{
						// For a catalog, the dashboard is built inside a deferred session action,
						// and opening it is queued as a further action.
						ValmeZo.Dashboard dashboard = new ValmeZo.Dashboard(panel.CatalogDefinitionSeleccionado);
						DorsaVel.SessionInformation.Add("OpenDashboard", new Action(() => ViewModel.OpenDocument(dashboard)));
					})));
			}
		}
	}
}
