/*
 * Feeds the Gantt chart view with activities and relationships from the application's data
 * provider and with the current template's options, and turns messenger events into view updates.
 * Execute must run after injection: it loads the data, binds the view, hooks the template's
 * group-sort change event and registers for options, template, zoom and link-routing messages.
 * Refresh re-raises the timescale-dependent bindings, redraws the view and rebuilds the page-break
 * adorner. Project dates and code lists come from services resolved from the container on each
 * access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Components;
using Drarotro.Look.Constants;
using Drarotro.Look.Domain;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.Views;

namespace Drarotro.Look.ViewModels
{
    public class GanttViewModel : ObservableObject
    {
        private IEnumerable<Activity> _activityView;
        private IEnumerable<Relationship> _relations;
        private GanttOptionsObject _options;
        /// <summary>
        /// Zoom starts at 1, and each step moves it by _zoomPercent / 100, that is 0.1.
        /// </summary>
        private double _zoomLevel = 1;
        private double _zoomPercent = 10;
        private ICommand _zoomInCommand;
        private ICommand _zoomOutCommand;
        private bool _addColumnHeader;

        /// <summary>
        /// Gets the enumerable of activities
        /// </summary>
        public virtual IEnumerable<Activity> Activities
        {
            get { return _activityView; }
            set { _activityView = value; }
        }

        /// <summary>
        /// Gets/Sets the ApplicationModel
        /// </summary>
        [Dependency]
        public virtual ApplicationModel AppModel { get; set; }


        /// <summary>
        /// Gets/Sets the View
        /// </summary>
        [Dependency]
        public virtual IGanttView View { get; set; }

        /// <summary>
        /// Gets/Sets the MessengerObject
        /// </summary>
        [Dependency]
        public Messenger TheMessenger { get; set; }


        /// <summary>
        /// Loads the data, binds the view and registers for messages
        /// </summary>
        public void Execute()
        {
            //_activityView holds activity view
            _activityView = AppModel.Provider.AllActivities;

            //_relations holds relations view
            _relations = AppModel.Provider.AllRelations;

            //Options hold GanttOptions view
            Options = DomainRepository.DomainContext.CurrentTemplate;


            //Set the datacontext
            View.DataContext = this;


            // Only changes on GroupSortOptions reach the handler, which reacts to ShowPageBreaks
            // by reading the flag from PageSetupOptions.
            Options.GroupSortOptions.PropertyChanged += GroupSortPropertyChanged;

            // The options dialog broadcasts "OptionsChanged" after a successful apply, which
            // redraws the chart here.
            TheMessenger.Register("OptionsChanged", () => Refresh());
            // The GroupSortOptions handler is moved from the old template's object to the new one.
            TheMessenger.Register("CurrentTemplateChanged",
                                  () =>
                                  {
                                      // Unhooking first stops the old template's options from
                                      // calling back into this view model once it is replaced.
                                      Options.GroupSortOptions.PropertyChanged -= GroupSortPropertyChanged;
                                      Options = DomainRepository.DomainContext.CurrentTemplate;
                                      Options.GroupSortOptions.PropertyChanged += GroupSortPropertyChanged;
                                  });
            TheMessenger.Register("ZoomIn", () => DoZoomIn());
            TheMessenger.Register("ZoomOut", () => DoZoomOut());
            TheMessenger.Register("RerouteAllLinks", () => RerouteAll());
        }

        private void RerouteAll()
        {
            this.View.GanttControl.GanttMainPanel.RouteAllLinks();
        }

        void GroupSortPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ShowPageBreaks"))
            {
                if (Options.PageSetupOptions.ShowPageBreaks)
                {
                    ShowPageBreak();
                }
                else
                {
                    HidePageBreak();
                }
            }
        }


        public double UnitsPerSecond
        {
            get { return Options.UnitsPerSecond; }
        }

        /// <summary>
        /// The chart's width on the time scale, across which the header block is laid page by page
        /// </summary>
        public double TotalWidth
        {
            // Seconds between origin and end, scaled by UnitsPerSecond; a two-day span is 172800
            // s, which at 0.001 units per second gives a width of 172.8.
            get { return (Options.TimeScaleFormatOptions.TimeScaleEnd - Options.TimeScaleFormatOptions.TimeScaleOrigin).TotalSeconds * UnitsPerSecond; }
        }

        /// <summary>
        /// Refreshes the chart
        /// </summary>
        public void Refresh()
        {
            // These three bindings depend on the timescale, so raising them makes the view reread
            // axes, scale and width before it redraws.
            RaisePropertyChanged("DateAxes");
            RaisePropertyChanged("UnitsPerSecond");
            RaisePropertyChanged("TotalWidth");
            // The wait cursor is cleared in finally, so it is also reset on the early return below
            // or on an exception.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                View.Refresh();
                var bars = View.GanttControl.Artifacts.Where(anArtifact => (anArtifact is BarContainerBase));
                // With no bar containers there is nothing to paginate, so the page-break adorner
                // is left as it was.
                if (bars.Count() == 0) return;
                // Hiding first means a disabled flag leaves the adorner collapsed, while an
                // enabled one goes through ShowPageBreak, which also rebuilds it for a changed
                // page size.
                this.HidePageBreak();
                if (Options.PageSetupOptions.ShowPageBreaks)
                {
                    this.ShowPageBreak();
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        [Dependency]
        public virtual IUnityContainer Container { get; set; }

        public GanttOptionsObject Options
        {
            get { return _options; }
            set
            {
                _options = value;
                RaisePropertyChanged("Options");
            }
        }

        public virtual IEnumerable<TimeScaleLineDetails> DateAxes
        {
            get { return Options.TimeScaleFormatOptions.TimeScaleCollection; }
        }

        public double MaxZoom { get; set; }
        public double MinZoom { get; set; }


        public double ZoomPercent
        {
            get { return _zoomPercent; }
        }

        public double ZoomLevel
        {
            get { return _zoomLevel; }
            set
            {
                _zoomLevel = value;
                RaisePropertyChanged("ZoomLevel");
            }
        }

        public void DoZoomIn()
        {
            // Each zoom-in adds ZoomPercent / 100, so with the default 10 the level goes 1 → 1.1 →
            // 1.2.
            ZoomLevel = ZoomLevel + ZoomPercent / 100;
        }

        public void DoZoomOut()
        {
            // The MinZoom check happens before subtracting. With MinZoom 0.5, a level of 0.5 stays
            // put, while 0.55 drops to 0.45.
            ZoomLevel = ZoomLevel - (ZoomLevel <= MinZoom ? 0 : ZoomPercent / 100);
        }

        public ICommand ZoomInCommand
        {
            get { return _zoomInCommand ?? (_zoomInCommand = new RelayCommand(() => DoZoomIn())); }
        }

        public ICommand ZoomOutCommand
        {
            get { return _zoomOutCommand ?? (_zoomOutCommand = new RelayCommand(() => DoZoomOut())); }
        }

        public void ShowPageBreak()
        {
            // GetAdorners returns null when the panel has no adorners, which sends control
            // straight to adding a new one. Only the first adorner is treated as the page-break
            // adorner.
            AdornerLayer pageBreakAdornerLayer = AdornerLayer.GetAdornerLayer(View.GanttControl.GanttMainPanel as System.Windows.Media.Visual);
            Adorner[] adorners = pageBreakAdornerLayer.GetAdorners(View.GanttControl.GanttMainPanel as UIElement);
            if (adorners != null)
            {
                PageBreakAdorner pageBreakAdorner = adorners[0] as PageBreakAdorner;
                if (pageBreakAdorner != null)
                {
                    // The existing adorner is reused only while its page size equals the current
                    // printable size. After a page-size change it is removed and replaced with one
                    // built from the new width and height.
                    if (pageBreakAdorner.PageHeight == Options.PageSetupOptions.PrintableSize.Height &&
                        pageBreakAdorner.PageWidth == Options.PageSetupOptions.PrintableSize.Width)
                    {
                        pageBreakAdorner.Visibility = System.Windows.Visibility.Visible;
                        return;
                    }
                }
                pageBreakAdornerLayer.Remove(adorners[0]);
            }
            // if no Page Break Adorener redraw
            pageBreakAdornerLayer.Add(new PageBreakAdorner(View.GanttControl.GanttMainPanel as UIElement, Options.PageSetupOptions.PrintableSize.Width, Options.PageSetupOptions.PrintableSize.Height));
        }

        public void HidePageBreak()
        {
            AdornerLayer pageBreakAdornerLayer = AdornerLayer.GetAdornerLayer(View.GanttControl.GanttMainPanel as System.Windows.Media.Visual);
            Adorner[] adorners = pageBreakAdornerLayer.GetAdorners(View.GanttControl.GanttMainPanel as UIElement);
            // Whichever adorner is first on the panel is collapsed rather than removed, so
            // ShowPageBreak can make it visible again.
            if (adorners != null && adorners[0]!=null)
                adorners[0].Visibility = System.Windows.Visibility.Collapsed;
        }

        public IDictionary<int, int?> Lanes
        {
            get
            {
                if (Container == null)
                {
                    return null;
                }
                // The rules are given the first bar container's element view together with the
                // template's placement method and tolerance. Null is returned when the container,
                // the rules or any bar is missing.
                IActivityArrangementRules laneRules = Container.Resolve<IActivityArrangementRules>();
                if (laneRules == null)
                {
                    return null;
                }
                var bars = View.GanttControl.Artifacts.Where(anArtifact => (anArtifact is BarContainerBase));
                // Lanes are computed from the first bar container only; null is returned when there
                // are no bars.
                var firstBar = bars.FirstOrDefault() as BarContainerBase;
                if (firstBar == null)
                {
                    return null;
                }
                return laneRules.GetActivityLaneAssignments(firstBar.ElementsCollectionView, Options.BarFormatOptions.PlacementMethod, Options.BarFormatOptions.TolaranceForBarPlacement);
            }
        }
        public IEnumerable<Relationship> Relationships
        {
            get { return _relations; }
            set { _relations = value; }
        }

        public DateTime DataDate
        {
            get
            {

                // Resolved on each read, and like ProjectRules it yields DateTime.MinValue when no
                // project has a data date.
                IProjectRules rules = Container.Resolve<IProjectRules>();
                return rules.EarliestDataDate;
            }
        }

        public DateTime ProjectStart
        {
            get
            {
                IProjectRules rules = Container.Resolve<IProjectRules>();
                return rules.EarliestStartDate;
            }
        }

        public DateTime ProjectFinish
        {
            get
            {
                IProjectRules rules = Container.Resolve<IProjectRules>();
                return rules.LatestFinishDate;
            }
        }


        public IQueryable<ActivityCode> CodeValues
        {
            get
            {
                var context = Container.Resolve<IDomainContext>();
                if (context == null)
                {
                    return null;
                }
                else
                {
                    // Same filter as in the options dialog, but keyed to this view model's
                    // Options, which is swapped on each template change.
                    return context.ActivityCodes.Where(aValue => aValue.CodeTypeObjectId == Options.BarFormatOptions.ActivityCodeTypeId);
                }
            }
        }

        public virtual bool AddColumnHeader
        {
            get
            {
                return _addColumnHeader;
            }
            set
            {
                _addColumnHeader = value;
                RaisePropertyChanged("AddColumnHeader");
            }
        }
    }
}
