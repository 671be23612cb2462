/*
 * Runs the templates dialog. It keeps a selected template, CurrentTemplate, which can differ from
 * the context's active template until the user draws it or opens the options for it. Execute must
 * run first: it registers the save-as, save and revert handlers on the Messenger and binds the
 * view. The add, copy, rename and delete commands work through DomainRepository.DomainContext and
 * raise "AllTemplates" so lists re-read the context. A change of the active template is broadcast
 * as "CurrentTemplateChanged", and new names come from ITemplateNamingRules, where a null name
 * stops the operation.
 */
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.ViewModels
{
  public class TemplatesViewModel : ObservableObject
  {
    /// <summary>
    /// Null means the selection follows the context: the getter then fills it from
    /// DomainContext.CurrentTemplate on the next read.
    /// </summary>
    private GanttOptionsObject _currentTemplate;

    [Dependency]
    public IUnityContainer Container { get; set; }
    [Dependency]
    public ITemplateProvider TemplateProvider { get; set; }
    [Dependency]
    public GanttViewModel GanttViewModel { get; set; }
    [Dependency]
    public Drarotro.Look.Views.ITemplatesView TemplatesView { get; set; }
    [Dependency]
    public Messenger TheMessenger { get; set; }

    public GanttOptionsObject CurrentTemplate
    {
      get
      {
        if (_currentTemplate == null)
          _currentTemplate = DomainRepository.DomainContext.CurrentTemplate;
        return _currentTemplate;
      }
      set
      {
        _currentTemplate = value;
        RaisePropertyChanged("CurrentTemplate");
      }
    }


    public void Execute()
    {
      TheMessenger.Register("SaveCurrentTemplateAs", () => SaveCurrentTemplateAs());
      TheMessenger.Register("SaveCurrentTemplate", () => OnSaveCurrentTemplate());
      TheMessenger.Register("RevertCurrentTemplate", () => RevertCurrentTemplate());

      TemplatesView.DataContext = this;
      // The selection starts as the template the context has active.
      CurrentTemplate = DomainRepository.DomainContext.CurrentTemplate;
    }

    private void RevertCurrentTemplate()
    {
      DomainRepository.DomainContext.RevertTemplate(DomainRepository.DomainContext.CurrentTemplate);
    }

    private void SaveCurrentTemplateAs()
    {
      // The last argument makes the naming rules prompt the user; a null result means the user
      // gave no name, so nothing changes.
      GanttOptionsObject template = DuplicateTemplate("Save Template", false, true /* show name prompt */);
      if (template == null)
        return;

      // Discards unsaved edits in the old selection before the new template becomes the active
      // one.
      DomainRepository.DomainContext.RevertTemplate(CurrentTemplate);
      DomainRepository.DomainContext.CurrentTemplate = template;
      // Clearing the selection makes the read two lines down return the new active template, so
      // that is the template whose IsDirty is cleared.
      CurrentTemplate = null;
      RaisePropertyChanged("AllTemplates");
      TheMessenger.NotifyColleagues("CurrentTemplateChanged");
      CurrentTemplate.IsDirty = false;
    }

    /// <summary>
    /// Opens the view modally; if the view is not a Window, nothing happens.
    /// </summary>
    public void Show()
    {
      (TemplatesView as Window)?.ShowDialog();
    }

    private void OnSaveCurrentTemplate()
    {
      // A template with invalid fields is never saved; the user sees an error box instead.
      if (DomainRepository.DomainContext.CurrentTemplate.HasError)
      {
        var result = MessageBox.Show(
          string.Format("The {0} can not saved because one or more fields contain invalid data.",
          DomainRepository.DomainContext.CurrentTemplate.Name),
          "Save Template", MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      DomainRepository.DomainContext.SaveCurrentTemplate();
    }

    private GanttOptionsObject DuplicateTemplate(string title, bool bGenerateNewName, bool ShowNamePrompt)
    {
      // The bGenerateNewName flag is passed to the naming rules as bForceNewName.
      string sNewName = ValidateNewName(CurrentTemplate.Name, title, bGenerateNewName, ShowNamePrompt);
      if (sNewName == null)
        return null;

      // Giving the selection's own name means overwrite: Yes saves it in place and returns it,
      // while No prompts again.
      if (CurrentTemplate.Name.Equals(sNewName))
      {
        var result = MessageBox.Show("This template already exists. Do you want to overwrite it?", "Overwrite Template", MessageBoxButton.YesNo);
        if (result == MessageBoxResult.Yes)
        {
          DomainRepository.DomainContext.SaveCurrentTemplate();
        }
        else
        {
          // On No the user is asked again for a name, and that answer gives the result.
          return DuplicateTemplate("Save Template", false, true);
        }
        return CurrentTemplate;
      }

      // A different name gives a saved copy, which is returned and shown in the list; if no copy
      // is made, the method returns null.
      GanttOptionsObject newTemplate = DomainRepository.DomainContext.CreateTemplateCopy(CurrentTemplate, sNewName);
      if (newTemplate != null)
      {
        DomainRepository.DomainContext.SaveTemplate(newTemplate);
        RaisePropertyChanged("AllTemplates");
        return newTemplate;
      }

      return null;

    }

    private string ValidateNewName(string aName, string title, bool bForceNewName, bool ShowNamePrompt)
    {
      // The naming rules and the main window, which owns the prompt, are resolved from the
      // container on each call.
      var validator = this.Container.Resolve<ITemplateNamingRules>();
      Window window = this.Container.Resolve<Drarotro.Look.Views.IMainView>() as Window;
      string s = validator.GetValidatedName(aName, window, title, bForceNewName, ShowNamePrompt);
      return s;
    }


    #region Help Command
    private RelayCommand _Helpganttoptions;
    public ICommand HelpGanttOptions
    {
      get
      {
        if (_Helpganttoptions == null)
        {
          _Helpganttoptions = new RelayCommand(() => OnHelpGanttOptions());
        }
        return _Helpganttoptions;
      }
    }

    private void OnHelpGanttOptions()
    {
      // Opens the help file at the topic with this id rather than at its start page.
      System.Windows.Forms.Help.ShowHelp(null, "tsldhelp.chm", System.Windows.Forms.HelpNavigator.TopicId, "44421");
    }
    #endregion

    #region DrawSelectedTemplate
    private RelayCommand _drawSelectedTemplate;
    public ICommand DrawSelectedTemplate
    {
      get
      {
        if (_drawSelectedTemplate == null)
        {
          // Drawing is disabled while the selected template has an error.
          _drawSelectedTemplate = new RelayCommand(() => OnDrawSelectedTemplate(), () => !CurrentTemplate.HasError);
        }
        return _drawSelectedTemplate;
      }
    }

    private void OnDrawSelectedTemplate()
    {
      //Do not exit dialog if user answers No.
      if (SwitchCurrentTemplate() == false)
        return;

      // Sent only after the selection has become the active template.
      TheMessenger.NotifyColleagues("OptionsChanged");
    }
    #endregion

    #region CancelTemplatesDialog
    private RelayCommand _cancelTemplatesDialog;
    public ICommand CancelTemplatesDialog
    {
      get
      {
        if (_cancelTemplatesDialog == null)
        {
          _cancelTemplatesDialog = new RelayCommand(() => CancelSelectionAndExit());
        }
        return _cancelTemplatesDialog;
      }
    }

    private void CancelSelectionAndExit()
    {
      // Cancelling brings the selection back to the active template before the dialog is hidden.
      CurrentTemplate = DomainRepository.DomainContext.CurrentTemplate;
      TemplatesView.Hide();
    }
    #endregion


    #region AddNewTemplate
    private RelayCommand _addNewTemplate;
    public ICommand AddNewTemplate
    {
      get
      {
        if (_addNewTemplate == null)
        {
          _addNewTemplate = new RelayCommand(() => OnAddNewTemplate());
        }
        return _addNewTemplate;
      }
    }

    private void OnAddNewTemplate()
    {
      // The naming rules get "New Template" as the starting name and are forced to produce a new
      // name; a null name stops before anything is saved.
      GanttOptionsObject newTemplate = DomainRepository.DomainContext.CreateNewTemplate();
      newTemplate.Name = ValidateNewName("New Template", "New Template Name", true, true);
      if (newTemplate.Name == null)
        return;

      DomainRepository.DomainContext.SaveTemplate(newTemplate);
      RaisePropertyChanged("AllTemplates");
      // The new template is only selected; it becomes active through SwitchCurrentTemplate.
      CurrentTemplate = newTemplate;
    }
    #endregion

    #region DeleteTemplate
    private RelayCommand _deleteTemplate;
    public ICommand DeleteTemplate
    {
      get
      {
        if (_deleteTemplate == null)
        {
          _deleteTemplate = new RelayCommand(() => OnDeleteTemplate(), () => CanDeleteCurrentTemplate());
        }
        return _deleteTemplate;
      }
    }

    private bool CanDeleteCurrentTemplate()
    {
      // Deleting needs at least two templates: with only one, Count() is 1 and the command is
      // disabled.
      return DomainRepository.DomainContext != null && CurrentTemplate != null && AllTemplates.Count() > 1;
    }

    private void OnDeleteTemplate()
    {
      DomainRepository.DomainContext.DeleteTemplate(CurrentTemplate);
      CurrentTemplate = null; //The Context will take care of this.
      RaisePropertyChanged("AllTemplates");
      // Other view models are told the active template may have changed after the delete.
      TheMessenger.NotifyColleagues("CurrentTemplateChanged");
    }
    #endregion

    #region CopyTemplate
    private RelayCommand _copyTemplate;
    public ICommand CopyTemplate
    {
      get
      {
        if (_copyTemplate == null)
        {
          _copyTemplate = new RelayCommand(() => OnCopyTemplate(), () => CurrentTemplate != null && !CurrentTemplate.HasError);
        }
        return _copyTemplate;
      }
    }

    private void OnCopyTemplate()
    {
      // The copy is saved and added to the list, but the selection stays on the original.
      DuplicateTemplate("Copy Template", true, true);
    }
    #endregion

    #region RenameTemplate
    private RelayCommand _renameTemplate;
    public ICommand RenameTemplate
    {
      get
      {
        if (_renameTemplate == null)
        {
          _renameTemplate = new RelayCommand(() => OnRenameTemplate(), () => CurrentTemplate != null);
        }
        return _renameTemplate;
      }
    }

    private void OnRenameTemplate()
    {
      string name = ValidateNewName(CurrentTemplate.Name, "Rename Template", true, true);
      if (name == null)
        return;
      // Renames the selected template in the context, then refreshes the list.
      DomainRepository.DomainContext.RenameTemplate(CurrentTemplate, name);
      RaisePropertyChanged("AllTemplates");
    }
    #endregion

    #region LaunchOptionsDialog
    private RelayCommand _launchOptionsDialog;
    public ICommand LaunchOptionsDialog
    {
      get
      {
        if (_launchOptionsDialog == null)
        {
          _launchOptionsDialog = new RelayCommand(() => OnLaunchOptionsDialog(), () => CurrentTemplate != null);
        }
        return _launchOptionsDialog;
      }
    }

    private void OnLaunchOptionsDialog()
    {
      //Do not exit dialog if user answers No.
      if (SwitchCurrentTemplate() == false)
        return;

      // MainViewModel is registered as a single shared instance, so this gets the running main
      // view model. Its options dialog is cancelled, then opened again for the newly active
      // template.
      MainViewModel main = Container.Resolve<MainViewModel>();
      main.HideOptionsDialog.Execute(this);
      main.ShowOptionsDialog.Execute(this);
    }

    /// <summary>
    /// Returns true when the selection is already active. Otherwise the active template's unsaved
    /// changes are settled first; a false result leaves everything as it was.
    /// </summary>
    private bool SwitchCurrentTemplate()
    {
      if (DomainRepository.DomainContext.CurrentTemplate == CurrentTemplate)
        return true;
      if (EnsureSaveTemplate() == false)
        return false;

      DomainRepository.DomainContext.CurrentTemplate = CurrentTemplate;
      TheMessenger.NotifyColleagues("CurrentTemplateChanged");
      CurrentTemplate.IsDirty = false; //Setting _CurrentTemplate sets IsDirty=True
      return true;
    }

    /// <summary>
    /// Works like MainViewModel.EnsureSaveTemplate but does not check whether the dialog is
    /// enabled. After a revert it also refreshes the template list.
    /// </summary>
    private bool EnsureSaveTemplate()
    {
      if (!DomainRepository.DomainContext.CurrentTemplate.IsDirty)
        return true;

      var result = MessageBox.Show(
        string.Format("The {0} has unsaved changes. Do you want to save your changes?", DomainRepository.DomainContext.CurrentTemplate.Name),
        "Save Template", MessageBoxButton.YesNoCancel);
      switch (result)
      {
        case MessageBoxResult.Yes:
          TheMessenger.NotifyColleagues("SaveCurrentTemplate");
          return !DomainRepository.DomainContext.CurrentTemplate.HasError;
        case MessageBoxResult.No:
          TheMessenger.NotifyColleagues("RevertCurrentTemplate");
          RaisePropertyChanged("AllTemplates");
          return true;
        case MessageBoxResult.Cancel:
          return false;
        default:
          return false;
      }
    }
    #endregion

    public IEnumerable<GanttOptionsObject> AllTemplates
    {
      // Read from the context on every call; raising "AllTemplates" is what makes bound lists pick
      // up changes.
      get { return DomainRepository.DomainContext.Templates; }
    }

  }
}
