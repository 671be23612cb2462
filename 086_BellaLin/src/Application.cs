using DorsaVel;
using ValmeZo;
using Language = ValmeZo.Language;
using BellaLin.View;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using System.Windows.Navigation;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydadex.Sql;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using System.Linq;
using DorsaVel.DXCallback.ExportOption;

namespace BellaLin
{
	public class Application : SydadexApplication
	{
		[AccessedThroughProperty("NewInstanceAttemptsFileWatcher")]
		private FileSystemWatcher _NewInstanceAttemptsFileWatcher;
		private List<MainWindow> MainWindowList;
		private bool UnlockingFile;
		public Application()
		{
			base.LoadCompleted += Application_LoadCompleted;
			NewInstanceAttemptsFileWatcher = new FileSystemWatcher { EnableRaisingEvents = false };
			MainWindowList = new List<MainWindow>();
		}

		static Application()
		{
			PanelColumnProperties.RegisterModule(VistasPropiedadesColumna.PropiedadesColumnaSql, (QueryColumn col, Query query) => new BellaLin.View.PanelSydadexColumnStyleModule(col));
			PanelColumnProperties.RegisterModule(VistasPropiedadesColumna.PropiedadesColumnaColumnas, (QueryColumn col, Query query) => new PanelColumnDataInputModule(col));
			ExtensionesDeSaveable.RegisterCustomSaveAsInRegisteredServer<Dashboard>(a0 => PanelSaveReportInRegisteredServer.SaveDashboardInRegisteredServer((Dashboard)a0));
            RecentCatalog.LoadPreferedCatalogLanguages();
        }

		public override bool IsAnyDocumentOpened
		{
			get
			{
				return MainWindowList.Any(mw => mw.IsAnyDocumentOpened);
			}
		}
		public override string ThemePaleteName
		{
            get
			{
                return PredefinedThemePalettes.Brickwork.Name;
			}
		}
		public MainWindow CurrentMainWindow()
		{
			return MainWindowList.Where(win => win.IsActive).FirstOrDefault();
		}

		public override DocumentInfo GetDocumentInfo()
		{
			return CurrentMainWindow()?.GetDocumentInfo();
		}
		private FileSystemWatcher NewInstanceAttemptsFileWatcher
		{
			get
			{
				return _NewInstanceAttemptsFileWatcher;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				FileSystemEventHandler evento = (a0, a1) => OnNewInstanceAttempt();
				var watcher = _NewInstanceAttemptsFileWatcher;
				if (watcher != null)
				{
					(watcher).Deleted -= evento;
				}

				_NewInstanceAttemptsFileWatcher = value;
				watcher = _NewInstanceAttemptsFileWatcher;
				if (watcher != null)
				{
					(watcher).Deleted += evento;
				}
			}
		}
		private void CambiarMainWindow(Window mw)
		{
			if (!object.ReferenceEquals(this.MainWindow, mw))
			{
				this.MainWindow = mw;
			}
		}
		public MainWindow NewMainWindow(string filename)
		{
			MainWindow ventana = new MainWindow(filename);
			RegisterMainWindow(ventana);
			return ventana;
		}
		private void RegisterMainWindow(MainWindow w)
		{
			if (MainWindowList.Count != 0)
			{
				w.Closed += OnMainWindowClosed;
			}

			w.Activated += OnMainWindowActivated;
			MainWindowList.Add(w);
		}

		public void AbrirNuevaMainWindow(string filename)
		{
			if (!ActivaWindowExistente(filename))
			{
				NewMainWindow(filename).Show();
            }
        }
		public void AbrirNuevaMainWindow(Dashboard inf)
		{
			MainWindow win = new MainWindow(inf);
			RegisterMainWindow(win);
			base.Dispatcher.BeginInvoke(new Action(() => win.Show()), DispatcherPriority.Render);
		}
		public bool ActivaWindowExistente(string localizator)
		{
            MainWindow ventana = MainWindowList.Where(w => w.OpenedPath() != null && string.CompareOrdinal(w.OpenedPath().Localizator() ?? string.Empty, localizator ?? string.Empty) == 0).FirstOrDefault();
			if (ventana != null)
			{
                ventana.Activate();                
                return true;
			}
			else
			{
				return false;
			}
		}
		private void OnMainWindowActivated(object sender, EventArgs e)
		{
			CambiarMainWindow((Window)sender);
		}
		protected override void OnMainWindowClosed(object sender, EventArgs e)
		{
			var caster = (MainWindow)sender;
			MainWindowList.Remove(caster);
			caster.Activated -= OnMainWindowActivated;
			if (MainWindowList.Count == 0)
			{
				base.OnMainWindowClosed(sender, e);
			}
		}
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			LoadResources();
			NewInstanceAttemptsFileWatcher.Filter = InstanceAttempt.LockFile.Name;
			NewInstanceAttemptsFileWatcher.Path = InstanceAttempt.LockFile.DirectoryName;
			NewInstanceAttemptsFileWatcher.NotifyFilter = NotifyFilters.FileName;
			NewInstanceAttemptsFileWatcher.EnableRaisingEvents = true;
		}

		internal static IEnumerable<ResourceDictionary> AppResources()
		{
			return new[]
			{
				new ResourceDictionary { Source = new Uri("pack://application:,,,/BellaLin;component/View/Themes/ChartPredefinedPaletteTemplate.xaml") },
				new ResourceDictionary { Source = new Uri("pack://application:,,,/BellaLin;component/View/Themes/PanelResources.xaml") },
			};
		}
		internal void LoadResources()
		{
			AppResources().ForEach(res => Resources.MergedDictionaries.Add(res));
		}

		public override Window NewMainWindow()
		{
                string filename = null;

                IEnumerable<string> args = Environment.GetCommandLineArgs().EmptyIfNull();
                if (args.Count() > 1)
                {
                    filename = args.ElementAt(1);
				}
                return NewMainWindow(filename);            
		}

		public override ImageSource Icono()
		{
			return BitmapFrame.Create(new Uri(string.Format("pack://application:,,,/BellaLin;component/Resources/sydadex_rojo.ico")));
		}

		private void OnNewInstanceAttempt()
		{
			if (!UnlockingFile)
			{
				Dispatcher.BeginInvoke(new Action(() =>
				{                    
					List<InstanceAttempt> idsSignalsList = InstanceAttempt.LockFileAndRead();
					if (!idsSignalsList.IsNullOrEmpty())
					{
						try
						{
							Microsoft.VisualBasic.Interaction.AppActivate(System.Diagnostics.Process.GetCurrentProcess().Id);
                        }
						catch
						{ }

						foreach (var attempt in idsSignalsList.ToList())
						{
							if (attempt.Parameters.EmptyIfNull().Count() > 0)
							{
								string path = attempt.Parameters.First();
                                AbrirNuevaMainWindow(path);
							}
							idsSignalsList.Remove(attempt);
						}
					}
					UnlockingFile = true;
					InstanceAttempt.SaveAndUnlockFile();
					UnlockingFile = false;
				}));
			}
		}
		private void Application_LoadCompleted(object sender, NavigationEventArgs e)
		{
			SessionInformation.Add(Language.Literals.ApplicationLoadCompleted);
		}
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "7.0.4.0")]
		public void InitializeComponent()
		{
			this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);            
        }
		
		[System.STAThreadAttribute()]
		[System.Diagnostics.DebuggerNonUserCode()]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "7.0.4.0")]
		public static void Main()
		{
			BellaLin.Application app = new BellaLin.Application();
            app.InitializeComponent();
			app.Run();
        }
	}
}
