/*
 * Drives one main window around at most one open dashboard and exposes that dashboard's state and
 * commands for data binding. Opening from a path, from a catalog, or from a startup file all lead
 * to OpenDocument. OpenDocument either assigns Dashboard here or passes the dashboard to a new
 * main window. Assigning Dashboard rewires the dashboard's event handlers, records recent files
 * and catalogs, and toggles the backstage view. It then raises change notifications for the
 * dependent properties and commands through RaiseDashboardChanged. The selected backstage file tab
 * is held as an integer index and mapped to FileMenuOptions through BackstageIndexAttribute.
 */
using BellaLin.Models;
using ValmeZo;
using Language = ValmeZo.Language;
using ValmeZo.Attributes;
using ValmeZo.Model;
using Sydadex.Sql;
using Sydadex.Sql.Serialization;
using DorsaVel;
using DorsaVel.Charts;
using DorsaVel.Controles;
using DorsaVel.Grids;
using DorsaVel.Paneles;
using DorsaVel.Printing;
using DorsaVel.Reports;
using DevExpress.Xpf.LayoutControl;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace BellaLin.View
{
	public class AppViewModel: NotifyPropertyChanged
	{
		private TileLayoutControl DllEnCarpeta = null;

		#region PropiedadesPrivadas

		private MainWindow _MainWindow;
		private Exception _InitialLoadException;
		private int _IndexPanelArchivoAbierto;
		private bool _IsBackStageViewOpen;
		private Dashboard _Dashboard;
		private int _VisiblePredicatesCount;
		private ReportViewModel _SelectedReportViewModel;
		private Comando _ChangeDashboardIsReadOnlyCommand;
		private Comando _ShowPropertiesCommand;
		private Comando _ManagePredicatesCommand;
		private Comando _CubePropertiesCommand;
		private Comando _ManageReportsCommand;
		private Comando _GuardarCommand;
		private Comando _ShowUsersCommand;
		private Comando _ShowDocumentationCommand;
		private Comando _EditDocumentationCommand;
		private Comando _ShowCatalogDocumentationCommand;
		private Comando _EditCatalogDocumentationCommand;
		private Comando _ExecuteCustomActionCommand;
		private Comando _CloseCommand;
		private string _UpdateStatus;

		#endregion

		#region Abrir y Crear Documento y Ventanas

		/// <summary>
		/// Registers the work with SessionInformation under a name and waits on it with WaitIdle. A
		/// failure in Dashboard.Abrir or OpenDocument is shown to the user with the path, and the
		/// wait cursor is cleared.
		/// </summary>
		private void OpenDashboard(string path)
		{
			SessionInformation.Add("OpenDashboard", () =>
			{
				try
				{
					var info = Dashboard.Abrir(path.ToFileLocation().ToReportDefinition());
					OpenDocument(info);
				}
				catch (Exception ex)
				{
					UserInteraction.Box(string.Format(Language.Literals.CouldNotOpenTheDocumentParameterBetweenQuotes, path), ex);
					Mouse.OverrideCursor = null;
				}
			})!.WaitIdle();
		}

		/// <summary>
		/// Builds an empty dashboard over the given catalog and opens it. On failure the user is
		/// shown the catalog's Localizator and the cursor is reset.
		/// </summary>
		private void NewDashboard(IFileLocation catLocation)
		{
			try
			{
				OpenDocument(new Dashboard(catLocation));
			}
			catch (Exception ex)
			{
				UserInteraction.Box(string.Format(Language.Literals.CreateDocumentWithCatalogParameterBetweenQuotes, catLocation.Localizator), ex);
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Returns true only when the dashboard was loaded into this view model. It returns false
		/// when a window already showing the same location was activated, or when another dashboard
		/// is already open here. In that second case the dashboard is handed to a new main window.
		/// The window check is skipped while CurrentDomain.IsTesting is set.
		/// </summary>
		public bool OpenDocument(Dashboard dashboard)
		{
			if (!CurrentDomain.IsTesting && ((Application)SydadexApplication.Current!).ActivaWindowExistente(dashboard?.ReportDefinition?.Localizator()))
				return false;

			Mouse.OverrideCursor = Cursors.Wait;
			if (Dashboard == null)
			{
				
				// Checks that the catalog's named data source exists before assigning. If the
				// check throws, Dashboard keeps its old value.
				SessionInformation.Add("OpenDocument", () =>
				{
					((Sydadex.Sql.ICatalog)dashboard.Catalogo).DataSource.CheckNamedDataSourceExists();
					Dashboard = dashboard;
				})!.WaitIdle();

				// The cursor reset is queued at ContextIdle priority, so the wait cursor stays
				// until pending dispatcher work for the new dashboard has run.
				SydadexApplication.Current?.Dispatcher.BeginInvoke(() => Mouse.OverrideCursor = null, System.Windows.Threading.DispatcherPriority.ContextIdle);
				return true;
			}
			else
			{
				((Application)SydadexApplication.Current!).AbrirNuevaMainWindow(dashboard);
				return false;
			}
		}
		/// <summary>
		/// Shows the job in the execution panel and records the file in the recent file list.
		/// </summary>
		public void OpenJob(System.IO.FileInfo file)
		{
			PanelEjecucion.Show(file);
			AnalysisUserProperties.Singleton.ArchivosRecientes.FindRecentFile(file.ToFileLocation(), true);
		}

		#endregion

		private MainWindow MainWindow
		{
			get
			{
				return _MainWindow;
			}
			// The setter locks on the instance, so two assignments cannot interleave the detach
			// and attach of window events.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = (_, _2) => CerrarArchivo();
				QueryContinueDragEventHandler queryEventHandler = MainWindow_QueryContinueDrag;
				EventHandler activatedHandler = Window_Activated;
				// Handlers are removed from the previous window before being added to the new one,
				// so a window never keeps events that point at this view model after it is
				// replaced.
				MainWindow? argWindow = _MainWindow;
				if (argWindow != null)
				{
					argWindow.CerrarArchivo -= handler;
					argWindow.QueryContinueDrag -= queryEventHandler;
					argWindow.Activated -= activatedHandler;
				}
				_MainWindow = value;
				argWindow = _MainWindow;
				if (argWindow != null)
				{
					argWindow.CerrarArchivo += handler;
					argWindow.QueryContinueDrag += queryEventHandler;
					argWindow.Activated += activatedHandler;
				}
			}
		}

		#region Constructor

		/// <summary>
		/// The commands are built before MainWindow is assigned, and MainWindow before any
		/// dashboard is opened. The public constructors call OpenDocument afterwards, which
		/// refreshes these commands and sets IsBackStageViewOpen, and that setter reads
		/// MainWindow.IsActive.
		/// </summary>
		private AppViewModel(MainWindow mw)
		{
			_ChangeDashboardIsReadOnlyCommand = new Comando(_ => { IsReadOnly = !IsReadOnly; }, _ => Dashboard != null);
			_ShowPropertiesCommand = new Comando(_ => ShowProperties(), _ => Dashboard != null);
			_ManagePredicatesCommand = new Comando(_ => ManagePredicates(), _ => SelectedReportViewModel != null && !IsReadOnly);
			CubePropertiesCommand = new Comando(_ => OpenCubeProperties(), _ => Dashboard?.Cube != null);
			ManageReportsCommand = new Comando(_ => ManageReports());
			GuardarCommand = new Comando(_ => SaveDashboard(), _ => Dashboard != null);
			_ShowUsersCommand = new Comando(_ => ShowUsers());
			_ShowDocumentationCommand = new Comando(_ => SelectedDocumentationElement.OpenDocumentation(), _ => Dashboard != null && Dashboard.IsDocumented());
			_EditDocumentationCommand = new Comando(_ => Dashboard.EditDocumentation(), _ => Dashboard != null);
			_ShowCatalogDocumentationCommand = new Comando(_ => Catalog.OpenDocumentation(), _ => Catalog != null && Catalog.IsDocumented());
			_EditCatalogDocumentationCommand = new Comando(_ => Catalog.EditDocumentation(), _ => Catalog != null && Catalog.IsDocumentationConfigured());
			// The parameter is cast to CustomDashboardAction. A null parameter passes through, and
			// ExecuteCustomAction then does nothing.
			_ExecuteCustomActionCommand = new Comando(_ => ExecuteCustomAction((CustomDashboardAction)_));
			CloseCommand = new Comando(_ => CloseDashboard(), _ => Dashboard != null);
			MainWindow = mw;
			SelectDefaultFileOption();
		}

		public AppViewModel(MainWindow mw, string filename) : this(mw)
		{
			CargaInicialDeArchivo(filename);
		}

		public AppViewModel(MainWindow mw, Dashboard inf) : this(mw)
		{
			OpenDocument(inf);
		}

		/// <summary>
		/// Opens the backstage on the Open tab when there are recent files, otherwise on the New
		/// tab.
		/// </summary>
		private void SelectDefaultFileOption()
		{
			if (AnalysisUserProperties.Singleton.ArchivosRecientes.Count > 0)
				SelectedFileMenu = AppViewModel.FileMenuOptions.Open;
			else
				SelectedFileMenu = FileMenuOptions.New;
		}

		/// <summary>
		/// Reads the dashboard held by the window content, not the _Dashboard field. The Dashboard
		/// setter uses it to detach handlers.
		/// </summary>
		Dashboard? CurrentDashboard()
		{
			return MainWindow?.WindowContent?.Dashboard;
		}

		#endregion


		/// <summary>
		/// A load failure at startup is not shown here. It is stored for
		/// ShowInitialLoadExceptionIfExists, so the message can appear once the window is up. Only
		/// existing document files with the BellaLin extension are loaded, and a null or unreadable
		/// name is ignored.
		/// </summary>
		private void CargaInicialDeArchivo(string filename)
		{
			if (filename != null)
			{
				IReadableFileLocation? filelocaction = filename.TryToFileLocation();
				if (!filelocaction.IsNullOrEmpty())
					if (filelocaction!.FileExtension() == FileExtensions.rep)
						try
						{
							Dashboard info = Dashboard.Abrir(filelocaction.ToReportDefinition());
							OpenDocument(info);
						}
						catch (Exception ex)
						{
							_InitialLoadException = ex;
							ex.LogException();
						}
			}
		}

		/// <summary>
		/// Returns null when no dashboard is open.
		/// </summary>
		public DocumentInfo? GetDocumentInfo()
		{
			if (Dashboard is not null)
			{
				_ = Dashboard.Catalogo;
				return new AnalysisDocumentInfo(Dashboard);
			}
			return null;
		}

		#region PropiedadesPublicas

		private FileMenuOptions SelectedFileMenu
		{
			get
			{
				// Scans every FileMenuOptions value and returns the one whose BackstageIndex
				// equals IndexPanelArchivoAbierto; for example, index 2 gives SaveAs. An index
				// with no match falls back to the enum default, New.
				return typeof(FileMenuOptions).GetEnumValues().Cast<object>().Select(menu => (FileMenuOptions)Conversions.ToInteger(menu)).Where((FileMenuOptions menu) => Conversions.ToInteger(BackstageIndexAttribute.GetIndex(menu)) == IndexPanelArchivoAbierto).FirstOrDefault();
			}
			set
			{
				IndexPanelArchivoAbierto = Conversions.ToInteger(BackstageIndexAttribute.GetIndex(value));
			}
		}

		public int IndexPanelArchivoAbierto
		{
			get
			{
				return _IndexPanelArchivoAbierto;
			}
			set
			{
				_IndexPanelArchivoAbierto = value;
				RaisePropertyChanged("IndexPanelArchivoAbierto");
			}
		}

		public bool IsBackStageViewOpen
		{
			get
			{
				return _IsBackStageViewOpen;
			}
			// The notification is raised only while the window is active. Window_Activated raises
			// it again, so a change made while the window was inactive reaches the UI on
			// activation.
			set
			{
				_IsBackStageViewOpen = value;
				if (MainWindow.IsActive)
					RaisePropertyChanged("IsBackStageViewOpen");
			}
		}

		public string Title
		{
			get
			{
				// Shows the plain application name when nothing is open, and wraps the name in the
				// read-only format when the report definition is read-only.
				if (Dashboard == null)
					return "BellaLin";
				else if (Dashboard.ReportDefinition != null && Dashboard.ReportDefinition.IsReadOnly)
					return string.Format(Language.Literals.ParameterReadonlyBetweenSquareBrackets, Dashboard.Nombre);
				else
					return Dashboard.Nombre;
			}
		}

		public bool ExecuteQueriesAutomatically
		{
			get
			{
				return Dashboard is not null && Dashboard.ExecuteQueriesAutomatically;
			}
			// With no dashboard the value is dropped and no notification is raised.
			set
			{
				if (Dashboard is not null)
				{
					Dashboard.ExecuteQueriesAutomatically = value;
					RaisePropertyChanged("ExecuteQueriesAutomatically");
				}
			}
		}

		public Dashboard? Dashboard
		{
			get
			{
				return _Dashboard;
			}
			// Order matters: handlers come off the previous dashboard first. The backstage state
			// and the recent lists are then updated, and only after that are the field set, the
			// application's current document replaced, and the notifications raised. A null value
			// reopens the backstage.
			set
			{
				if (_Dashboard != null)
				{
					CurrentDashboard()!.CatalogUpdated -= OnDashboardCatalogChanged;
					CurrentDashboard()!.LocationChanged -= OnDashboardLocationChanged;
				}
				if (value == null)
					IsBackStageViewOpen = true;
				else
				{
					value.CatalogUpdated += OnDashboardCatalogChanged;
					value.LocationChanged += OnDashboardLocationChanged;
					// Applies the user's preferred language for this catalog before any bound view
					// reads catalog text.
					value.Catalogo!.SetSelectedLanguage(AnalysisUserProperties.Singleton.get_IdiomaPreferidoDelCatalogo(value.Catalogo));
					if (value.ReportDefinition is not null)
						AnalysisUserProperties.Singleton.ArchivosRecientes.FindRecentFile(value.ReportDefinition.Location, true);
					if (value.CatalogDefinition is not null)
						RecentCatalog.UpdateRecentCatalog(value.CatalogDefinition.Location as IReadableFileLocation, value.CatalogGuid);
					IsBackStageViewOpen = false;
				}
				_Dashboard = value;
				SydadexApplication.SetCurrentDocument(value);
				RaiseDashboardChanged();
			}
		}

		public ICommonCatalog? Catalog
		{
			get
			{
				return Dashboard?.Catalogo;
			}
		}

		public bool ShowPredicates
		{
			get
			{
				if (SelectedReportViewModel == null || Dashboard == null)
					return false;
				else
					return Dashboard.MostrarFiltrosGlobales;
			}
			// Requires an open dashboard; the null-forgiving access throws otherwise. The same
			// holds for the ShowCatalog and IsReadOnly setters.
			set
			{
				Dashboard!.MostrarFiltrosGlobales = value;
				RaisePropertyChanged("ShowPredicates");
			}
		}

		public bool ShowCatalog
		{
			get
			{
				return Dashboard is not null && Dashboard.ShowCatalog;
			}
			set
			{
				Dashboard!.ShowCatalog = value;
				RaisePropertyChanged("ShowCatalog");
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return Dashboard is not null && Dashboard.IsReadOnly;
			}
			set
			{
				Dashboard!.IsReadOnly = value;
				RaisePropertyChanged("IsReadOnly");
				// ManagePredicatesCommand's CanExecute reads IsReadOnly, so it is refreshed here
				// along with the selected report's bindings.
				ManagePredicatesCommand.RaiseCanExecuteChanged();
				SelectedReportViewModel?.RaisePropertyChangedHierarchically();
			}
		}

		public IEnumerable<CustomDashboardAction>? CustomActions
		{
			get
			{
				return Dashboard?.CustomActions;
			}
		}

		public int VisiblePredicatesCount
		{
			get
			{
				return _VisiblePredicatesCount;
			}
			set
			{
				_VisiblePredicatesCount = value;
				RaisePropertyChanged("VisiblePredicatesCount");
			}
		}

		/// <summary>
		/// The language is stored per catalog in the user properties. With no dashboard the catalog
		/// argument is null.
		/// </summary>
		public Languages SelectedCatalogLanguage
		{
			get
			{
				return AnalysisUserProperties.Singleton.get_IdiomaPreferidoDelCatalogo(Dashboard?.Catalogo);
			}
			set
			{
				AnalysisUserProperties.Singleton.set_IdiomaPreferidoDelCatalogo(Dashboard?.Catalogo, value);
				RaisePropertyChanged("SelectedCatalogLanguage");
			}
		}

		public List<Languages> AvailableCatalogLanguages
		{
			get
			{
				// Yields an empty list when there is no dashboard, no catalog or no language list.
				return (Dashboard?.Catalogo?.TodosLosIdiomasDelCatalogo()?.ToList()) ?? new();
			}
		}

		public bool IsCatalogDocumentationAvailable
		{
			get
			{
				return Catalog != null && (Catalog.DocumentationUrl != null || Catalog.IsDocumentationConfigured());
			}
		}

		public bool IsCatalogDocumentationEditable
		{
			get
			{
				return Catalog != null && Catalog.IsDocumentationConfigured();
			}
		}

		public IDocumentable? SelectedDocumentationElement
		{
			get
			{
				// Takes the first non-null of the selected sheet, the selected report and the
				// dashboard. That item is returned if it is documented. Otherwise the first
				// documented item in its AllParents sequence is returned, falling back to the
				// dashboard.
				IDocumentableTreeItem? cellDoc = (IDocumentableTreeItem?)new object?[] { SelectedReportViewModel?.SelectedSheetView?.Sheet, SelectedReportViewModel?.Report, Dashboard }.FirstNotNull();

				if (cellDoc!.IsDocumented())
					return cellDoc;
				else
				{
					var documentedParent = cellDoc.AllParents().FirstOrDefault(parent => parent.IsDocumented());
					return (IDocumentable?)new IDocumentableTreeItemContainer?[] { documentedParent, Dashboard }.FirstNotNull();
				}
			}
		}

		public ReportViewModel? SelectedReportViewModel
		{
			get
			{
				return _SelectedReportViewModel;
			}
			set
			{
				// Assigning the same view model again does nothing. Otherwise the previous one is
				// hidden, and the new one is made visible only when its Report is a Report.
				if (value != _SelectedReportViewModel)
				{
					if (_SelectedReportViewModel != null)
						_SelectedReportViewModel.IsVisible = false;

					_SelectedReportViewModel = value;
					RaisePropertyChanged("SelectedReportViewModel");
					RaisePropertyChanged("ShowPredicates");
					// Selecting a report changes both ShowPredicates and ManagePredicatesCommand's
					// CanExecute, which both test SelectedReportViewModel.
					ManagePredicatesCommand.RaiseCanExecuteChanged();
					if (_SelectedReportViewModel?.Report is Report)
						_SelectedReportViewModel.IsVisible = true;
				}
			}
		}

		#endregion

		#region EventosPropiedades
		private void OnDashboardCatalogChanged(object? sender, EventArgs e)
		{
			RaisePropertyChanged("Catalog");
		}

		/// <summary>
		/// Queued through SessionInformation. It notifies the properties derived from Dashboard and
		/// refreshes the CanExecute state of the commands that test it.
		/// </summary>
		private void RaiseDashboardChanged()
		{
			SessionInformation.Add("RaiseDashboardChanged", () =>
			{
				RaisePropertyChanged("Dashboard");
				RaisePropertyChanged("Catalog");
				RaisePropertyChanged("ShowPredicates");
				RaisePropertyChanged("ShowCatalog");
				RaisePropertyChanged("AvailableCatalogLanguages");
				RaisePropertyChanged("IsReadOnly");
				RaisePropertyChanged("ExecuteQueriesAutomatically");
				RaisePropertyChanged("Title");
				RaisePropertyChanged("IsCatalogDocumentationAvailable");
				RaisePropertyChanged("IsCatalogDocumentationEditable");
				RaisePropertyChanged("CustomActions");
				ChangeDashboardIsReadOnlyCommand.RaiseCanExecuteChanged();
				ShowPropertiesCommand.RaiseCanExecuteChanged();
				CubePropertiesCommand.RaiseCanExecuteChanged();
				GuardarCommand.RaiseCanExecuteChanged();
				ShowUsersCommand.RaiseCanExecuteChanged();
				CloseCommand.RaiseCanExecuteChanged();
			});
		}

		/// <summary>
		/// Title depends on the dashboard's location and read-only flag, so a move or rename only
		/// needs Title refreshed.
		/// </summary>
		private void OnDashboardLocationChanged(object? sender, EventArgs e)
		{
			RaisePropertyChanged("Title");
		}

		#endregion

		#region Comandos

		public Comando ChangeDashboardIsReadOnlyCommand
		{
			get
			{
				return _ChangeDashboardIsReadOnlyCommand;
			}
		}

		public Comando ShowPropertiesCommand
		{
			get
			{
				return _ShowPropertiesCommand;
			}
		}

		public Comando ManagePredicatesCommand
		{
			get
			{
				return _ManagePredicatesCommand;
			}
		}

		public Comando CubePropertiesCommand
		{
			get
			{
				return _CubePropertiesCommand;
			}
			set
			{
				_CubePropertiesCommand = value;
			}
		}

		public Comando ManageReportsCommand
		{
			get
			{
				return _ManageReportsCommand;
			}
			set
			{
				_ManageReportsCommand = value;
			}
		}

		public Comando GuardarCommand
		{
			get
			{
				return _GuardarCommand;
			}
			set
			{
				_GuardarCommand = value;
			}
		}

		public Comando ShowUsersCommand
		{
			get
			{
				return _ShowUsersCommand;
			}
		}

		public Comando ShowDocumentationCommand
		{
			get
			{
				return _ShowDocumentationCommand;
			}
		}

		public Comando EditDocumentationCommand
		{
			get
			{
				return _EditDocumentationCommand;
			}
		}

		public Comando ShowCatalogDocumentationCommand
		{
			get
			{
				return _ShowCatalogDocumentationCommand;
			}
		}

		public Comando EditCatalogDocumentationCommand
		{
			get
			{
				return _EditCatalogDocumentationCommand;
			}
		}

		public Comando ExecuteCustomActionCommand
		{
			get
			{
				return _ExecuteCustomActionCommand;
			}
		}

		public Comando CloseCommand
		{
			get
			{
				return _CloseCommand;
			}
			set
			{
				_CloseCommand = value;
			}
		}

		#endregion

		#region Acciones

		public void ShowProperties()
		{
			
			// The non-short-circuit & always shows the dialog. The refreshes then run only when
			// the dialog returns true and a report is selected.
			if (VentanaBase.MostrarVentana(new PanelDashboardProperties(Dashboard!, MainWindow?.WindowContent)) & SelectedReportViewModel is not null)
			{
				MainWindow?.WindowContent?.RaiseDashboardPropertyChangedHierarchically();
				RaisePropertyChanged("IsReadOnly");
				RaisePropertyChanged("ExecuteQueriesAutomatically");
				RaisePropertyChanged("CustomActions");

			}
		}

		public void OpenCubeProperties()
		{
			// After a successful cube edit, the catalog is reloaded before the queries are
			// re-executed, so the queries run against the edited cube.
			if (PanelCubeProperties.EditCube(Dashboard!.Cube!))
			{
				Dashboard.ReloadCatalog();
				MainWindow?.WindowContent?.ReexecuteQueriesCommand.Execute();
			}
		}

		public void ManagePredicates()
		{
			PanelPredicatesManagement.ShowDialog(SelectedReportViewModel!.Predicates, SelectedReportViewModel?.SelectedSheetView?.Sheet);
		}

		public void ShowUsers()
		{
			// Builds a plain-text report: the session serialized as JSON, the document and catalog
			// locations, and the database connection. The connection is the catalog's server
			// endpoints when it uses them, otherwise the dashboard's active data source.
			System.Text.StringBuilder message = new System.Text.StringBuilder();
			message.AppendLine(Language.Literals.SessionInformation.Underlined().EmptyLine(1));
			message.AppendLine(Audit.Session.JsonSerialize().EmptyLine(2));
			if (Dashboard != null)
			{
				var cat = Dashboard.Catalogo;
				message.AppendLine(Language.Literals.DocumentLocation.Underlined().EmptyLine(1));
				message.AppendLine(Dashboard.ReportDefinition?.SydadexSerialize().EmptyLine(2));
				message.AppendLine(Language.Literals.CatalogLocation.Underlined().EmptyLine(1));
				message.AppendLine(Dashboard.CatalogDefinition?.SydadexSerialize().EmptyLine(2));
				message.AppendLine(Language.Literals.ConnectionToTheDatabase.Underlined().EmptyLine(1));
				message.AppendLine(SydadexConvert.SydadexSerialize((cat?.UsesServerEndPoints() ?? false) ? (object) cat!.ServerEndpoints : Dashboard.DataSourceActivo().ActualDatasource()));
			}

			PanelTexto.Show(message.ToString(), true);
		}

		private void ManageReports()
		{
			PanelReportsManagement.ShowDialog(Dashboard);
		}

		#endregion

		public void CloseDashboard()
		{
			// Closes only when the window grants permission. The SaveAs tab is left for the
			// default tab, since there is nothing left to save.
			if (MainWindow!.PermisoParaCerrar())
			{
				Dashboard = null;

				if (SelectedFileMenu == FileMenuOptions.SaveAs)
					SelectDefaultFileOption();
			}
		}

		public void SaveDashboard()
		{
			// A dashboard that has no report definition, or whose definition is read-only, is
			// routed to the Save As tab in the backstage instead of being saved in place.
			if (Dashboard!.ReportDefinition is null || Dashboard.ReportDefinition.IsReadOnly)
			{
				SelectedFileMenu = FileMenuOptions.SaveAs;
				IsBackStageViewOpen = true;
			}
			else
			{
				// Runs the window's pre-save checks before saving, then saves and updates the
				// recent files.
				MainWindow!.ComprobacionesPreviasGuardado();

				Dashboard.SaveAndUpdateRecentFiles(AnalysisUserProperties.Singleton);
				IsBackStageViewOpen = false;
			}
		}

		public void ExecuteCustomAction(CustomDashboardAction action)
		{
			if (action is not null)
			{
				var exe = action.GetExecutableFile();

				System.Text.StringBuilder text = new ();
				text.AppendParagraph(Language.Literals.AskWantToExecuteTheFollowingCommand);
				// The command line shown and copied is the quoted full path of the executable
				// followed by the raw arguments, for example "<full path>" -x.
				var line = $"\"{exe?.FullName}\" {action.Arguments}";
				text.AppendLine(line);
				var copy = new Comando(Language.Literals.CopyCommand, _ => { SystemClipboard.Copy(line); UserInteraction.Box(Language.Literals.TheTextHasBeenCopiedToClipboard); }) {Icono = "edit".CargarImagenDevExpress("Copy_16x16.png")};
				// Nothing runs unless the user answers OK. The extra button only copies the
				// command line to the clipboard and keeps the dialog's flow.
				if (DorsaVelMessajeBox.AskQuestion(new Common.Message(text.ToString(), MessageType.Question, true), new[] { copy.ToDorsaVelMessageBoxComandInfo() }) == System.Windows.MessageBoxResult.OK)
				{
					// A missing executable is reported with the action's Executable text, not a
					// resolved path.
					if ( exe is null || !exe.Exists)
					{
						UserInteraction.Box(string.Format(Language.Literals.FileNotFoundParameter, action.Executable));
						return;
					}

					// The process-wide current directory is changed only when the execution
					// directory exists, and it stays changed afterwards.
					if (action.ExecutionDirectory is not null && action.ExecutionDirectory.Exists)
						action.ExecutionDirectory.SetAsCurrent();

					// Job files open in the execution panel; any other file is started with the
					// action's arguments.
					if (exe.FileExtension() == FileExtensions.job)
						PanelEjecucion.Show(exe);
					else
						exe.Start(action.Arguments);
				}
			}
		}
		/// <summary>
		/// Closes the backstage when the window raises its CerrarArchivo event.
		/// </summary>
		private void CerrarArchivo()
		{
			IsBackStageViewOpen = false;
		}

		/// <summary>
		/// Shows the stored startup failure once, then clears it. A password failure gets a message
		/// pointing the user to the application's own Open menu instead of the raw exception.
		/// </summary>
		public void ShowInitialLoadExceptionIfExists()
		{
			if (_InitialLoadException != null)
			{
				if (_InitialLoadException is BadPasswordException)
				{
					System.Text.StringBuilder message = new();
					message.AppendLine(Language.Literals.APasswordProtectedDocumentCannotBeOpenedFromFileExplorer.AddCrLf());
					message.AppendLine(Language.Literals.TryToOpenTheDocumentFromTheBellaLinFileOpenMenu);
					UserInteraction.BoxError(message.ToString());
				}
				else
					UserInteraction.Box(_InitialLoadException);

				_InitialLoadException = null;
			}
		}

		

		/// <summary>
		/// While the dashboard is read-only, a drag started in the window is cancelled and marked
		/// handled.
		/// </summary>
		private void MainWindow_QueryContinueDrag(object? sender, QueryContinueDragEventArgs e)
		{
			if (IsReadOnly)
			{
				e.Action = DragAction.Cancel;
				e.Handled = true;
			}
		}

		private void Window_Activated(object? sender, EventArgs e)
		{
			RaisePropertyChanged("IsBackStageViewOpen");
		}

		private IEnumerable<Type> AllowedContextMenuWhileReadOnly()
		{
			return new Type[] {typeof(RibbonPredicateBox), typeof(DevExpress.Xpf.Grid.CellsControl), typeof(DevExpress.Xpf.Grid.LightweightCellEditor)};
		}

		public string? UpdateStatus
		{
			get
			{
				return _UpdateStatus;
			}
			set
			{
				_UpdateStatus = value;
				RaisePropertyChanged("UpdateStatus");
			}
		}


		#region Enums & Attributes

		/// <summary>
		/// Each value's BackstageIndex is the position of its tab in the backstage file menu.
		/// SelectedFileMenu translates between these values and IndexPanelArchivoAbierto.
		/// </summary>
		private enum FileMenuOptions
		{
			[BackstageIndex(0)]
			New,
			[BackstageIndex(1)]
			Open,
			[BackstageIndex(2)]
			SaveAs,
			[BackstageIndex(3)]
			Synchronize,
			[BackstageIndex(4)]
			Information
		}
		private class BackstageIndexAttribute: Attribute
		{
			public readonly int Index;

			public BackstageIndexAttribute(int index)
			{
				Index = index;
			}

			/// <summary>
			/// Returns the index boxed as object; callers convert it with Conversions.ToInteger.
			/// </summary>
			public static object GetIndex(FileMenuOptions menu)
			{
				return menu.GetEnumAttribute<BackstageIndexAttribute>().Index;
			}
		}

		#endregion
	}
}
