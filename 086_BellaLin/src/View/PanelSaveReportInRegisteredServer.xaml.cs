/*
 * Lets the user pick a registered server, folder and file name for a dashboard's report, then
 * saves it there. The constructor fills the server list, preselects the dashboard's server and the
 * report or folder matching its current report, and subscribes to common configuration changes so
 * the list is rebuilt. SaveDashboardInRegisteredServer shows the window and unsubscribes
 * afterwards. GuardarCambios adds the report extension when missing and asks before overwriting a
 * different report. It then saves in one of two ways: for Sydadex servers it builds a new report
 * definition chain and saves through the dashboard; otherwise it saves to a file location.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Ribbon;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;
using DorsaVel.Utilities.Extensions;
using System;

using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin.View
{
	public partial class PanelSaveReportInRegisteredServer : PanelBase
	{
		public RegisteredServer SelectedServer { get; set; }

		private ReportDefinition _SelectedReportDefinition;

		public ReportDefinition SelectedReportDefinition
		{
			get
			{
				return _SelectedReportDefinition;
			}
			// A file selection copies its name into FileName and its parent's path into FilePath.
			// A directory selection sets only FilePath and keeps the typed FileName. Null clears
			// FilePath but not FileName.
			set
			{
				_SelectedReportDefinition = value;
				if (value != null)
				{
					ReportDefinition rd = value;
					if (!value.IsDirectory())
					{
						FileName = value.FileName;
						rd = (ReportDefinition)value.Parent;
					}
					FilePath = rd?.FullPath;
				}
				else
				{
					FilePath = null;
				}
			}
		}

		public IEnumerable<RegisteredServer> AvailableServers { get; set; }
		public string FileName { get; set; }
		public string FilePath { get; set; }

		private readonly RegisteredServer OriginalServer;
		private readonly Dashboard Dashboard;

		public string FullSelectedPath()
		{
			// For example, FilePath "Sales/North" and FileName "q1" (not matching the rep
			// patterns) give "Sales/North/q1" plus the default extension. An empty FilePath yields
			// just the file name.
			string finalReportName = ValmeZo.ExtensionesDeString.MatchWildCards(FileName, FileExtensions.rep.Patterns()) ? FileName : FileName + FileExtensions.rep.DefaultExtension();
			string str;
			if (ExtensionesDeEnumerable.IsNullOrEmpty(FilePath))
			{
				str = finalReportName;
			}
			else
			{
				str = string.Format("{0}/{1}", FilePath, finalReportName);
			}
			return str;
		}

		public IDirectoryLocation DirectoryLocation()
		{
			// Needs SelectedServer to be set; FilePath is resolved relative to that server's
			// location.
			return SelectedServer.Location.CombineDirectory(FilePath);
		}

		public IFileLocation FileLocation()
		{
			return DirectoryLocation().Combine(FileName);
		}

		private PanelSaveReportInRegisteredServer(Dashboard dashboard) : base(ValmeZo.Language.Literals.ReportSaveOptionsInRegisteredServer)
		{
			InitializeComponent();
			UpdateServers();
			IsAutoSizeVentana = true;
			this.Dashboard = dashboard;
			OriginalServer = dashboard.Server;
			this.SelectedServer = dashboard.Server;
			EstablecerViewModel(this);
			ReportDefinition reportDefinition = dashboard.ReportDefinition;
			// Prefers the server that already holds the report and falls back to one holding the
			// dashboard's catalog.
			RegisteredServer reportServer = Config.Common.Servers.FirstOrDefault(s => s.ContainsReport(reportDefinition))
			                                ?? Config.Common.Servers.FirstOrDefault(s => s.ContainsCatalog(dashboard.CatalogDefinition));
			// Picks the report whose Localizator equals the current one, treating null as empty.
			// If there is none, it uses the dashboard server's Reports root, so only the folder is
			// preselected.
			SelectedReportDefinition = (ReportDefinition)reportServer?.Reports.AllReports()
			                               .FirstOrDefault(rep => (rep.Localizator() ?? string.Empty) == (reportDefinition.Localizator() ?? string.Empty))
			                           ?? dashboard.Server?.Reports;
			CommonConfiguration.Changed += CommonConfiguration_Changed;
		}

		private void CommonConfiguration_Changed(object sender, object e)
		{
			OnCommonConfigurationChanged();
		}

		private void OnCommonConfigurationChanged()
		{
			UpdateServers();
			this.NotifySomePropertiesMightHaveChanged();
		}

		private void UpdateServers()
		{
			// Reselects the previous server by name in the rebuilt list. If that server is no
			// longer listed, SelectedServer becomes null. During construction it is still unset,
			// so nothing is selected here.
			RegisteredServer alc = SelectedServer;
			var availableServers = new GenericCollectionView<RegisteredServer>(Config.Common.Servers);
			availableServers.Filter = sr =>
			{
				// Servers that allow file publication are always listed; other servers are listed
				// only when they are Sydadex servers with at least one writable report.
				return !sr.AllowFilePublication
					? sr.IsSydadexServer
					  && sr.Reports.AllItems<IReportDefinition>().Any(rep => !((ReportDefinition)rep).IsReadOnly)
					: true;
			};
			AvailableServers = availableServers;
			if (alc != null)
			{
				SelectedServer = AvailableServers.FirstOrDefault(s => (s.Name ?? string.Empty) == (alc?.Name ?? string.Empty));
			}
		}

		private ReportDefinition NewReportDefinitionForServer()
		{
			// Windows slashes become "/" and empty segments are skipped. For "A/B/r" this builds A
			// containing B containing r and returns r, the leaf, as the file to save.
			var nombres = FullSelectedPath().EmptyIfNull().ReplaceWindowsSlashesForWebSlashes().Split("/").SkipNulls();
			ReportDefinition ok = null;
			foreach (var n in nombres)
			{
				if (!ExtensionesDeEnumerable.IsNullOrEmpty(n))
				{
					var r = new ReportDefinition { Name = n };
					if (ok != null) ok.Add(r);
					ok = r;
				}
			}
			ok.FileName = ok.Name;
			ok.SaveUrl = SelectedServer.ServerUri.SydadexServerDeUri().SaveReportUrl;
			return ok;
		}

		public override bool GuardarCambios()
		{
			bool resultado;
			// Set only when another report already sits at the target path. Saving over the
			// dashboard's own report, matched by Localizator, does not trigger the overwrite
			// question.
			bool reportDefinitionExistsInSelectedServer = false;
			if (ExtensionesDeEnumerable.IsNullOrEmpty(FileName))
			{
				UserInteraction.Box(ValmeZo.Language.Literals.YouMustSpecifyFileName);
				resultado = false;
			}
			else
			{
				// FileName is changed in place so every later path includes the extension.
				if (!ValmeZo.ExtensionesDeString.MatchWildCards(FileName, FileExtensions.rep.Patterns())) FileName += FileExtensions.rep.DefaultExtension();
				if (SelectedServer.IsSydadexServer)
				{
					var rd = SelectedServer.Reports?.AllReports()
						.FirstOrDefault(rep => ((ReportDefinition)rep).FullPath.EsEquivalente(FullSelectedPath()));
					if (rd != null)
					{
						reportDefinitionExistsInSelectedServer = !rd.Localizator().EsEquivalente(Dashboard?.ReportDefinition?.Localizator());
					}
				}
				else
				{
					IFileLocation fl = FileLocation();
					reportDefinitionExistsInSelectedServer = ((ILocation)fl).Exists() && !fl.Localizator.EsEquivalente(Dashboard?.ReportDefinition?.Localizator());
				}
				if (reportDefinitionExistsInSelectedServer && !UserInteraction.WarningQuestion(string.Format(ValmeZo.Language.Literals.ParameterAlreadyExistsAskWantReplaceIt, FullSelectedPath())))
				{
					resultado = false;
				}
				else
				{
					if (SelectedServer.IsSydadexServer)
					{
						var ok = NewReportDefinitionForServer();
						bool? sameRouteAsBefore = Dashboard.ReportDefinition?.FullPath.EsEquivalente(ok.FullPath);
						bool sameServerAsBefore = OriginalServer == SelectedServer;
						// Asked only when the dashboard already had a definition, the server is
						// unchanged and the path differs. Yes moves the document, No keeps the old
						// one and saves a copy, and Cancel aborts.
						if (!sameRouteAsBefore.GetValueOrDefault() && sameServerAsBefore && sameRouteAsBefore.HasValue)
						{
							StringBuilder pregunta = new StringBuilder();
							pregunta.AppendLine(string.Format(ValmeZo.Language.Literals.AskWantToMoveTheDocumentToParameterBetweenQuotes, FullSelectedPath()).EmptyLine(1));
							pregunta.AppendLine(ValmeZo.Language.Literals.OtherwiseACopyOfTheDocumentWillBeCreated);
							QuestionResult uiq = UserInteraction.PreguntaCancelable(pregunta.ToString());
							if (uiq == QuestionResult.Cancel)
							{
								return false;
							}
							else if (uiq == QuestionResult.Yes)
							{
								Dashboard.OnBeforeSaveAs();
							}
						}
						ReportDefinition previousReportDefinition = Dashboard.ReportDefinition;
						Dashboard.ReportDefinition = ok;
						// Dashboard.ReportDefinition has already been replaced by then, so a
						// failed save restores the previous definition.
						if (Dashboard.Save())
						{
							SelectedServer.RefreshServerItemsAndSave(RegisteredServerItemKind.Report);
							// After the server list is refreshed, the dashboard points at the
							// refreshed entry whose Guid matches the dashboard's Guid. This is
							// null if no entry matches.
							Dashboard.ReportDefinition = (ReportDefinition)SelectedServer.Reports.AllReports()
								.FirstOrDefault(rep => (rep.Guid ?? string.Empty) == (Dashboard.Guid ?? string.Empty));
							resultado = true;
						}
						else
						{
							Dashboard.ReportDefinition = previousReportDefinition;
							resultado = false;
						}
					}
					else
					{
						// Non-Sydadex servers save straight to the combined directory and file
						// name.
						resultado = Dashboard.SaveAs(FileLocation());
					}
				}
			}

			return resultado;
		}

		public static new bool SaveDashboardInRegisteredServer(Dashboard dashboard)
		{
			var panel = new PanelSaveReportInRegisteredServer(dashboard);
			bool result = VentanaBase.MostrarVentana(panel);
			// Detaching here stops the static event from keeping the closed panel alive and
			// updating it.
			CommonConfiguration.Changed -= panel.CommonConfiguration_Changed;
			return result;
		}
	}
}
