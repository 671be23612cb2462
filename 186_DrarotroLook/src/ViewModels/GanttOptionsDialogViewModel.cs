/*
 * Backs the Gantt options dialog, which edits the current template held by the shared domain
 * context directly. The timescale start and finish properties keep the template's origin and end
 * dates in step with the chosen boundary through IProjectRules, except for Custom, where the
 * stored dates are left alone. Execute subscribes to template switches so bindings reread the new
 * template, and Show binds and opens the view. Apply and Close validate through ErrorTabIndex and
 * jump to the first failing tab; otherwise they show the main view and broadcast "OptionsChanged".
 * Save and Cancel send a message or close the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.ViewModels.Views;
using Drarotro.Look.Constants;
using Drarotro.Look.Domain;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.ViewModels
{
    public class GanttOptionsDialogViewModel : ObservableObject
    {
        public IGanttOptionsDialogView View { get; set; }

        /// <summary>
        /// Gets/Sets the container
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        /// <summary>
        /// Read through to the context on every access, so after a template switch it returns the
        /// new template as soon as a change is raised.
        /// </summary>
        public GanttOptionsObject GanttOptions
        {
            get { return DomainRepository.DomainContext.CurrentTemplate; }
        }

        public PageSetupOptions PageSetupOptions
        {
            get { return DomainRepository.DomainContext.CurrentTemplate.PageSetupOptions; }
        }

        /// <summary>
        /// Gets/Sets the MessengerObject
        /// </summary>
        [Dependency]
        public Messenger TheMessenger { get; set; }


        /// <summary>
        /// Gets/Sets the ProjectsRules Dependency
        /// </summary>
        [Dependency]
        public IProjectRules ProjectRules { get; set; }

        public TimescaleBoundary TimeScaleStartType
        {
            get
            {
                // The getter writes as well as reads: each read recomputes the origin for any
                // non-Custom boundary, so CurrentDay moves with the date and ProjectStart tracks
                // EarliestStartDate.
                if (GanttOptions.TimeScaleFormatOptions.TimeScaleStart != TimescaleBoundary.Custom)
                {
                    GanttOptions.TimeScaleFormatOptions.TimeScaleOrigin = ProjectRules.GetTimeScaleDate(GanttOptions.TimeScaleFormatOptions.TimeScaleStart, true);
                }
                return GanttOptions.TimeScaleFormatOptions.TimeScaleStart;
            }
            set
            {
                
                // The boundary is stored before the check so the recomputation uses the new
                // choice; switching to Custom keeps whatever origin was there.
                GanttOptions.TimeScaleFormatOptions.TimeScaleStart = value;
                if (GanttOptions.TimeScaleFormatOptions.TimeScaleStart != TimescaleBoundary.Custom)
                {
                    GanttOptions.TimeScaleFormatOptions.TimeScaleOrigin = ProjectRules.GetTimeScaleDate(GanttOptions.TimeScaleFormatOptions.TimeScaleStart, true);
                }
                RaisePropertyChanged("TimeScaleStartType");
                
            }
        }

        public TimescaleBoundary TimeScaleFinishType
        {
            get
            {
                if (GanttOptions.TimeScaleFormatOptions.TimeScaleFinish != TimescaleBoundary.Custom)
                {
                    // isStartDate is false here, so period boundaries resolve to their last
                    // second, for example CurrentMonth gives the month's last day at 23:59:59.
                    GanttOptions.TimeScaleFormatOptions.TimeScaleEnd = ProjectRules.GetTimeScaleDate(GanttOptions.TimeScaleFormatOptions.TimeScaleFinish, false);
                }
                return GanttOptions.TimeScaleFormatOptions.TimeScaleFinish;
            }
            set
            {
                GanttOptions.TimeScaleFormatOptions.TimeScaleFinish = value;
                if (GanttOptions.TimeScaleFormatOptions.TimeScaleFinish != TimescaleBoundary.Custom)
                {
                    GanttOptions.TimeScaleFormatOptions.TimeScaleEnd = ProjectRules.GetTimeScaleDate(GanttOptions.TimeScaleFormatOptions.TimeScaleFinish, false);
                }
                RaisePropertyChanged("TimeScaleFinishType");

            }
        }

        public void Execute()
        {
            // A template switch replaces the object behind GanttOptions, so each binding path that
            // reads it is re-raised. The two timescale type getters then recompute dates against
            // the new template.
            TheMessenger.Register("CurrentTemplateChanged", () => RaisePropertyChanged("GanttOptions"));
            TheMessenger.Register("CurrentTemplateChanged", () => RaisePropertyChanged("PageSetupOptions"));
            TheMessenger.Register("CurrentTemplateChanged", () => RaisePropertyChanged("TimeScaleStartType"));
            TheMessenger.Register("CurrentTemplateChanged", () => RaisePropertyChanged("TimeScaleFinishType"));
        }

        public void Show()
        {
            // The dirty flag is saved before binding and restored after View.Show, so writes
            // caused by binding, such as the timescale getters recomputing dates, do not mark the
            // template as edited.
            bool retVal = GanttOptions.IsDirty;
            View.DataContext = this;
            // The handler is removed before it is added, so repeated opens keep a single
            // handler on the same options object.
            GanttOptions.BarFormatOptions.PropertyChanged -= BarFormatOptionsPropertyChanged;
            GanttOptions.BarFormatOptions.PropertyChanged += BarFormatOptionsPropertyChanged;
            View.Show();
            GanttOptions.IsDirty = retVal;
        }

        /// <summary>
        /// Changing the code type or colour-by-code setting changes which codes CodeValues filters
        /// for, so its binding is re-raised.
        /// </summary>
        void BarFormatOptionsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName.Equals("ActivityCodeTypeId") ||
                e.PropertyName.Equals("ColorByCode"))
            {
                RaisePropertyChanged("CodeValues");
            }
        }

        #region GANTT OPTIONS CLOSE COMMANDS
        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always get
        /// the same instance.
        /// </summary>
        RelayCommand _closeganttoptions;

        public ICommand CloseGanttOptions
        {
            get
            {
                return _closeganttoptions ?? (_closeganttoptions = new RelayCommand(() => OnCloseGanttOptions()));
            }
        }

        private void OnCloseGanttOptions()
        {
            // Apply reports any error and selects the failing tab itself. Close then hides the
            // window only when nothing failed; Hide keeps the Window object, whereas Cancel closes
            // it.
            OnApplyGanttOptions();

            // close the window only if there are no errors
            if (ErrorTabIndex == -1)
            {
                (View.View as Window).Hide();
            }
        }
        #endregion

        #region GANTT OPTIONS HELP COMMANDS
        RelayCommand _Helpganttoptions;

        public ICommand HelpGanttOptions
        {
            get
            {
                return _Helpganttoptions ?? (_Helpganttoptions = new RelayCommand(() => OnHelpGanttOptions()));
            }
        }

        private void OnHelpGanttOptions()
        {
            // Opens a fixed topic of the compiled help file by topic id, with no owning control.
            Help.ShowHelp(null,
                           "tsldhelp.chm",
                           HelpNavigator.TopicId,
                           "34407");


        }
        #endregion

        #region GANTT OPTIONS APPLY COMMANDS
        RelayCommand _applyGanttOptions;

        public ICommand ApplyGanttOptions
        {
            get
            {
                return _applyGanttOptions ?? (_applyGanttOptions = new RelayCommand(() => OnApplyGanttOptions()));
            }
        }

        /// <summary>
        /// The position of the first error provider that reports an error, which callers use as the
        /// tab to select. For providers [ok, error, ok] it yields 1. It is -1 when the template has
        /// no error, or when no provider reports one.
        /// </summary>
        public int ErrorTabIndex
        {
            get
            {
                if (!GanttOptions.HasError) return -1;
                int tabIndex = 0;
                foreach (IErrorProvider errorProvider in GanttOptions.ErrorProviders)
                {
                    if (errorProvider.HasError) return tabIndex;
                    tabIndex++;
                }
                return -1;
            }
        }


        private void OnApplyGanttOptions()
        {
            // ErrorTabIndex is a computed property, so each use walks the providers again.
            if (ErrorTabIndex != -1)
            {
                View.ReportValidationError();
                View.SetSelectedTabIndex(ErrorTabIndex);
                return;
            }
            //Show the main view. If it's already visible the
            //OS should not show it again.
            MainViewModel mainView = Container.Resolve<MainViewModel>();
            mainView.MainView.Show();

            //Notify the main system that some things might have changed
            TheMessenger.NotifyColleagues("OptionsChanged");
        }
        #endregion

        #region SAVE TEMPLATE
        RelayCommand _saveTemplateCommand;

        public ICommand SaveTemplate
        {
            get
            {
                // The second lambda enables the command only for a valid template. The context
                // null check must come first, because the GanttOptions getter dereferences the
                // context.
                return _saveTemplateCommand ?? (_saveTemplateCommand = new RelayCommand(() => TheMessenger.NotifyColleagues("SaveCurrentTemplate"),
                    () => DomainRepository.DomainContext != null && GanttOptions != null && !GanttOptions.HasError));
            }
        }
        #endregion

        #region CANCEL
        RelayCommand _cancelCommand;

        public ICommand Cancel
        {
            get
            {
                // OnCancel only closes the window; nothing here undoes values the bindings have
                // already written into the template.
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => OnCancel()));
            }
        }

        public void OnCancel()
        {
            if (View != null && View.View != null)
            {
                (View.View as Window).Close();
            }
        }
        #endregion

        #region ENUMERATIONS

        /// <summary>
        /// The iterator builds new items on every enumeration. The start list offers ProjectStart
        /// and the finish list ProjectFinish, and both share the remaining choices.
        /// </summary>
        public IEnumerable<ValueAndText<TimescaleBoundary>> TimeScaleStartBoundaryValues
        {
            get
            {
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.ProjectStart, "Project Start");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.DataDate, "Data Date");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.CurrentMonth, "Current Month");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.CurrentWeek, "Current Week");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.CurrentDay, "Current Day");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.Custom, "Custom");
            }
        }

        public IEnumerable<ValueAndText<TimescaleBoundary>> TimeScaleFinishBoundaryValues
        {
            get
            {
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.ProjectFinish, "Project Finish");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.DataDate, "Data Date");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.CurrentMonth, "Current Month");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.CurrentWeek, "Current Week");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.CurrentDay, "Current Day");
                yield return new ValueAndText<TimescaleBoundary>(TimescaleBoundary.Custom, "Custom");
            }
        }

        public IEnumerable<ValueAndText<FillType>> FillTypeValues
        {
            get
            {
                yield return new ValueAndText<FillType>(FillType.EntireBar, "Entire Bar");
                yield return new ValueAndText<FillType>(FillType.CenterOfBar, "Center of bar");
                yield return new ValueAndText<FillType>(FillType.NoFill, "No fill");
            }
        }

        public IEnumerable<ValueAndText<ProgressBasedOn>> ProgressBasedOnValues
        {
            get
            {
                yield return new ValueAndText<ProgressBasedOn>(ProgressBasedOn.RemainingDuration, "Remaining Duration");
                yield return new ValueAndText<ProgressBasedOn>(ProgressBasedOn.EntirePercentComplete, "Entire Percent Complete");
                yield return new ValueAndText<ProgressBasedOn>(ProgressBasedOn.VisiblePercentComplete, "Visible Percent Complete");
            }
        }
        /// <summary>
        /// Gets the collection of activity code types from which the user may choose
        /// </summary>
        public IQueryable<ActivityCodeType> ActivityCodeTypeItems
        {
            get
            {
                // Unlike GanttOptions, the context is resolved from the container on each read,
                // not taken from DomainRepository.
                IDomainContext context = Container.Resolve<IDomainContext>();
                if (context == null)
                {
                    return null;
                }
                else
                {
                    return context.ActivityCodeTypes;
                }
            }
        }


        public IQueryable<ActivityCode> CodeValues
        {
            get
            {
                IDomainContext context = Container.Resolve<IDomainContext>();
                if (context == null)
                {
                    return null;
                }
                else
                {
                    // The filter lambda reads ActivityCodeTypeId when the query is enumerated, not
                    // when this getter runs, so it always reflects the current template.
                    return context.ActivityCodes.Where(aValue => aValue.CodeTypeObjectId == GanttOptions.BarFormatOptions.ActivityCodeTypeId);
                }
            }
        }
        #endregion
    }
}
