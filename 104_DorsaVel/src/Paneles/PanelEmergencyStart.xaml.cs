/*
 * Shows a modal dialog that lists the application versions installed side by side under
 * SquirrelRoot, so the user can launch one other than the running version. Show wraps a new panel
 * in a centered window. The constructor builds the launch command, loads the versions and then
 * sets the DataContext to a Clon built over the panel. Each "app-*" folder becomes a view model
 * that reads its UPDATES file. Folders without readable update info are dropped, and the rest are
 * ordered newest first. Launching starts the chosen executable and closes the dialog.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Controles;
using DorsaVel.VisorHistogramaYControlSensor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
  [DesignerGenerated]
  public partial class PanelEmergencyStart : PanelBase
  {
    private PanelEmergencyStartViews _SelectedView;
    private IEnumerable<InstalledVersionViewModel> _InstalledVersions;
    private Comando _StartInstalledVersionCommand;
    [AccessedThroughProperty("RibbonTabInicio")]
    private RibbonPage _RibbonTabInicio;

    public PanelEmergencyStartViews SelectedView
    {
      get
      {
        return this._SelectedView;
      }
      set
      {
        this._SelectedView = value;
      }
    }

    public IEnumerable<PanelEmergencyStart.InstalledVersionViewModel> InstalledVersions
    {
      get
      {
        return this._InstalledVersions;
      }
      set
      {
        this._InstalledVersions = value;
      }
    }

    public bool AutoUpdate
    {
      get
      {
        return ValmeZo.Config.Common.AutoUpdate;
      }
      set
      {
        // Every assignment is saved to the shared configuration at once, so toggling the value
        // also persists it.
        ValmeZo.Config.Common.AutoUpdate = value;
        ValmeZo.Config.Common.Save();
      }
    }

    private PanelEmergencyStart()
      : base(ValmeZo.Language.Literals.EmergencyStart)
    {
      this._StartInstalledVersionCommand = new Comando(a0 =>
    {
        // The command parameter is cast directly. A null parameter passes through and is ignored
        // by StartInstalledVersion.
        this.StartInstalledVersion((InstalledVersionViewModel)a0);
    }
      );
      this.InitializeComponent();
      this.LoadInstalledVersions();
      this.DataContext = new Clon(this);
      this.AcceptIconVisible = false;
      this.MostrarBtnCancelar = false;
    }

    private void LoadInstalledVersions()
    {
      List<InstalledVersionViewModel> installedVersionViewModelList = new List<InstalledVersionViewModel>();
      // If no folders match the pattern, the list stays empty and the dialog shows no versions.
      foreach (DirectoryInfo directory in SydadexDirectories.SquirrelRoot.GetDirectories("app-*"))
      {
        InstalledVersionViewModel installedVersionViewModel = new InstalledVersionViewModel(directory);
        if (installedVersionViewModel.UpdateInfo != null)
          installedVersionViewModelList.Add(installedVersionViewModel);
      }
      // The result is a lazy ordered sequence over the filtered list. The null branch below is
      // never reached because entries without UpdateInfo were already skipped.
      this.InstalledVersions = installedVersionViewModelList
        .OrderByDescending(installed =>
        {
          UpdateInfo updateInfo = installed.UpdateInfo;
          return updateInfo != null ? updateInfo.Version : null;
        });
    }

    public Comando StartInstalledVersionCommand
    {
      get
      {
        return this._StartInstalledVersionCommand;
      }
    }

    private void StartInstalledVersion(InstalledVersionViewModel updateInfo)
    {
      // A missing selection or a version that fails IsAllowedVersion is silently ignored, and the
      // dialog stays open.
      if (updateInfo == null || !updateInfo.IsAllowedVersion)
        return;
      updateInfo.ExeFile.Start();
      this.Close();
    }

    public static void Show()
    {
      VentanaBase ventanaBase = VentanaBase.Create(new PanelEmergencyStart());
      ventanaBase.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      ventanaBase.ShowDialog();
    }

    internal virtual RibbonPage RibbonTabInicio
    {
      get
      {
        return this._RibbonTabInicio;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        this._RibbonTabInicio = value;
      }
    }

    public class InstalledVersionViewModel
    {
      private FileInfo _UpdateInfoFile;
      private FileInfo _ExeFile;
      private UpdateInfo _UpdateInfo;
      private readonly DirectoryInfo InstallDirectory;

      public string Name
      {
        get
        {
          return this.UpdateInfo?.Name;
        }
      }

      public string PublicationDate
      {
        get
        {
          UpdateInfo updateInfo = this.UpdateInfo;
          return updateInfo == null ? (string) null : updateInfo.PublicationDate.ToLocalDateString();
        }
      }

      public bool IsAllowedVersion
      {
        get
        {
          // The executable's existence is checked at the moment of the call. A version equal to
          // the running one is refused, so the user cannot relaunch the current build from here.
          return this.UpdateInfo != null 
              && this.ExeFile != null 
              && this.ExeFile.ExistsNow() 
              && !EntryAssembly.CurrentVersion.IsEqualVersion(this.UpdateInfo.Version);
        }
      }

      public FileInfo UpdateInfoFile
      {
        get
        {
          return this._UpdateInfoFile;
        }
      }

      public FileInfo ExeFile
      {
        get
        {
          return this._ExeFile;
        }
      }

      public UpdateInfo UpdateInfo
      {
        get
        {
          return this._UpdateInfo;
        }
      }

      public InstalledVersionViewModel(DirectoryInfo installDir)
      {
        this.InstallDirectory = installDir;
        this._UpdateInfoFile = this.InstallDirectory.Combine("UPDATES");
        // If deserialization fails, UpdateInfo stays null and the constructor stops here, leaving
        // ExeFile null as well. LoadInstalledVersions relies on that null to filter the folder
        // out.
        this._UpdateInfo = this.UpdateInfoFile.TrySydadexDeserialize<UpdateInfo>();
        if (this.UpdateInfo == null)
          return;
        // The executable is named after the install folder's parent. For example, with the root
        // "Tool" and the folder "Tool\app-2.1.0", it is "Tool" with the exe extension inside
        // "app-2.1.0".
        this._ExeFile = this.InstallDirectory.Combine(this.InstallDirectory.Parent.Name, FileExtensions.exe);
      }
    }
  }
}
