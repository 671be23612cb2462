/*
 * Backs the open panel, which opens dashboards (.rep) or jobs (.job) from a file dialog, from the
 * recent-files list or from a registered server. The constructor creates the bound commands and
 * takes the server list before InitializeComponent. EstablecerDataContext must then be called to
 * supply the view model, the recent files and the data context. Every dashboard open goes through
 * the static OpenDashboard, which skips loading when a window for that location is already active,
 * and otherwise loads the dashboard asynchronously and hands it to the view model. Configuration
 * changes refresh the server list shown.
 */
using BellaLin.Models;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;


namespace BellaLin.View
{
	public partial class PanelAbrir : PanelArchivo, DorsaVel.Controls.IOpenPanel<AnalysisRecentFile>
	{

		private AppViewModel ViewModel;
		private RecentFileCollection<AnalysisRecentFile> _ArchivosRecientes;
		public RecentFileCollection<AnalysisRecentFile> RecentFileCollection { get => _ArchivosRecientes; set => _ArchivosRecientes = value; }

		private Comando _AbrirRecienteCommand;
		public Comando AbrirRecienteCommand { get => _AbrirRecienteCommand; set => _AbrirRecienteCommand = value; }

		private Comando _AbrirCommand;
		public Comando AbrirCommand { get => _AbrirCommand; set => _AbrirCommand = value; }

		private Comando _OpenServerFileCommand;
		public Comando OpenServerFileCommand { get => _OpenServerFileCommand; set => _OpenServerFileCommand = value; }

		private Comando _AdministrarServidoresCommand;
		public Comando AdministrarServidoresCommand { get => _AdministrarServidoresCommand; set => _AdministrarServidoresCommand = value; }

		private IEnumerable<ValmeZo.RegisteredServer> _RegisteredServers;
		public System.Collections.Generic.IEnumerable<ValmeZo.RegisteredServer> RegisteredServers { get => _RegisteredServers; set => _RegisteredServers = value; }

		public PanelAbrir()
		{
			// The command parameter is cast directly, so anything other than an AnalysisRecentFile
			// fails here.
			AbrirRecienteCommand = new Comando((a) => OpenRecentFile((AnalysisRecentFile)a));
			AbrirCommand = new Comando((a) => Abrir());
			OpenServerFileCommand = new Comando((a) => OpenServerFile((IFileDefinition)a));
			AdministrarServidoresCommand = new(((a) => AdministrarServidores()));
			// This is a starting snapshot; OnCommonConfigurationChanged replaces it later.
			RegisteredServers = Config.Common.Servers;
			InitializeComponent();
		}

		public void EstablecerDataContext(AppViewModel viewModel)
		{
			ViewModel = viewModel;
			RecentFileCollection = AnalysisUserProperties.Singleton.ArchivosRecientes;
			// ViewModel and RecentFileCollection are set before the data context, so the first
			// binding already sees them.
			this.DataContext = new Clon(this);

			CommonConfiguration.Changed += (a, b) => OnCommonConfigurationChanged();

			ExtensionesDePanelAbrir.RegisterLoadedEvent(this);
		}

		//COMMANDS

		public void AdministrarServidores()
		{
			DorsaVel.Paneles.PanelGlobalOptions.Show(DorsaVel.Paneles.PanelGlobalOptionsViews.RegisteredServers);
		}

		private async void OpenServerFile(IFileDefinition serverItem)
		{
			// Directories and other IFileDefinition kinds are ignored.
			if (serverItem is ReportDefinition definition && !definition.IsDirectory())
				await OpenDashboard((ReportDefinition)serverItem);
		}

		//OpenReport

		public async void Abrir()
		{
			OpenFileDialogOptions cd = new();
			cd.Extensions = new[] { FileExtensions.rep, FileExtensions.job };
			System.IO.FileInfo fi = DorsaVel.OpenFileDialog.SelectFile(cd);

			// A null result from the dialog means nothing is opened.
			if (fi != null)
			{

				// Only dashboards (.rep) and jobs (.job) are offered; any other extension is ignored.
				if (fi.FileExtension() == FileExtensions.rep)
				{
					await OpenDashboard(fi.ToFileLocation().ToReportDefinition());
				}
				else if ((fi.FileExtension() == FileExtensions.job))
				{
					ViewModel.OpenJob(fi);
				}
			}
		}

		public async void OpenRecentFile(AnalysisRecentFile reciente)
		{
			if (reciente.IsJob)
			{
				// A job is handed to the view model as a FileInfo, while a dashboard needs its
				// location read as an IReadableFileLocation.
				ViewModel.OpenJob(reciente.Location.Localizator.ToFileInfo(null));
			}
			else
				await OpenDashboard(((ValmeZo.IReadableFileLocation)reciente.Location).ToReportDefinition());
		}

		public async Task OpenDashboard(ReportDefinition definition)
		{
			await OpenDashboard(definition, this.ViewModel, this);
		}

		private static async Task OpenDashboard(ReportDefinition reportDefinition, AppViewModel viewModel, PanelArchivo panel)
		{
			// The token comes from the panel, and the load, the panel close, error reporting and
			// cursor reset all depend on it.
			var cancellationToken = CancelarYNuevoToken(panel);
			try
			{
				// The busy cursor is cleared in the finally block.
				Mouse.OverrideCursor = Cursors.AppStarting;

				var info = DorsaVel.SessionInformation.Add("OpenDashboard");

				// When this returns true, nothing is loaded and the panel stays open.
				if (!((Application)SydadexApplication.Current).ActivaWindowExistente(reportDefinition.Localizator()))
				{
					Dashboard dashboard = await ValmeZo.Dashboard.AbrirAsync(reportDefinition, cancellationToken);

					// If cancellation arrives during the load, the loaded dashboard is dropped and
					// the panel is left open.
					if (!cancellationToken.IsCancellationRequested)
					{
						viewModel.OpenDocument(dashboard);
						RaiseCerrarArchivo(panel);
					}
				}

				// This runs both when an existing window was activated and after a fresh load.
				info.AddOrphanItems();

			}
			catch (DeleteRecentPetitionException ex)
			{
				UserInteraction.Box(ex.Message);
			}
			catch (UserAcceptedException)
			{
			}
			catch (Exception ex)
			{
				// Failures are silent when the open was cancelled or the exception has an empty
				// message.
				if (!cancellationToken.IsCancellationRequested && !string.IsNullOrEmpty(ex.Message))
				{
					UserInteraction.Box(ValmeZo.Language.Literals.CouldNotOpenTheDocument, ex);
				}
			}
			finally
			{
				// The cursor reset is queued at ContextIdle priority, so it happens after pending
				// UI work; a cancelled open leaves the cursor alone.
				if (!cancellationToken.IsCancellationRequested)
					SydadexApplication.Current.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = null), System.Windows.Threading.DispatcherPriority.ContextIdle);
			}
		}

		private void OnCommonConfigurationChanged()
		{
			this.RegisteredServers = Config.Common.Servers;
			// Bindings are refreshed because RegisteredServers raises no change notification of
			// its own.
			DorsaVel.ExtensionesDeFrameworkElement.NotifySomePropertiesMightHaveChanged(this);
		}
	}
}
