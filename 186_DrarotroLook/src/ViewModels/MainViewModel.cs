/*
 * Sets up the main window and carries its menu commands. Execute shows the main view and binds it
 * to this object. It then starts the Gantt view model and places its view in the panel registered
 * as "ContentArea", starts the template and option view models, and opens the templates dialog if
 * that dialog is enabled. Most commands are created on first read and act by sending string
 * messages over the shared Messenger; TemplatesViewModel.Execute registers the handlers for the
 * template messages. Closing the application first goes through EnsureSaveTemplate, which settles
 * unsaved changes in the current template of DomainRepository.DomainContext.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;
using System.Runtime;

namespace Drarotro.Look.ViewModels
{
  public class MainViewModel
  {
    /// <summary>
    /// Starts true, so by default Execute opens the templates dialog and EnsureSaveTemplate checks
    /// for unsaved changes.
    /// </summary>
    private bool _templateDialogEnabled = true;

    [Dependency]
    public GanttViewModel GanttViewModel { get; set; }
    [Dependency]
    public GanttOptionsDialogViewModel OptionsDialogViewModel { get; set; }
    [Dependency]
    public TemplatesViewModel TemplateViewModel { get; set; }
    [Dependency]
    public Drarotro.Look.Views.IMainView MainView { get; set; }
    [Dependency]
    public Messenger TheMessenger { get; set; }
    [Dependency]
    public IUnityContainer Container { get; set; }
    [Dependency]
    public ApplicationModel AppModel { get; set; }

    public void Execute()
    {
      MainView.Show();
      // Setting the data context makes the command properties below available to the view's
      // bindings.
      MainView.DataContext = this;
      GanttViewModel.Execute();
      // The Gantt view is added only when the container hands back a panel for this name.
      var contentArea = Container.Resolve<Panel>("ContentArea");
      if (contentArea != null)
      {
        contentArea.Children.Add(GanttViewModel.View.View);
      }
      // TemplateViewModel.Execute registers the Messenger handlers that EnsureSaveTemplate and
      // SaveTemplate depend on, so it has to run before any of those messages are sent.
      TemplateViewModel.Execute();
      OptionsDialogViewModel.Execute();

      if (TemplateDialogEnabled)
      {
        this.ShowTemplateDialog.Execute(MainView);
      }
    }

    private void EnsureTemplatesDialog()
    {
      var td = TemplateViewModel.TemplatesView;
      if (td is Window)
        (td as Window).Owner = MainView as Window;
    }

    /// <summary>
    /// Returns true when the caller may go on and false when it must stop. Yes saves the template
    /// and returns false if the template still has an error afterwards. No reverts the template and
    /// returns true. Cancel, or closing the box, returns false.
    /// </summary>
    public bool EnsureSaveTemplate()
    {
      // No templates dialog means no current template.
      if (!TemplateDialogEnabled)
        return true;

      if (!DomainRepository.DomainContext.CurrentTemplate.IsDirty)
        return true;

      var result = MessageBox.Show(
        string.Format("The {0} has unsaved changes. Do you want to save your changes?", DomainRepository.DomainContext.CurrentTemplate.Name),
        "Save Template", MessageBoxButton.YesNoCancel);
      switch (result)
      {
        case MessageBoxResult.Yes:
          TheMessenger.NotifyColleagues("SaveCurrentTemplate");
          // HasError is read right after the save message, so a template with invalid fields stops
          // the caller.
          return !DomainRepository.DomainContext.CurrentTemplate.HasError;
        case MessageBoxResult.No:
          TheMessenger.NotifyColleagues("RevertCurrentTemplate");
          return true;
        case MessageBoxResult.Cancel:
          return false;
        default:
          return false;
      }
    }


    #region ShowOptionsDialog
    private RelayCommand _showoptionsdialog;
    public ICommand ShowOptionsDialog
    {
      get
      {
        // The command is built once and kept, so every binding and every call gets the same
        // instance.
        if (_showoptionsdialog == null)
        {
          _showoptionsdialog = new RelayCommand(() => OnShowOptionDialog());
        }
        return _showoptionsdialog;
      }
    }

    private void OnShowOptionDialog()
    {
      // A view is resolved from the container each time, made a child of the main window, and
      // handed to the options view model before it is shown.
      var fd = Container.Resolve<Views.IGanttOptionsDialogView>();
      (fd.View as Window).Owner = MainView as Window;
      OptionsDialogViewModel.View = fd;
      OptionsDialogViewModel.Show();
    }
    #endregion ShowOptionsDialog

    #region HideOptionsDialog
    private RelayCommand _hideoptionsdialog;
    public ICommand HideOptionsDialog
    {
      get
      {
        if (_hideoptionsdialog == null)
        {
          _hideoptionsdialog = new RelayCommand(() => OnHideOptionDialog());
        }
        return _hideoptionsdialog;
      }
    }

    private void OnHideOptionDialog()
    {
      // Hiding is done by running the options view model's own Cancel command.
      OptionsDialogViewModel.Cancel.Execute(this);
    }
    #endregion HideOptionsDialog

    #region ShowHelpContents
    private RelayCommand _showHelpContents;
    public ICommand ShowHelpContents
    {
      get
      {
        if (_showHelpContents == null)
        {
          _showHelpContents = new RelayCommand(() => OnShowHelpContents());
        }
        return _showHelpContents;
      }
    }

    private void OnShowHelpContents()
    {
      // Opens the help file with no parent control and no topic.
      System.Windows.Forms.Help.ShowHelp(null, "tsldhelp.chm", (string)null);
    }
    #endregion

    #region CloseApplication
    private RelayCommand _closeapplication;
    public ICommand CloseApplication
    {
      get
      {
        if (_closeapplication == null)
        {
          _closeapplication = new RelayCommand(() => OnCloseApplication());
        }
        return _closeapplication;
      }
    }

    private void OnCloseApplication()
    {
      // If the user cancels, or the save leaves errors, the application keeps running.
      if (EnsureSaveTemplate() == false)
        return;
      // The flag is cleared once the changes have been saved or reverted, so the template no
      // longer reports unsaved changes during shutdown.
      DomainRepository.DomainContext.CurrentTemplate.IsDirty = false;
      // Shutdown is requested only when a WPF Application object exists.
      if (Application.Current != null)
      {
        Application.Current.Shutdown();
      }
    }
    #endregion

    #region PrintTSLD
    private RelayCommand _PrintTSLD;
    public ICommand PrintTSLD
    {
      get
      {
        if (_PrintTSLD == null)
        {
          _PrintTSLD = new RelayCommand(() => OnPrintTSLD());
        }
        return _PrintTSLD;
      }
    }

    private void OnPrintTSLD()
    {
      GanttViewModel.View.Print();
    }
    #endregion

    #region PrintPreviewTSLD
    private RelayCommand _PrintPreviewTSLD;
    public ICommand PrintPreviewTSLD
    {
      get
      {
        if (_PrintPreviewTSLD == null)
        {
          _PrintPreviewTSLD = new RelayCommand(() => OnPrintPreviewTSLD());
        }
        return _PrintPreviewTSLD;
      }
    }

    private void OnPrintPreviewTSLD()
    {
      GanttViewModel.View.PrintPreview();
    }
    #endregion

    #region SaveTSLD
    private RelayCommand _SaveTSLD;
    public ICommand SaveTSLD
    {
      get
      {
        if (_SaveTSLD == null)
        {
          _SaveTSLD = new RelayCommand(() => OnSaveTSLD());
        }
        return _SaveTSLD;
      }
    }

    private void OnSaveTSLD()
    {
      Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
      // The user can change the name and the filter; View.Save receives only the chosen path.
      dlg.FileName = "Timescaled Logic Diagram"; // Default file name
      dlg.DefaultExt = ".png"; // Default file extension
      dlg.Filter = "PNG Files (*.png)|*.png|JPEG Files (*.jpeg)|*.jpeg"; // Filter files by extension

      // Show save file dialog box
      var result = dlg.ShowDialog();

      // Process save file dialog box results
      if (result == true)
      {
        // Save document
        string filename = dlg.FileName;
        GanttViewModel.View.Save(filename);
      }
    }
    #endregion

    #region ZoomInCommand
    private RelayCommand _ZoomInCommand;
    /// <summary>
    /// Gets the ZoomInCommand.
    /// </summary>
    public ICommand ZoomInCommand
    {
      get
      {
        // Same create-once pattern as the other commands, written with the null-coalescing
        // operator.
        return _ZoomInCommand ?? (_ZoomInCommand = new RelayCommand(() => OnZoomIn()));
      }
    }
    private void OnZoomIn()
    {
      // Only sends the message; whichever view model has registered for "ZoomIn" does the zooming.
      this.TheMessenger.NotifyColleagues("ZoomIn");
    }
    #endregion

    #region ZoomOutCommand
    private RelayCommand _ZoomOutCommand;
    /// <summary>
    /// Gets the ZoomOutCommand.
    /// </summary>
    public ICommand ZoomOutCommand
    {
      get
      {
        return _ZoomOutCommand ?? (_ZoomOutCommand = new RelayCommand(() => OnZoomOut()));
      }
    }
    private void OnZoomOut()
    {
      this.TheMessenger.NotifyColleagues("ZoomOut");
    }
    #endregion

    #region ShowTemplateDialog
    private RelayCommand _showTemplateDialog;
    public ICommand ShowTemplateDialog
    {
      get
      {
        if (_showTemplateDialog == null)
        {
          // The second delegate makes the command's CanExecute follow TemplateDialogEnabled, so
          // bound controls are disabled when the dialog is turned off.
          _showTemplateDialog = new RelayCommand(() => OnShowTemplateDialog(), () => TemplateDialogEnabled);
        }
        return _showTemplateDialog;
      }
    }

    private void OnShowTemplateDialog()
    {
      // The options dialog is cancelled first so both dialogs are never open together.
      OnHideOptionDialog();
      Window td = TemplateViewModel.TemplatesView as Window;
      if (td != null)
        td.Owner = MainView as Window;
      TemplateViewModel.Show();
    }
    #endregion

    #region SaveTemplate
    private RelayCommand _saveTemplate;
    public ICommand SaveTemplate
    {
      get
      {
        if (_saveTemplate == null)
        {
          // The message is handled by TemplatesViewModel.SaveCurrentTemplateAs. The command is
          // enabled only when a context and a current template exist and that template has no
          // error.
          _saveTemplate = new RelayCommand(() => TheMessenger.NotifyColleagues("SaveCurrentTemplateAs"),
            () => DomainRepository.DomainContext != null && DomainRepository.DomainContext.CurrentTemplate != null && !DomainRepository.DomainContext.CurrentTemplate.HasError);
        }
        return _saveTemplate;
      }
    }
    #endregion

    /// <summary>
    /// Plain flag. When it is false, Execute skips the dialog, EnsureSaveTemplate returns true at
    /// once, and ShowTemplateDialog reports that it cannot run.
    /// </summary>
    public bool TemplateDialogEnabled
    {
      get { return _templateDialogEnabled; }
      set { _templateDialogEnabled = value; }
    }



  }
}
