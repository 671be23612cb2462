/*
 * Root designer for a report component on a Windows Forms design surface. It holds design-time
 * view options (the page being edited, grid, snapping, order numbers and component tray) and
 * exposes them to the property grid through PreFilterProperties, raising a change event for each.
 * Initialize wires component-change and selection events, registers standard menu commands for
 * clipboard, alignment, sizing, spacing and z-order, and offers this designer to the host as three
 * services; Dispose unhooks and removes all of these. Each editing command reads and writes
 * component properties through the cached GetProperty lookup and wraps its changes in designer
 * transactions, so one command undoes as one unit. The ReportDesignerEditor created in
 * SetupViewObject supplies the scroll area, the transform service and the zoom and layout
 * notifications, which this designer relays through its own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;
using Clipboard = System.Windows.Forms.Clipboard;
using DataObject = System.Windows.Forms.DataObject;
using IDataObject = System.Windows.Forms.IDataObject;

namespace IxvoTran.Reporting.Design
{
    [ToolboxItem(false)]
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Allow)]
    internal partial class ReportRootDesigner : ComponentDesigner, IRootDesigner, IToolboxUser, INotifyService, IPropertyCacheService, IDesignerViewProviderService
    {
        /// <summary>
        /// Shared by every instance, so constructors running at the same time load the rotate
        /// cursor one after another instead of together inside CursorResources.
        /// </summary>
        static object designerResourceLock = new object();
        /// <summary>
        /// Opened by OnComponentChanging when the report's Items member is about to change. It is
        /// committed and cleared by OnComponentChanged once a change to the report's Pages member
        /// arrives, and is null whenever no such transaction is pending.
        /// </summary>
        DesignerTransaction designerTransaction;

        #region Properies Browsing

        /// <summary>
        /// The designed component seen as a Report; the as-cast yields null when Initialize was
        /// given some other component. The grid and spacing commands read MeasureUnit through it.
        /// </summary>
        public IxvoTran.Reporting.Report Report
        {
            get { return Component as IxvoTran.Reporting.Report; }
        }

        /// <summary>
        /// Shown in the Design category with the display name (Name) set in PreFilterProperties.
        /// Reading and writing go straight to the component's site, so the component must be sited,
        /// and a write renames the site.
        /// </summary>
        [DesignOnly(true)]
        [Browsable(true)]
        [Category("Design")]
        [Description("Indicates the name used in code to identify the report.")]
        public string Name
        {
            get { return Component.Site.Name; }
            set { Component.Site.Name = value; }
        }

        /// <summary>
        /// Zero-based index into the report's Pages list of the page the editor shows. Initialize
        /// resets it to 0, and RemovePage clamps it after a removal.
        /// </summary>
        private int reportPage;

        [DesignOnly(true)]
        [Browsable(false)]
        [DefaultValue(0)]
        public int ReportPage
        {
            get { return reportPage; }
            // While the host is loading, any value is stored without checks because the pages may
            // not be deserialized yet. After loading, values outside 0..Count-1 are dropped
            // silently and no event is raised. With three pages, setting 3 or -1 leaves the index
            // alone, while setting 2 stores it.
            set
            {
                bool updatePage = true;
                IDesignerHost designerHost = DesignerHost;
                if (designerHost != null)
                {
                    if (designerHost.Loading)
                        updatePage = false;
                }

                if (updatePage)
                {
                    if (value < 0)
                        return;

                    // The range check needs the live page list; once loading has finished, a
                    // component without a Pages property rejects every value.
                    PropertyDescriptor pageProp = GetProperty(Component, "Pages");
                    if (pageProp == null)
                        return;

                    IList<Page> pages = pageProp.GetValue(Component) as IList<Page>;
                    if (pages.Count == 0)
                        return;

                    if (value > pages.Count - 1)
                        return;
                }

                // There is no equality check here: assigning the current index again still raises
                // ReportPageChanged and recomputes the scroll range for that page.
                reportPage = value;
                OnReportPageChanged(EventArgs.Empty);
                UpdateScrolling();
            }
        }

        /// <summary>
        /// Raised after every accepted assignment, including ones made while the host is loading.
        /// </summary>
        public event EventHandler ReportPageChanged;

        private void OnReportPageChanged(EventArgs e)
        {
            if (ReportPageChanged != null)
                ReportPageChanged(this, e);
        }

        /// <summary>
        /// The grid and layout flags get the defaults assigned in Initialize. The DefaultValue
        /// attributes repeat those values, so the property grid treats them as unchanged.
        /// </summary>
        private bool showGrid;

        [DesignOnly(true)]
        [Browsable(true)]
        [Category("Layout")]
        [Description("Specifies whether to display the designer grid.")]
        [DefaultValue(true)]
        public bool ShowGrid
        {
            get { return showGrid; }
            set
            {
                // Equal values return early, so ShowGridChanged fires only on a real toggle.
                if (showGrid == value)
                    return;

                showGrid = value;
                OnShowGridChanged(EventArgs.Empty);
            }
        }

        public event EventHandler ShowGridChanged;

        private void OnShowGridChanged(EventArgs e)
        {
            if (ShowGridChanged != null)
                ShowGridChanged(this, e);
        }

        /// <summary>
        /// The AlignToGrid and SizeToGrid commands in this class round positions whether or not
        /// this flag is set.
        /// </summary>
        private bool snapToGrid;

        [DesignOnly(true)]
        [Browsable(true)]
        [Category("Layout")]
        [Description("Specifies whether the objects will snap to the designer grid when modified.")]
        [DefaultValue(true)]
        public bool SnapToGrid
        {
            get { return snapToGrid; }
            set
            {
                if (snapToGrid == value)
                    return;

                snapToGrid = value;
                OnSnapToGridChanged(EventArgs.Empty);
            }
        }

        public event EventHandler SnapToGridChanged;

        private void OnSnapToGridChanged(EventArgs e)
        {
            if (SnapToGridChanged != null)
                SnapToGridChanged(this, e);
        }

        /// <summary>
        /// A change only raises ShowOrderingChanged; nothing in this class reads the flag apart
        /// from its getter.
        /// </summary>
        private bool showOrdering;

        [DesignOnly(true)]
        [Browsable(true)]
        [Category("Layout")]
        [Description(
            "Specifies whether the objects should display a small number in their lower left corner indicating their relative order.")]
        [DefaultValue(false)]
        public bool ShowOrdering
        {
            get { return showOrdering; }
            set
            {
                if (showOrdering == value)
                    return;

                showOrdering = value;
                OnShowOrderingChanged(EventArgs.Empty);
            }
        }

        public event EventHandler ShowOrderingChanged;

        private void OnShowOrderingChanged(EventArgs e)
        {
            if (ShowOrderingChanged != null)
                ShowOrderingChanged(this, e);
        }

        /// <summary>
        /// Grid step in millimetres, with Width used for horizontal steps and Height for vertical
        /// ones. Every command converts it to the report's MeasureUnit with UnitConverter before
        /// use, so a step of 2 stays 2 when the report measures in millimetres.
        /// </summary>
        private SizeF gridSize;

        [DesignOnly(true)]
        [Browsable(true)]
        [Category("Layout")]
        [Description("The size of the designer grid, in millimeters.")]
        [DefaultValue(typeof(SizeF), "2, 2")]
        public SizeF GridSize
        {
            get { return gridSize; }
            set
            {
                // SizeF equality compares both dimensions, so a change to either one raises
                // GridSizeChanged.
                if (gridSize == value)
                    return;

                gridSize = value;
                OnGridSizeChanged(EventArgs.Empty);
            }
        }

        public event EventHandler GridSizeChanged;

        private void OnGridSizeChanged(EventArgs e)
        {
            if (GridSizeChanged != null)
                GridSizeChanged(this, e);
        }

        /// <summary>
        /// Tray options are held here even before the view exists; SetupViewObject copies them into
        /// the view when it is created.
        /// </summary>
        private bool showTrayLargeIcons;

        [DesignOnly(true)]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool TrayLargeIcon
        {
            get { return showTrayLargeIcons; }
            set
            {
                // Stored first so that a view created later still picks the value up. If the view
                // already exists it is updated at once, and no change event is raised.
                showTrayLargeIcons = value;
                if (designerView != null)
                    designerView.ShowTrayLargeIcons = value;
            }
        }

        private bool trayAutoArrange;

        [DesignOnly(true)]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool TrayAutoArrange
        {
            get { return trayAutoArrange; }
            set
            {
                // Same pattern as TrayLargeIcon: the field is kept for a later view creation and
                // pushed into an existing view immediately.
                trayAutoArrange = value;
                if (designerView != null)
                    designerView.TrayAutoArrange = value;
            }
        }

        private int trayHeight;

        /// <summary>
        /// The default of 60 matches the value Initialize assigns.
        /// </summary>
        [DesignOnly(true)]
        [Browsable(false)]
        [DefaultValue(60)]
        public int TrayHeight
        {
            get { return trayHeight; }
            set
            {
                // Once the view exists, a new height only reaches listeners of TrayHeightChanged.
                // The view's own TrayHeight is set from this field only once, in SetupViewObject.
                if (trayHeight == value)
                    return;

                trayHeight = value;
                OnTrayHeightChanged(EventArgs.Empty);
            }
        }

        public event EventHandler TrayHeightChanged;

        private void OnTrayHeightChanged(EventArgs e)
        {
            if (TrayHeightChanged != null)
                TrayHeightChanged(this, e);
        }

        /// <summary>
        /// The collection captured by the last Selection_SelectionChanged. It is null until the
        /// selection first changes after Initialize subscribes, and the clipboard commands treat
        /// null as nothing selected.
        /// </summary>
        public ICollection CurrentSelection
        {
            get { return currentSelection; }
        }

        /// <summary>
        /// Null until SetupViewObject has run.
        /// </summary>
        public ReportDesignerEditor Editor
        {
            get { return designerView; }
        }

        #endregion

        #region Services

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IDesignerHost DesignerHost
        {
            // Services are looked up lazily and cached. A null result is not cached, so a service
            // the host adds later is still found on a later call; every property in this region
            // follows the same pattern.
            get
            {
                if (designerHost != null)
                    return designerHost;

                designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
                return designerHost;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected ISelectionService SelectionService
        {
            // Used by the clipboard, alignment and z-order commands. The alignment and z-order
            // commands dereference it without a null check, so they rely on the host providing the
            // service.
            get
            {
                if (selectionService != null)
                    return selectionService;

                selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
                return selectionService;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IComponentChangeService ComponentChangeService
        {
            // Dispose also uses it to unsubscribe the handlers that Initialize attached through
            // the same cached instance.
            get
            {
                if (changeService != null)
                    return changeService;

                changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                return changeService;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IUIService UIService
        {
            // Only OnComponentRename uses it, to show a message; if the UI service is missing, the
            // message is simply not shown.
            get
            {
                if (uiService != null)
                    return uiService;

                uiService = GetService(typeof(IUIService)) as IUIService;
                return uiService;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IMenuCommandService MenuCommandService
        {
            // Initialize registers the command table through this service, and Dispose removes the
            // same MenuCommand instances through it.
            get
            {
                if (menuService != null)
                    return menuService;

                menuService = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                return menuService;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IToolboxService ToolboxService
        {
            get
            {
                if (toolboxService != null)
                    return toolboxService;

                toolboxService = GetService(typeof(IToolboxService)) as IToolboxService;
                return toolboxService;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IDesignerSerializationService DesignerSerializationService
        {
            get
            {
                if (serializationService != null)
                    return serializationService;

                serializationService =
                    GetService(typeof(IDesignerSerializationService)) as IDesignerSerializationService;
                return serializationService;
            }
        }

        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected ITransformService TransformService
        {
            // The host's ITransformService is the view that SetupViewObject registers, so this
            // returns null before the view exists. In that case the paste offset stays zero.
            get
            {
                if (transformService != null)
                    return transformService;

                transformService = GetService(typeof(ITransformService)) as ITransformService;
                return transformService;
            }
        }

        #endregion

        /// <summary>
        /// These five events relay the view's own notifications, or each GetView call in the case
        /// of ViewCreated, with this designer as the sender.
        /// </summary>
        public event EventHandler ZoomFactorChanged;
        public event EventHandler PageBoundsChanged;
        public event EventHandler ScrollChanged;
        public event EventHandler MeasureUnitChanged;
        public event EventHandler ViewCreated;

        private IDesignerHost designerHost;
        private ISelectionService selectionService;
        private IComponentChangeService changeService;
        private IUIService uiService;
        private IMenuCommandService menuService;
        private IToolboxService toolboxService;
        private IDesignerSerializationService serializationService;
        private ITransformService transformService;

        /// <summary>
        /// Service fields start null and are filled on first use. The two descriptor caches exist
        /// from construction because GetProperty and OnComponentRemoved index them without null
        /// checks.
        /// </summary>
        public ReportRootDesigner()
            : base()
        {
            designerHost = null;
            selectionService = null;
            changeService = null;
            uiService = null;
            menuService = null;
            toolboxService = null;
            serializationService = null;

            transformService = null;

            dictionaryCache = new Hashtable();
            propertyCache = new Hashtable();
            pastingComponents = false;

            // The rotate cursor is loaded under the shared lock from the ReportDesigner resource
            // set embedded in this assembly.
            lock (designerResourceLock)
            {
                CursorResources.LoadRotateCursor(new ResourceManager("IxvoTran.Reporting.Design.ReportDesigner",
                    typeof(ReportRootDesigner).Assembly));
            }
        }

        /// <summary>
        /// Undoes Initialize and SetupViewObject in this order: the view's service and handlers,
        /// the change-service and selection handlers, the menu commands, then the three services
        /// this designer offers. Only after that does the base class release the component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IDesignerHost host = DesignerHost;
                // The transform service and the view handlers were registered together with the
                // view, so they are removed only when the view exists.
                if (designerView != null)
                {
                    if (host != null)
                        host.RemoveService(typeof(ITransformService));

                    if (host != null)
                        host.LoadComplete -= new EventHandler(Host_LoadComplete);

                    // Handlers are removed with new delegate instances. Delegate equality compares
                    // target and method, so these match the ones attached in SetupViewObject.
                    designerView.View.ZoomFactorChanged -= new EventHandler(View_ZoomFactorChanged);
                    designerView.View.PageBoundsChanged -= new EventHandler(View_PageBoundsChanged);
                    designerView.View.ScrollChanged -= new EventHandler(View_ScrollChanged);
                    designerView.View.MeasureUnitChanged -= new EventHandler(View_MeasureUnitChanged);
                    designerView.View.Layout -= new LayoutEventHandler(View_Layout);

                    // Handlers inside the editor are detached before the editor itself is
                    // disposed.
                    designerView.DetachHandlers();
                    designerView.Dispose();
                }

                IComponentChangeService change = ComponentChangeService;
                if (change != null)
                {
                    change.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
                    change.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
                    change.ComponentRename -= new ComponentRenameEventHandler(OnComponentRename);
                    change.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
                    change.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
                }

                ISelectionService selection = SelectionService;
                if (selection != null)
                    selection.SelectionChanged -= new EventHandler(Selection_SelectionChanged);

                IMenuCommandService cs = MenuCommandService;

                // Removing the exact MenuCommand instances keeps the host from calling status or
                // exec handlers on a disposed designer. Clearing the array makes a repeated
                // Dispose skip this step.
                if (designerMenuItems != null && cs != null)
                {
                    foreach (MenuCommand mc in designerMenuItems)
                        cs.RemoveCommand(mc);
                    designerMenuItems = null;
                }

                // These match the three AddService calls in Initialize.
                if (host != null)
                {
                    host.RemoveService(typeof(INotifyService));
                    host.RemoveService(typeof(IPropertyCacheService));
                    host.RemoveService(typeof(IDesignerViewProviderService));
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// base.Initialize must run first because it sets Component, which later steps pass to the
        /// selection service and read through the properties. After it come the defaults, the
        /// change-service hooks, the menu commands, the selection, the host events and services,
        /// the page verb and finally the view.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Defaults are assigned here rather than in field initializers. The ReportPage field
            // is written directly, which skips the setter's range check and event.
            reportPage = 0;
            showGrid = true;
            snapToGrid = true;
            showOrdering = false;
            gridSize = new SizeF(2, 2);
            showTrayLargeIcons = false;
            trayAutoArrange = false;
            trayHeight = 60;

            IComponentChangeService change = ComponentChangeService;
            if (change != null)
            {
                // Every handler attached here is removed in Dispose through the same cached change
                // service.
                change.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
                change.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
                change.ComponentRename += new ComponentRenameEventHandler(OnComponentRename);
                change.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
                change.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
            }

            IMenuCommandService cs = MenuCommandService;
            if (cs != null)
            {
                // StatusMenuCommand takes the status handler first and the exec handler second,
                // and the status handler sets Enabled each time the host reads OleStatus. Cut,
                // Copy, Delete and Select All are plain commands. The first three are enabled or
                // disabled in Selection_SelectionChanged, and Select All never changes its Enabled
                // state.
                designerMenuItems = new MenuCommand[]
                {
                    new MenuCommand(new EventHandler(CutReportItem), StandardCommands.Cut),
                    new MenuCommand(new EventHandler(CopyReportItem), StandardCommands.Copy),
                    new StatusMenuCommand(
                        new EventHandler(OnPasteEvent), new EventHandler(OnPasteVerb), StandardCommands.Paste),
                    new MenuCommand(new EventHandler(DeleteReportItem), StandardCommands.Delete),
                    new MenuCommand(new EventHandler(SelectAllReportItems), StandardCommands.SelectAll),
                    new StatusMenuCommand(
                        new EventHandler(OnAlignLeftEvent), new EventHandler(OnAlignLeft), StandardCommands.AlignLeft),
                    new StatusMenuCommand(
                        new EventHandler(OnAlignTopEvent), new EventHandler(OnAlignTop), StandardCommands.AlignTop),
                    new StatusMenuCommand(
                        new EventHandler(OnAlignRightEvent), new EventHandler(OnAlignRight),
                        StandardCommands.AlignRight),
                    new StatusMenuCommand(
                        new EventHandler(OnAlignBottomEvent), new EventHandler(OnAlignBottom),
                        StandardCommands.AlignBottom),
                    new StatusMenuCommand(
                        new EventHandler(OnHorizontalCenterEvent), new EventHandler(OnHorizontalCenter),
                        StandardCommands.AlignHorizontalCenters),
                    new StatusMenuCommand(
                        new EventHandler(OnVerticalCenterEvent), new EventHandler(OnVerticalCenter),
                        StandardCommands.AlignVerticalCenters),
                    new StatusMenuCommand(
                        new EventHandler(OnAlignToGridEvent), new EventHandler(OnAlignToGrid),
                        StandardCommands.AlignToGrid),
                    new StatusMenuCommand(
                        new EventHandler(OnSizeToControlWidthEvent), new EventHandler(OnSizeToControlWidth),
                        StandardCommands.SizeToControlWidth),
                    new StatusMenuCommand(
                        new EventHandler(OnSizeToControlHeightEvent), new EventHandler(OnSizeToControlHeight),
                        StandardCommands.SizeToControlHeight),
                    new StatusMenuCommand(
                        new EventHandler(OnSizeToControlEvent), new EventHandler(OnSizeToControl),
                        StandardCommands.SizeToControl),
                    new StatusMenuCommand(
                        new EventHandler(OnSizeToGridEvent), new EventHandler(OnSizeToGrid),
                        StandardCommands.SizeToGrid),
                    new StatusMenuCommand(
                        new EventHandler(OnMakeHorizSpaceEqualEvent), new EventHandler(OnMakeHorizSpaceEqual),
                        StandardCommands.HorizSpaceMakeEqual),
                    new StatusMenuCommand(
                        new EventHandler(OnIncreaseHorizSpaceEvent), new EventHandler(OnIncreaseHorizSpace),
                        StandardCommands.HorizSpaceIncrease),
                    new StatusMenuCommand(
                        new EventHandler(OnDecreaseHorizSpaceEvent), new EventHandler(OnDecreaseHorizSpace),
                        StandardCommands.HorizSpaceDecrease),
                    new StatusMenuCommand(
                        new EventHandler(OnConcatHorizSpaceEvent), new EventHandler(OnConcatHorizSpace),
                        StandardCommands.HorizSpaceConcatenate),
                    new StatusMenuCommand(
                        new EventHandler(OnMakeVertSpaceEqualEvent), new EventHandler(OnMakeVertSpaceEqual),
                        StandardCommands.VertSpaceMakeEqual),
                    new StatusMenuCommand(
                        new EventHandler(OnIncreaseVertSpaceEvent), new EventHandler(OnIncreaseVertSpace),
                        StandardCommands.VertSpaceIncrease),
                    new StatusMenuCommand(
                        new EventHandler(OnDecreaseVertSpaceEvent), new EventHandler(OnDecreaseVertSpace),
                        StandardCommands.VertSpaceDecrease),
                    new StatusMenuCommand(
                        new EventHandler(OnConcatVertSpaceEvent), new EventHandler(OnConcatVertSpace),
                        StandardCommands.VertSpaceConcatenate),
                    new StatusMenuCommand(
                        new EventHandler(OnCenterHorizontallyEvent), new EventHandler(OnCenterHorizontally),
                        StandardCommands.CenterHorizontally),
                    new StatusMenuCommand(
                        new EventHandler(OnCenterVerticallyEvent), new EventHandler(OnCenterVertically),
                        StandardCommands.CenterVertically),
                    new StatusMenuCommand(
                        new EventHandler(OnSendBackwardEvent), new EventHandler(OnSendBackward),
                        StandardCommands.SendBackward),
                    new StatusMenuCommand(
                        new EventHandler(OnSendToBackEvent), new EventHandler(OnSendToBack),
                        StandardCommands.SendToBack),
                    new StatusMenuCommand(
                        new EventHandler(OnBringForwardEvent), new EventHandler(OnBringForward),
                        StandardCommands.BringForward),
                    new StatusMenuCommand(
                        new EventHandler(OnBringToFrontEvent), new EventHandler(OnBringToFront),
                        StandardCommands.BringToFront),
                };

                // The array is kept so that Dispose can remove exactly these instances.
                foreach (MenuCommand mc in designerMenuItems)
                    cs.AddCommand(mc);
            }

            ISelectionService selection = SelectionService;
            if (selection != null)
            {
                // The report itself becomes the selection before the handler is attached. This
                // first change therefore does not run Selection_SelectionChanged, and
                // currentSelection stays null.
                selection.SetSelectedComponents(new Object[] {component}, SelectionTypes.Replace);
                selection.SelectionChanged += new EventHandler(Selection_SelectionChanged);
            }

            IDesignerHost host = DesignerHost;
            if (host != null)
            {
                // Host_Activated only detaches itself, while Host_LoadComplete stays attached
                // until Dispose.
                host.Activated += new EventHandler(Host_Activated);
                host.LoadComplete += new EventHandler(Host_LoadComplete);
                // Dispose removes these services again.
                host.AddService(typeof(INotifyService), this);
                host.AddService(typeof(IPropertyCacheService), this);
                host.AddService(typeof(IDesignerViewProviderService), this);
            }

            // PageVerb rebuilds its sub-verbs, one per report page, each time they are read.
            DesignerVerb wizard = new PageVerb(
                this, "&Report Pages", new EventHandler(OnShowReportPagesEvent), DesignerCommands.CommandOne);
            Verbs.Add(wizard);

            // The view is created last so that it receives the tray defaults assigned above.
            SetupViewObject();
        }

        private void OnShowReportPagesEvent(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Adds the designer's own properties to the component's property set, and assigning by key
        /// replaces any component property of the same name. The descriptors are created on this
        /// designer's type with no extra attributes, so the attributes declared on the properties
        /// above apply. Name is additionally shown as (Name).
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            Type rdType = GetType();

            properties["ReportPage"] =
                TypeDescriptor.CreateProperty(rdType, "ReportPage", typeof(int), Array.Empty<Attribute>());
            properties["ShowGrid"] =
                TypeDescriptor.CreateProperty(rdType, "ShowGrid", typeof(bool), Array.Empty<Attribute>());
            properties["SnapToGrid"] =
                TypeDescriptor.CreateProperty(rdType, "SnapToGrid", typeof(bool), Array.Empty<Attribute>());
            properties["GridSize"] =
                TypeDescriptor.CreateProperty(rdType, "GridSize", typeof(SizeF), Array.Empty<Attribute>());
            properties["ShowOrdering"] =
                TypeDescriptor.CreateProperty(rdType, "ShowOrdering", typeof(bool), Array.Empty<Attribute>());
            // Two more bool properties are added under names returned by ResourceStrings; each
            // name serves as both the dictionary key and the property name.
            properties[ResourceStrings.GetString(9523)] =
                TypeDescriptor.CreateProperty(rdType, ResourceStrings.GetString(9523), typeof(bool), Array.Empty<Attribute>());
            properties[ResourceStrings.GetString(8882)] =
                TypeDescriptor.CreateProperty(rdType, ResourceStrings.GetString(8882), typeof(bool), Array.Empty<Attribute>());
            properties["TrayHeight"] =
                TypeDescriptor.CreateProperty(rdType, "TrayHeight", typeof(int), Array.Empty<Attribute>());
            properties["Name"] = TypeDescriptor.CreateProperty(rdType, "Name", typeof(string),
                new Attribute[] {new DisplayNameAttribute("(Name)")});
        }

        /// <summary>
        /// Runs on every selection change. ComponentSelected is called once for each previously
        /// selected and each newly selected component, and each call invalidates the whole view.
        /// Going from three selected items to two can therefore repaint up to five times.
        /// </summary>
        private void Selection_SelectionChanged(object sender, EventArgs e)
        {
            IMenuCommandService cs;

            // Check whether any components will be unselected;
            if (currentSelection != null)
            {
                if (designerView != null)
                    foreach (object obj in currentSelection)
                        ComponentSelected(obj);
            }

            // The handler is attached only to the selection service, so sender is that service.
            currentSelection = (sender as ISelectionService).GetSelectedComponents();
            if (currentSelection != null)
            {
                if (designerView != null)
                    foreach (object obj in currentSelection)
                        // Check whether any components will be selected;
                        ComponentSelected(obj);
            }

            cs = MenuCommandService;
            if (cs != null)
            {
                // Cut, Copy and Delete are enabled only when the selection is non-empty and
                // excludes the report root. Selecting a label enables them; selecting the report
                // together with a label disables them.
                bool enableEdit = false;
                if (currentSelection != null && currentSelection.Count > 0)
                    enableEdit =
                        !((sender as ISelectionService).GetComponentSelected(Component));

                MenuCommand cmd = cs.FindCommand(StandardCommands.Cut);
                if (cmd != null)
                    cmd.Enabled = enableEdit;
                cmd = cs.FindCommand(StandardCommands.Copy);
                if (cmd != null)
                    cmd.Enabled = enableEdit;
                cmd = cs.FindCommand(StandardCommands.Delete);
                if (cmd != null)
                    cmd.Enabled = enableEdit;
            }
        }

        /// <summary>
        /// Detaches on first activation and does nothing else.
        /// </summary>
        private void Host_Activated(object sender, EventArgs e)
        {
            IDesignerHost host = sender as IDesignerHost;
            host.Activated -= new EventHandler(Host_Activated);
        }

        /// <summary>
        /// Once the report is loaded, the view's scroll range and drawing are brought up to date.
        /// </summary>
        private void Host_LoadComplete(object sender, EventArgs e)
        {
            UpdateScrolling();
            if (designerView != null)
                designerView.Invalidate();
        }

        /// <summary>
        /// The whole view is invalidated whichever item is passed. Repaints are skipped when there
        /// is no view or host, while the host is loading, and while OnPasteVerb is adding
        /// components; OnPasteVerb repaints once when it finishes.
        /// </summary>
        private void ComponentSelected(object item)
        {
            IDesignerHost designerHost = DesignerHost;
            if (designerView == null)
                return;

            if (designerHost == null)
                return;

            if (designerHost.Loading)
                return;

            if (pastingComponents)
                return;

            designerView.Invalidate();
        }

        /// <summary>
        /// The relay methods below raise this designer's events with itself as sender; they are
        /// called from the View_ handlers and, for ViewCreated, from GetView.
        /// </summary>
        private void OnScrollChanged(EventArgs e)
        {
            if (ScrollChanged != null)
                ScrollChanged(this, e);
        }

        private void OnMeasureUnitChanged(EventArgs e)
        {
            if (MeasureUnitChanged != null)
                MeasureUnitChanged(this, e);
        }

        private void OnZoomFactorChanged(EventArgs e)
        {
            if (ZoomFactorChanged != null)
                ZoomFactorChanged(this, e);
        }

        private void OnPageBoundsChanged(EventArgs e)
        {
            if (PageBoundsChanged != null)
                PageBoundsChanged(this, e);
        }

        private void OnViewCreated(EventArgs e)
        {
            if (ViewCreated != null)
                ViewCreated(this, e);
        }

        /// <summary>
        /// Repaints for changes to items and pages. It then closes the transaction that
        /// OnComponentChanging opened for the report's Items, once a Pages change on the report
        /// arrives.
        /// </summary>
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (designerView != null)
                if (e.Component is ReportItem ||
                    e.Component is Page)
                {
                    ComponentSelected(e.Component);
                }

            // e.Member is null for notifications raised without a member, such as the list edits
            // in this class that pass null, so those never commit the pending transaction.
            if (e.Component == Component && e.Member != null && e.Member.Name == "Pages" &&
                designerTransaction != null)
            {
                designerTransaction.Commit();
                designerTransaction = null;
            }
        }

        /// <summary>
        /// Same repaint as OnComponentChanged. In addition, when the report's Items member is about
        /// to change, a transaction named AddReportItem is opened and stored for
        /// OnComponentChanged.
        /// </summary>
        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            if (designerView != null)
                if (e.Component is ReportItem ||
                    e.Component is Page)
                {
                    ComponentSelected(e.Component);
                }

            if (e.Component == Component && e.Member != null && e.Member.Name == "Items")
            {
                designerTransaction = DesignerHost.CreateTransaction("AddReportItem");
            }
        }

        /// <summary>
        /// A rename to the literal name MemoryStreamName is reverted by writing the old name back
        /// into the site, and the user is told. If the revert raises a further rename, its new name
        /// is the old one and does not match, so the handler does not loop.
        /// </summary>
        private void OnComponentRename(Object sender, ComponentRenameEventArgs e)
        {
            if (e.NewName == "MemoryStreamName")
            {
                IComponent comp = e.Component as IComponent;
                if (comp != null)
                    if (comp.Site != null)
                        comp.Site.Name = e.OldName;

                IUIService ui = UIService;
                if (ui != null)
                    ui.ShowMessage("Cannot rename a pagelist item.", DrawingHelpers.GetProductName());
            }
        }

        /// <summary>
        /// Repaints when an item or page is about to be removed; the cache cleanup happens after
        /// removal, in OnComponentRemoved.
        /// </summary>
        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            if (designerView != null)
                if (e.Component is ReportItem ||
                    e.Component is Page)
                {
                    ComponentSelected(e.Component);
                }
        }

        /// <summary>
        /// Drops both cached descriptor entries for the removed component so the Hashtables stop
        /// referencing it. A later GetProperty call on the same object would rebuild them.
        /// </summary>
        private void OnComponentRemoved(Object sender, ComponentEventArgs e)
        {
            if (dictionaryCache.ContainsKey(e.Component))
                dictionaryCache.Remove(e.Component);

            if (propertyCache.ContainsKey(e.Component))
                propertyCache.Remove(e.Component);
        }

        #region Clipboard events

        /// <summary>
        /// Collects comp and everything below it depth-first, parent before children, into list.
        /// Items and Content are followed when their value is a component, and Controls when it is
        /// a List&lt;ReportItem&gt;. The Contains check keeps a component reached twice from being
        /// listed, and so serialized, twice.
        /// </summary>
        private void CopyComponent(IComponent comp, ref List<IComponent> list)
        {
            if (!list.Contains(comp))
                list.Add(comp);

            PropertyDescriptor childrenProp = GetProperty(comp, "Items");
            PropertyDescriptor controlsProp;
            if (childrenProp != null)
            {
                // Recursively copy each child component.
                IComponent child = childrenProp.GetValue(comp) as IComponent;
                if (child != null)
                    CopyComponent(child, ref list);
            }

            controlsProp = GetProperty(comp, "Controls");
            if (controlsProp != null)
            {
                // Recursively copy each child component.
                List<ReportItem> controls = controlsProp.GetValue(comp) as List<ReportItem>;
                if (controls != null)
                {
                    foreach (ReportItem child in controls)
                        CopyComponent(child, ref list);
                }
            }

            PropertyDescriptor contentsProp = GetProperty(comp, "Content");
            if (contentsProp != null)
            {
                // Recursively copy each child component.
                IComponent child = contentsProp.GetValue(comp) as IComponent;
                if (child != null)
                    CopyComponent(child, ref list);
            }
        }

        /// <summary>
        /// Serializes the selection plus all its descendants into a SerializationStore and puts it
        /// on the clipboard under the format name SerializationStore, which OnPasteEvent tests for.
        /// </summary>
        private void CopyReportItem(Object sender, EventArgs e)
        {
            IDesignerHost designerHost = DesignerHost;
            if (designerHost != null)
            {
                if (currentSelection != null && currentSelection.Count > 0)
                {
                    CodeDomComponentSerializationService cs =
                        new CodeDomComponentSerializationService(designerHost);
                    // Components are serialized parent first, in the order CopyComponent collected
                    // them.
                    SerializationStore store = cs.CreateStore();
                    List<IComponent> newItems = new List<IComponent>();

                    foreach (IComponent comp in currentSelection)
                        CopyComponent(comp, ref newItems);

                    foreach (IComponent item in newItems)
                        cs.Serialize(store, item);

                    // Close finishes the store; no more components can be serialized into it
                    // afterwards.
                    store.Close();

                    // Passing true keeps the data on the clipboard after the application exits.
                    Clipboard.SetDataObject(new DataObject("SerializationStore", store), true);
                }
            }
        }

        /// <summary>
        /// Copy and delete run inside one transaction, so undo restores the deleted items in one
        /// step while the clipboard keeps the copy.
        /// </summary>
        private void CutReportItem(Object sender, EventArgs e)
        {
            IDesignerHost designerHost = DesignerHost;
            if (designerHost != null)
            {
                if (currentSelection != null && currentSelection.Count > 0)
                {
                    DesignerTransaction dt =
                        designerHost.CreateTransaction(
                            "CutToClibordComponent_" + currentSelection.Count.ToString() + "_items");

                    // If either step throws, Dispose runs without Commit, and disposing an
                    // uncommitted DesignerTransaction cancels it.
                    try
                    {
                        CopyReportItem(sender, e);
                        DeleteReportItem(sender, e);
                        dt.Commit();
                    }
                    finally
                    {
                        if (dt != null)
                            ((IDisposable) dt).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the clipboard store. It deserializes the components, names each one and adds it
        /// to the host container, places every top-level report item into a target container with
        /// an offset, and then selects all pasted components. Everything happens in one
        /// transaction, and pastingComponents suppresses the per-item repaints.
        /// </summary>
        private void OnPasteVerb(Object sender, EventArgs e)
        {
            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;
            if (designerHost == null || selectionService == null)
                return;

            using (DesignerTransaction dt = designerHost.CreateTransaction(ResourceStrings.GetString(16357)))
            {
                pastingComponents = true;
                CodeDomComponentSerializationService cs = new CodeDomComponentSerializationService(designerHost);
                IComponentChangeService changeService = ComponentChangeService;
                if (cs != null)
                {
                    IDataObject data = Clipboard.GetDataObject();
                    // Both the clipboard format tested here and the name property below are looked
                    // up through ResourceStrings.
                    if (data != null && data.GetDataPresent(ResourceStrings.GetString(16335)))
                    {
                        List<IComponent> pastedItems = new List<IComponent>();
                        SerializationStore store =
                            data.GetData(ResourceStrings.GetString(16335)) as SerializationStore;
                        // Deserialize returns every component in the store, children as well as
                        // top-level items.
                        ICollection components = cs.Deserialize(store);

                        foreach (object obj in components)
                        {
                            if (obj is IComponent)
                            {
                                IComponent comp = obj as IComponent;
                                PropertyDescriptor nameProp = GetProperty(comp, ResourceStrings.GetString(16346));
                                if (nameProp != null)
                                {
                                    Type compType = comp.GetType();
                                    nameProp.GetValue(comp);

                                    // Find the first free name made of the type name and a number
                                    string baseName = compType.Name.Substring(0, 1).ToLower() + compType.Name.Substring(1);
                                    // Names are probed from index 1 upward. baseName is the type
                                    // name with a lower-case first letter; if the names formatted
                                    // with 1 and 2 already exist in the container, index 3 is
                                    // used.
                                    string format = ResourceStrings.GetString(16169);
                                    int index = 1;
                                    while (designerHost.Container.Components[string.Format(format, baseName, index)] != null)
                                        index++;

                                    nameProp.SetValue(comp, string.Format(format, baseName, index));
                                }

                                // The component joins the host container only after its name
                                // property has been set.
                                designerHost.Container.Add(comp);
                            }

                            // Only top-level report items are placed. CopyComponent adds the item
                            // and its descendants to pastedItems, so when those descendants come
                            // up later in the loop they are skipped here and stay inside their
                            // pasted parent.
                            if (obj is ReportItem && !pastedItems.Contains(obj as IComponent))
                            {
                                CopyComponent(obj as IComponent, ref pastedItems);

                                // Paste into the selected container or the container of the selected item
                                PropertyDescriptor pagesProp = GetProperty(Component, ResourceStrings.GetString(16176));
                                IComponent container = null;
                                if (pagesProp != null)
                                {
                                    IList<Page> pages = pagesProp.GetValue(Component) as IList<Page>;
                                    if (pages != null)
                                    {
                                        // The target defaults to the page currently shown. If the
                                        // primary selection, which is still the selection from
                                        // before the paste, has a ReportItemDesigner, the item
                                        // goes into it when it is a container and into its parent
                                        // otherwise.
                                        container = pages[ReportPage];
                                        IComponent primary = selectionService.PrimarySelection as IComponent;
                                        if (primary != null)
                                        {
                                            ReportItemDesigner primaryDesigner =
                                                designerHost.GetDesigner(primary) as ReportItemDesigner;
                                            if (primaryDesigner != null)
                                            {
                                                if (primaryDesigner.IsContainer)
                                                    container = primary;
                                                else
                                                    container = primaryDesigner.Parent;
                                            }
                                        }
                                    }
                                }

                                PropertyDescriptor itemsProp = GetProperty(container, ResourceStrings.GetString(16182));
                                if (itemsProp != null)
                                {
                                    List<ReportItem> items = itemsProp.GetValue(container) as List<ReportItem>;
                                    if (items != null)
                                    {
                                        // Changing and changed notifications bracket the list edit
                                        // so that undo and the serializer record the container's
                                        // new contents.
                                        changeService.OnComponentChanging(container, null);
                                        items.Add(obj as ReportItem);
                                        changeService.OnComponentChanged(container, null, null, null);

                                        // Offset the pasted item from the original
                                        PropertyDescriptor locProp = GetProperty(obj, ResourceStrings.GetString(16188));
                                        if (locProp != null)
                                        {
                                            float offset = 0;
                                            ITransformService view = TransformService;
                                            if (view != null)
                                                offset = view.ClientToDocument(15f);

                                            // The location is read, adjusted on the local value
                                            // and written back with SetValue inside its own change
                                            // notifications.
                                            IxvoTran.Reporting.Location location =
                                                (IxvoTran.Reporting.Location) locProp.GetValue(obj);
                                            location.X += offset;
                                            location.Y += offset;
                                            changeService.OnComponentChanging(obj, null);
                                            locProp.SetValue(obj, location);
                                            changeService.OnComponentChanged(obj, null, null, null);
                                        }
                                    }
                                }
                            }
                        }

                        // Replaces the selection with every deserialized component, children
                        // included.
                        selectionService.SetSelectedComponents(components, SelectionTypes.Replace);
                    }
                }

                // Committed after all additions. The flag is cleared only now so ComponentSelected
                // stays quiet for the whole paste, and a single Invalidate repaints the result.
                dt.Commit();
                pastingComponents = false;
                designerView.Invalidate();
            }
        }

        /// <summary>
        /// Status handler polled through StatusMenuCommand.OleStatus. Paste is enabled only while
        /// the clipboard holds data in the SerializationStore format that CopyReportItem writes.
        /// </summary>
        private void OnPasteEvent(Object sender, EventArgs e)
        {
            MenuCommand cmd = sender as MenuCommand;
            bool enableVerb = false;
            IDataObject data = Clipboard.GetDataObject();

            if (data != null && data.GetDataPresent("SerializationStore"))
            {
                enableVerb = true;
            }

            cmd.Enabled = enableVerb;
        }

        /// <summary>
        /// Deletes the current selection in one transaction. Each report item is first removed from
        /// its parent's Items list with change notifications, and a container item has its subtree
        /// deleted. Any selected component that is not the Report, a Page or an ItemContainer is
        /// then destroyed through the host.
        /// </summary>
        private void DeleteReportItem(Object sender, EventArgs e)
        {
            IDesignerHost designerHost = DesignerHost;
            IComponentChangeService changeService = ComponentChangeService;
            if (designerHost != null)
            {
                // Nothing happens without a change service or with an empty selection. The
                // transaction name carries the item count, for example DeleteComponent_3_items.
                if (changeService != null && currentSelection != null && currentSelection.Count > 0)
                {
                    DesignerTransaction dt =
                        designerHost.CreateTransaction(
                            "DeleteComponent_" + currentSelection.Count.ToString() + "_items");

                    try
                    {
                        foreach (object obj in currentSelection)
                        {
                            if (obj is IComponent)
                            {
                                IComponent comp = obj as IComponent;

                                if (comp is ReportItem)
                                {
                                    ReportItem item =
                                        (comp as ReportItem);
                                    ReportItemDesigner reportItemDesigner =
                                        designerHost.GetDesigner(comp) as ReportItemDesigner;
                                    if (reportItemDesigner != null)
                                    {
                                        // The parent comes from the item's designer, not from the
                                        // item itself, so an item without a ReportItemDesigner
                                        // stays in its list.
                                        IComponent container = reportItemDesigner.Parent;
                                        if (container != null)
                                        {
                                            PropertyDescriptor itemsProp = GetProperty(container, "Items");
                                            if (itemsProp != null)
                                            {
                                                List<ReportItem> containerItems =
                                                    itemsProp.GetValue(container) as List<ReportItem>;
                                                if (containerItems != null)
                                                {
                                                    changeService.OnComponentChanging(container, null);
                                                    containerItems.Remove(item);
                                                    changeService.OnComponentChanged(container, null, null, null);
                                                }
                                            }
                                        }

                                        // Container items have their whole subtree removed through
                                        // RecursivelyDeleteChildren.
                                        if (reportItemDesigner.IsContainer)
                                        {
                                            RecursivelyDeleteChildren(designerHost, item);
                                        }
                                    }
                                }

                                // The report, pages and ItemContainer instances are never
                                // destroyed by this command; if they are selected along with
                                // items, only the items go.
                                if (!(comp is IxvoTran.Reporting.Report) &&
                                    !(comp is Page) &&
                                    !(comp is ItemContainer))
                                {
                                    designerHost.DestroyComponent(comp);
                                }
                            }
                        }

                        dt.Commit();
                    }
                    finally
                    {
                        if (dt != null)
                            ((IDisposable) dt).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Adds every item on the current page to the existing selection. SelectionTypes.Add keeps
        /// anything already selected, including the report root.
        /// </summary>
        private void SelectAllReportItems(Object sender, EventArgs e)
        {
            IDesignerHost designerHost = DesignerHost;
            if (designerHost != null)
            {
                using (DesignerTransaction dt = designerHost.CreateTransaction("SelectAllComponentItems"))
                {
                    ISelectionService selectionService = SelectionService;
                    bool makeSelection = false;
                    ArrayList items = new ArrayList();

                    PropertyDescriptor pagesProp = GetProperty(Component, "Pages");
                    if (pagesProp != null)
                    {
                        IList<Page> pageList = pagesProp.GetValue(Component) as IList<Page>;
                        if (pageList != null)
                        {
                            // Only the direct Items of the shown page are selected, not the
                            // children of container items.
                            Page tPage = pageList[ReportPage];
                            PropertyDescriptor itemsProp = GetProperty(tPage, "Items");
                            if (itemsProp != null)
                            {
                                List<ReportItem> pageItems = itemsProp.GetValue(tPage) as List<ReportItem>;
                                if (pageItems != null)
                                {
                                    foreach (ReportItem item in pageItems)
                                        items.Add(item);

                                    selectionService.SetSelectedComponents(
                                        items, SelectionTypes.Add);
                                    makeSelection = true;
                                    dt.Commit();
                                }
                            }
                        }
                    }

                    // The transaction is committed exactly once on either path.
                    if (!makeSelection)
                        dt.Commit();
                }
            }
        }

        #endregion

        #region Selection helpers

        /// <summary>
        /// Number of selected components excluding the report root, which the exec handlers compare
        /// against their minimum: the report plus two items counts as 2.
        /// </summary>
        private int CountSelected()
        {
            int count = SelectionService.SelectionCount;
            if (IsRootSelected())
                count--;
            return count;
        }

        /// <summary>
        /// Counts only ReportItem instances. The status handlers use this count, while the exec
        /// handlers use CountSelected.
        /// </summary>
        private int CountSelectedItems()
        {
            ISelectionService selectionService = SelectionService;
            int count = 0;
            foreach (object obj in selectionService.GetSelectedComponents())
            {
                if (obj is ReportItem)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Compares each selected component by reference with the host's root component, so it
        /// needs a host.
        /// </summary>
        private bool IsRootSelected()
        {
            IDesignerHost designerHost = DesignerHost;
            foreach (object obj in SelectionService.GetSelectedComponents())
            {
                if (obj == designerHost.RootComponent)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True when every selected component is a ReportItem that is not a PageSection, and also
        /// for an empty selection. The status handlers pair it with a count check, so an empty
        /// selection still disables them.
        /// </summary>
        private bool SelectionHasOnlyItems()
        {
            ISelectionService selectionService = SelectionService;
            bool result = true;
            foreach (IComponent component in selectionService.GetSelectedComponents())
            {
                if (component is ReportItem && !(component is PageSection))
                    continue;

                result = false;
                break;
            }

            return result;
        }

        /// <summary>
        /// Applies a target rectangle in document coordinates to the component's stored position
        /// property, whose name comes from ResourceStrings. Because the stored origin can differ
        /// from DocumentBounds, only the difference is applied: with stored X 5, document X 25 and
        /// target X 40, stored X moves by 15 to 20. The size is taken from bounds unchanged, and
        /// nothing happens if the property is missing.
        /// </summary>
        private void SetBounds(ReportItemDesigner designer, RectangleF bounds)
        {
            IComponent component = designer.Component;
            RectangleF currentBounds = designer.DocumentBounds;
            PropertyDescriptor locProp = GetProperty(component, ResourceStrings.GetString(14917));
            if (locProp == null)
                return;

            RectangleF location = (RectangleF) locProp.GetValue(component);
            PointF position = location.Location;
            position.X += bounds.X - currentBounds.X;
            position.Y += bounds.Y - currentBounds.Y;
            // There are no explicit change notifications here. The transaction around each call
            // groups the write, and a reflected descriptor's SetValue on a sited component reports
            // the change through the change service.
            locProp.SetValue(component, new RectangleF(position, bounds.Size));
        }

        #endregion

        #region AlignControls application

        /// <summary>
        /// Status rule shared by the two-item commands: at least two selected ReportItems and
        /// nothing else in the selection.
        /// </summary>
        private void OnAlignLeftEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves every other selected item so its left edge matches the primary selection's,
        /// keeping its top and size. The primary selection is the anchor and must have a
        /// ReportItemDesigner.
        /// </summary>
        private void OnAlignLeft(Object sender, EventArgs e)
        {
            // CountSelected leaves out the report root, so the report plus one item is not enough.
            int count = CountSelected();
            if (count < 2)
                return;

            ISelectionService selectionService = SelectionService;
            IDesignerHost designerHost = DesignerHost;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            // The outer transaction groups the whole command, and each moved item also gets its
            // own nested transaction named after its site.
            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignLeftComponents_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        // Selected components without a ReportItemDesigner are skipped.
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(primaryBounds.X, itemBounds.Y, itemBounds.Width,
                                        itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnAlignTopEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Same flow as OnAlignLeft but matching top edges: only Y is taken from the primary
        /// selection.
        /// </summary>
        private void OnAlignTop(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            ISelectionService selectionService = SelectionService;
            IDesignerHost designerHost = DesignerHost;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignTopComponent_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(itemBounds.X, primaryBounds.Y, itemBounds.Width,
                                        itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnAlignRightEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Matches right edges by setting X to the primary's right edge minus the item's width.
        /// Primary X 10 with width 50 gives a right edge of 60, so an item 20 wide moves to X 40.
        /// </summary>
        private void OnAlignRight(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignRightComponent_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner,
                                    new RectangleF(primaryBounds.Right - itemBounds.Width, itemBounds.Y, itemBounds.Width,
                                        itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnAlignBottomEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Matches bottom edges the same way: Y becomes the primary's bottom edge minus the item's
        /// height.
        /// </summary>
        private void OnAlignBottom(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignBottomComponents_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(itemBounds.X, primaryBounds.Bottom - itemBounds.Height,
                                        itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnHorizontalCenterEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves items vertically so their middles line up with the primary's. Primary Y 10 with
        /// height 40 gives a middle of 30, so an item 10 high moves to Y 25; X and size are
        /// unchanged.
        /// </summary>
        private void OnHorizontalCenter(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignHCenterComponent_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(itemBounds.X, primaryBounds.Y + primaryBounds.Height / 2 - itemBounds.Height / 2,
                                        itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnVerticalCenterEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves items horizontally so their middles match the primary's. Primary X 0 with width
        /// 100 gives a middle of 50, so an item 30 wide moves to X 35.
        /// </summary>
        private void OnVerticalCenter(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignVCenterComponent_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(primaryBounds.X + primaryBounds.Width / 2 - itemBounds.Width / 2, itemBounds.Y,
                                        itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        /// <summary>
        /// The grid commands need only one selected item.
        /// </summary>
        private void OnAlignToGridEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Rounds the position of every selected item, the primary included, through
        /// DrawingHelpers.RoundToGrid. The primary's designer is looked up only to require that it
        /// is a ReportItemDesigner.
        /// </summary>
        private void OnAlignToGrid(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("AlignToGridComponent_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        using (DesignerTransaction ndt = designerHost.CreateTransaction("Align : " + component.Site.Name))
                        {
                            // The grid width in millimetres is converted to the report's unit and
                            // used as the X step, and the grid height as the Y step; sizes are
                            // kept.
                            float dy = UnitConverter.ConvertSingle(
                                gridSize.Width, GraphicsUnit.Millimeter, Report.MeasureUnit);
                            float dx = UnitConverter.ConvertSingle(
                                gridSize.Height, GraphicsUnit.Millimeter, Report.MeasureUnit);

                            SetBounds(
                                itemDesigner, new RectangleF(
                                    DrawingHelpers.RoundToGrid(itemBounds.X, dy),
                                    DrawingHelpers.RoundToGrid(itemBounds.Y, dx),
                                    itemBounds.Width, itemBounds.Height));
                            ndt.Commit();
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnSizeToControlWidthEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Gives every other selected item the primary's width, keeping its position and height.
        /// </summary>
        private void OnSizeToControlWidth(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("SizeToControlWidth_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt =
                                   designerHost.CreateTransaction("Size : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(itemBounds.X, itemBounds.Y, primaryBounds.Width,
                                        itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnSizeToControlHeightEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Gives every other selected item the primary's height, keeping its position and width.
        /// </summary>
        private void OnSizeToControlHeight(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("SizeToControlHeight_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt =
                                   designerHost.CreateTransaction("Size : " + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(itemBounds.X, itemBounds.Y, itemBounds.Width,
                                        primaryBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnSizeToControlEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Copies both width and height from the primary, keeping every position.
        /// </summary>
        private void OnSizeToControl(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("SizeToControl_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    if (component != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt =
                                   designerHost.CreateTransaction("SizeToControl_" + component.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner, new RectangleF(itemBounds.X, itemBounds.Y, primaryBounds.Width,
                                        primaryBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnSizeToGridEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Like OnAlignToGrid, but width and height are rounded as well, with the same X and Y
        /// steps.
        /// </summary>
        private void OnSizeToGrid(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("SizeToGridComponent_" + count.ToString() + "_items"))
            {
                foreach (IComponent component in selectionService.GetSelectedComponents())
                {
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(component) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        using (DesignerTransaction ndt = designerHost.CreateTransaction("Size : " + component.Site.Name))
                        {
                            float dy = UnitConverter.ConvertSingle(
                                gridSize.Width, GraphicsUnit.Millimeter, Report.MeasureUnit);
                            float dx = UnitConverter.ConvertSingle(
                                gridSize.Height, GraphicsUnit.Millimeter, Report.MeasureUnit);

                            SetBounds(
                                itemDesigner,
                                new RectangleF(
                                    DrawingHelpers.RoundToGrid(itemBounds.X, dy),
                                    DrawingHelpers.RoundToGrid(itemBounds.Y, dx),
                                    DrawingHelpers.RoundToGrid(itemBounds.Width, dy),
                                    DrawingHelpers.RoundToGrid(itemBounds.Height, dx)));
                            ndt.Commit();
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnMakeHorizSpaceEqualEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Makes the horizontal gaps equal. Selected items are ordered with ReportItemXComparer,
        /// the gaps between consecutive items are summed and divided by count minus one, and the
        /// items are laid out from the first item's left edge. For items at X 0, 20 and 50, each 10
        /// wide, the gaps are 10 and 20, and the average of 15 puts them at 0, 25 and 50.
        /// </summary>
        private void OnMakeHorizSpaceEqual(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            // SortedList needs every key to compare as distinct: Add throws ArgumentException when
            // the comparer returns zero for a key already present.
            SortedList<IComponent, IComponent> items =
                new SortedList<IComponent, IComponent>(
                    new ReportItemXComparer(Report, ReportPage, DesignerHost));
            foreach (IComponent component in selectionService.GetSelectedComponents())
                items.Add(component, component);

            float totalDistance = 0;
            float startX = 0;

            // Consecutive sorted entries are treated as left and right neighbours. Where they
            // overlap, the gap is negative, which lowers the average.
            for (int i = 0; i < items.Keys.Count - 1; ++i)
            {
                ReportItemDesigner leftDesigner = designerHost.GetDesigner(items.Keys[i]) as ReportItemDesigner;
                ReportItemDesigner rightDesigner = designerHost.GetDesigner(items.Keys[i + 1]) as ReportItemDesigner;
                if (leftDesigner == null || rightDesigner == null)
                    continue;

                RectangleF leftBounds = leftDesigner.DocumentBounds;
                RectangleF rightBounds = rightDesigner.DocumentBounds;

                if (i == 0)
                    startX = leftBounds.Left;

                totalDistance += rightBounds.Left - leftBounds.Right;
            }

            // Divides by the number of gaps, one less than the number of items; when the command
            // is enabled, at least two items are selected.
            float distance = totalDistance / (items.Count - 1);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("MakeHorizSpaceEqualComponent_" + count.ToString() + "_items"))
            {
                for (int i = 0; i < items.Keys.Count; ++i)
                {
                    IComponent item = items.Keys[i];
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        using (DesignerTransaction ndt = designerHost.CreateTransaction("MakeHorizSpaceEqualComponent_" + item.Site.Name))
                        {
                            SetBounds(
                                itemDesigner,
                                new RectangleF(startX, itemBounds.Top, itemBounds.Width, itemBounds.Height));

                            // startX advances by the laid-out item's width plus the common gap.
                            // Widths are kept, and the last item ends up where it started.
                            startX +=
                                itemBounds.Width +
                                distance;
                            
                            ndt.Commit();
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnIncreaseHorizSpaceEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Widens the spacing by one grid step per position: each item moves away from the primary
        /// by the grid width times its distance from the primary in sorted order. With the order A,
        /// P, B, C and a step of 2, A moves 2 left, B 2 right and C 4 right, while the primary
        /// stays put.
        /// </summary>
        private void OnIncreaseHorizSpace(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            // List.Sort is unstable, so components that the comparer ranks equal may come out in
            // either order.
            sorted.Sort(new ReportItemXComparer(Report, ReportPage, DesignerHost));
            // Distances in the loop below are counted from this index.
            int dat = sorted.IndexOf(primaryComponent);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("IncreaseHorizSpace_" + count.ToString() + "_items"))
            {
                for (int i = 0; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    if (item != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                       "IncreaseHorizSpace_" + item.Site.Name))
                            {
                                float sx =
                                    UnitConverter.ConvertSingle(
                                        gridSize.Width, GraphicsUnit.Millimeter, Report.MeasureUnit);

                                // The direction is decided by comparing X with the primary's X,
                                // not by sorted position.
                                if (itemBounds.X >= primaryBounds.X)
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            itemBounds.X + sx * System.Math.Abs(dat - i), itemBounds.Y,
                                            itemBounds.Width, itemBounds.Height));
                                else
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            itemBounds.X - sx * System.Math.Abs(dat - i), itemBounds.Y,
                                            itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnDecreaseHorizSpaceEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves items toward the primary by the same per-position step but never past the
        /// primary's X. An item at X 11 to the right of a primary at X 10, with a step of 4, stops
        /// at 10 instead of 7.
        /// </summary>
        private void OnDecreaseHorizSpace(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            sorted.Sort(new ReportItemXComparer(Report, ReportPage, DesignerHost));
            int dat = sorted.IndexOf(primaryComponent);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("DecreaseHorizSpace_" + count.ToString() + "_items"))
            {
                for (int i = 0; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    if (item != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                       "DecreaseHorizSpace_" + item.Site.Name))
                            {
                                float sx = UnitConverter.ConvertSingle(
                                    gridSize.Width, GraphicsUnit.Millimeter, Report.MeasureUnit);

                                // Items to the right of the primary are clamped with Max, items to
                                // the left with Min.
                                if (itemBounds.X >= primaryBounds.X)
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            System.Math.Max(primaryBounds.X, itemBounds.X - sx * System.Math.Abs(dat - i)),
                                            itemBounds.Y, itemBounds.Width, itemBounds.Height));

                                else
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            System.Math.Min(primaryBounds.X, itemBounds.X + sx * System.Math.Abs(dat - i)),
                                            itemBounds.Y, itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnConcatHorizSpaceEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Closes the horizontal gaps around the primary. Items after it in sorted order are
        /// chained so each left edge sits on the right edge of its left neighbour, and items before
        /// it so each right edge meets the left edge of its right neighbour. The primary itself
        /// does not move.
        /// </summary>
        private void OnConcatHorizSpace(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            sorted.Sort(new ReportItemXComparer(Report, ReportPage, DesignerHost));
            int dat = sorted.IndexOf(primaryComponent);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("ConcatHorizSpace_" + count.ToString() + "_items"))
            {
                // Walking outward from the primary matters: each neighbour's DocumentBounds is
                // read after that neighbour has been moved, so the chain builds on the updated
                // positions.
                for (int i = dat + 1; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        ReportItemDesigner previousHost = designerHost.GetDesigner(sorted[i - 1]) as ReportItemDesigner;
                        if (previousHost != null)
                        {
                            RectangleF neighbourBounds = previousHost.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                       "ConcatHorizSpace_" + item.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner,
                                    new RectangleF(neighbourBounds.Right, itemBounds.Y, itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                // Left side example: a neighbour whose left edge is at 40 and an item 15 wide put
                // the item at X 25.
                for (int i = dat - 1; i >= 0; --i)
                {
                    IComponent item = sorted[i];
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        ReportItemDesigner previousHost = designerHost.GetDesigner(sorted[i + 1]) as ReportItemDesigner;
                        if (previousHost != null)
                        {
                            RectangleF neighbourBounds = previousHost.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                       "ConcatHorizSpace_" + item.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner,
                                    new RectangleF(neighbourBounds.Left - itemBounds.Width, itemBounds.Y, itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnMakeVertSpaceEqualEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Vertical counterpart of OnMakeHorizSpaceEqual, ordered with ReportItemYComparer in a
        /// List: the gaps from each bottom edge to the next top edge are averaged, and the items
        /// are stacked from the first top edge. Tops at 0, 30 and 40 with height 10 give gaps of 20
        /// and 0, an average of 10, and new tops at 0, 20 and 40.
        /// </summary>
        private void OnMakeVertSpaceEqual(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            sorted.Sort(new ReportItemYComparer(Report, ReportPage, DesignerHost));

            float totalDistance = 0;
            float startY = 0;

            for (int i = 0; i < sorted.Count - 1; ++i)
            {
                ReportItemDesigner topDesigner = designerHost.GetDesigner(sorted[i]) as ReportItemDesigner;
                ReportItemDesigner bottomDesigner = designerHost.GetDesigner(sorted[i + 1]) as ReportItemDesigner;

                if (topDesigner != null && bottomDesigner != null)
                {
                    RectangleF topBounds = topDesigner.DocumentBounds;
                    RectangleF bottomBounds = bottomDesigner.DocumentBounds;

                    if (i == 0)
                        startY = topBounds.Top;

                    totalDistance += bottomBounds.Top - topBounds.Bottom;
                }
            }

            // Divides by the number of gaps; at least two items are selected when the command is
            // enabled.
            float distance = totalDistance / (sorted.Count - 1);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("MakeVertSpaceEqualComponent_" + count.ToString() + "_items"))
            {
                for (int i = 0; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                   "MakeVertSpaceEqualComponent_" + item.Site.Name))
                        {
                            SetBounds(
                                itemDesigner,
                                new RectangleF(itemBounds.Left, startY, itemBounds.Width, itemBounds.Height));

                            startY +=
                                itemBounds.Height +
                                distance;

                            ndt.Commit();
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnIncreaseVertSpaceEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Vertical counterpart of OnIncreaseHorizSpace, stepping by the grid height converted to
        /// the report's unit. Items at or below the primary's Y move down and the others move up.
        /// </summary>
        private void OnIncreaseVertSpace(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            sorted.Sort(new ReportItemYComparer(Report, ReportPage, DesignerHost));
            int dat = sorted.IndexOf(primaryComponent);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("IncreaseVertSpace_" + count.ToString() + "_items"))
            {
                for (int i = 0; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    if (item != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                       "IncreaseVertSpace_" + item.Site.Name))
                            {
                                float sy =
                                    UnitConverter.ConvertSingle(
                                        gridSize.Height, GraphicsUnit.Millimeter, Report.MeasureUnit);

                                if (itemBounds.Y >= primaryBounds.Y)
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            itemBounds.X, itemBounds.Y + sy * System.Math.Abs(dat - i),
                                            itemBounds.Width, itemBounds.Height));
                                else
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            itemBounds.X, itemBounds.Y - sy * System.Math.Abs(dat - i),
                                            itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnDecreaseVertSpaceEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves items vertically toward the primary by the grid-height step per sorted position,
        /// clamped at the primary's Y so that no item crosses it.
        /// </summary>
        private void OnDecreaseVertSpace(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            sorted.Sort(new ReportItemYComparer(Report, ReportPage, DesignerHost));
            int dat = sorted.IndexOf(primaryComponent);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("DecreaseVertSpace_" + count.ToString() + "_items"))
            {
                for (int i = 0; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    if (item != primaryComponent)
                    {
                        ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                        if (itemDesigner != null)
                        {
                            RectangleF itemBounds = itemDesigner.DocumentBounds;
                            using (DesignerTransaction ndt = designerHost.CreateTransaction(
                                       "DecreaseVertSpace_" + item.Site.Name))
                            {
                                float sy =
                                    UnitConverter.ConvertSingle(
                                        gridSize.Height, GraphicsUnit.Millimeter, Report.MeasureUnit);

                                if (itemBounds.Y >= primaryBounds.Y)
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            itemBounds.X, System.Math.Max(primaryBounds.Y, itemBounds.Y - sy * System.Math.Abs(dat - i)),
                                            itemBounds.Width, itemBounds.Height));

                                else
                                    SetBounds(
                                        itemDesigner,
                                        new RectangleF(
                                            itemBounds.X, System.Math.Min(primaryBounds.Y, itemBounds.Y + sy * System.Math.Abs(dat - i)),
                                            itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnConcatVertSpaceEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 1 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Vertical counterpart of OnConcatHorizSpace. Items after the primary in Y order are
        /// stacked under their upper neighbour's bottom edge, and items before it above their lower
        /// neighbour's top edge.
        /// </summary>
        private void OnConcatVertSpace(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 2)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            IComponent primaryComponent = selectionService.PrimarySelection as IComponent;
            if (primaryComponent == null)
                return;

            ReportItemDesigner designer = designerHost.GetDesigner(primaryComponent) as ReportItemDesigner;
            if (designer == null)
                return;

            RectangleF primaryBounds = designer.DocumentBounds;

            List<IComponent> sorted = new List<IComponent>();
            foreach (IComponent component in selectionService.GetSelectedComponents())
                sorted.Add(component);
            sorted.Sort(new ReportItemYComparer(Report, ReportPage, DesignerHost));
            int dat = sorted.IndexOf(primaryComponent);

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("ConcatVertSpace_" + count.ToString() + "_items"))
            {
                for (int i = dat + 1; i < sorted.Count; ++i)
                {
                    IComponent item = sorted[i];
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        ReportItemDesigner previousHost = designerHost.GetDesigner(sorted[i - 1]) as ReportItemDesigner;
                        if (previousHost != null)
                        {
                            RectangleF neighbourBounds = previousHost.DocumentBounds;
                            using (DesignerTransaction ndt =
                                   designerHost.CreateTransaction("ConcatVertSpace_" + item.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner,
                                    new RectangleF(itemBounds.X, neighbourBounds.Bottom, itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                for (int i = dat - 1; i >= 0; --i)
                {
                    IComponent item = sorted[i];
                    ReportItemDesigner itemDesigner = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (itemDesigner != null)
                    {
                        RectangleF itemBounds = itemDesigner.DocumentBounds;
                        ReportItemDesigner previousHost = designerHost.GetDesigner(sorted[i + 1]) as ReportItemDesigner;
                        if (previousHost != null)
                        {
                            RectangleF neighbourBounds = previousHost.DocumentBounds;
                            using (DesignerTransaction ndt =
                                   designerHost.CreateTransaction("ConcatVertSpace_" + item.Site.Name))
                            {
                                SetBounds(
                                    itemDesigner,
                                    new RectangleF(itemBounds.X, neighbourBounds.Top - itemBounds.Height, itemBounds.Width, itemBounds.Height));
                                ndt.Commit();
                            }
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnCenterHorizontallyEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Centres each selected item horizontally within its parent's BoundingBox size: X becomes
        /// half the parent width minus half the item width, so a parent 100 wide and an item 30
        /// wide give X 35. Y and size come from the item's BoundingBox.
        /// </summary>
        private void OnCenterHorizontally(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("CenterHorizontally_" + count.ToString() + "_items"))
            {
                foreach (IComponent item in selectionService.GetSelectedComponents())
                {
                    ReportItemDesigner designer = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (designer != null)
                    {
                        RectangleF comBounds = designer.BoundingBox;

                        using (DesignerTransaction ndt =
                               designerHost.CreateTransaction("CenterHorizontally_" + item.Site.Name))
                        {
                            IComponent parent = designer.Parent;
                            if (parent != null)
                            {
                                ReportItemDesigner parentHost = designerHost.GetDesigner(parent) as ReportItemDesigner;
                                if (parentHost != null)
                                {
                                    RectangleF parentBounds = parentHost.BoundingBox;
                                    // Unlike SetBounds, the rectangle is written straight into
                                    // Location without translating between coordinate spaces, and
                                    // the property name is given literally.
                                    PropertyDescriptor locProp = GetProperty(item, "Location");

                                    if (locProp != null)
                                        locProp.SetValue(
                                            item,
                                            new RectangleF(
                                                parentBounds.Width / 2 - comBounds.Width / 2, comBounds.Y,
                                                comBounds.Width, comBounds.Height));
                                }
                            }

                            ndt.Commit();
                        }
                    }
                }

                dt.Commit();
            }
        }

        private void OnCenterVerticallyEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Vertical counterpart: Y becomes half the parent height minus half the item height, while
        /// X and size stay.
        /// </summary>
        private void OnCenterVertically(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;

            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("CenterVertically_" + count.ToString() + "_items"))
            {
                foreach (IComponent item in selectionService.GetSelectedComponents())
                {
                    ReportItemDesigner designer = designerHost.GetDesigner(item) as ReportItemDesigner;
                    if (designer != null)
                    {
                        RectangleF comBounds = designer.BoundingBox;

                        using (DesignerTransaction ndt =
                               designerHost.CreateTransaction("CenterVertically_" + item.Site.Name))
                        {
                            IComponent parent = designer.Parent;
                            if (parent != null)
                            {
                                ReportItemDesigner parentHost = designerHost.GetDesigner(parent) as ReportItemDesigner;
                                if (parentHost != null)
                                {
                                    RectangleF parentBounds = parentHost.BoundingBox;
                                    PropertyDescriptor locProp = GetProperty(item, "Location");

                                    if (locProp != null)
                                        locProp.SetValue(
                                            item,
                                            new RectangleF(
                                                comBounds.X, parentBounds.Height / 2 - comBounds.Height / 2,
                                                comBounds.Width, comBounds.Height));
                                }
                            }

                            ndt.Commit();
                        }
                    }
                }

                dt.Commit();
            }
        }

        #endregion

        #region Z-Order

        /// <summary>
        /// Z-order status rule: at least one selected ReportItem and nothing else in the selection.
        /// </summary>
        private void OnSendBackwardEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves each selected item one place toward the start of its parent's Items list, stopping
        /// at index 0: in [A, B, C], sending C backward gives [A, C, B]. Items are handled in
        /// selection order, each in its own nested transaction.
        /// </summary>
        private void OnSendBackward(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;
            IComponentChangeService changeService = ComponentChangeService;
            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("SendBackward_" + count.ToString() + "_items"))
            {
                foreach (IComponent item in selectionService.GetSelectedComponents())
                {
                    using (DesignerTransaction ndt = designerHost.CreateTransaction("SendBackward_" + item.Site.Name))
                    {
                        ReportItem reportItem = item as ReportItem;
                        ReportItemDesigner designer = designerHost.GetDesigner(reportItem) as ReportItemDesigner;
                        // continue leaves the using block, so the nested transaction is disposed
                        // uncommitted, which cancels it.
                        if (designer == null)
                            continue;

                        IComponent container = designer.Parent;
                        if (container == null)
                            continue;

                        PropertyDescriptor controlsProp = GetProperty(container, "Items");
                        if (controlsProp == null)
                            continue;

                        List<ReportItem> controls = controlsProp.GetValue(container) as List<ReportItem>;
                        if (controls == null)
                            continue;

                        int cur = controls.IndexOf(reportItem);
                        // The notifications bracket the removal and the insertion, so the
                        // container's Items change is recorded once.
                        changeService.OnComponentChanging(container, null);
                        controls.RemoveAt(cur);
                        controls.Insert(System.Math.Max(cur - 1, 0), reportItem);
                        changeService.OnComponentChanged(container, null, null, null);
                        ndt.Commit();
                    }
                }

                dt.Commit();
            }
        }

        private void OnSendToBackEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves each selected item to index 0 of its parent's Items list; with several items, the
        /// one processed last ends up first.
        /// </summary>
        private void OnSendToBack(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;
            IComponentChangeService changeService = ComponentChangeService;
            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("SendToBack_" + count.ToString() + "_items"))
            {
                foreach (IComponent item in selectionService.GetSelectedComponents())
                {
                    using (DesignerTransaction ndt = designerHost.CreateTransaction("SendToBack_" + item.Site.Name))
                    {
                        ReportItem reportItem = item as ReportItem;
                        ReportItemDesigner designer = designerHost.GetDesigner(reportItem) as ReportItemDesigner;
                        if (designer == null)
                            continue;

                        IComponent container = designer.Parent;
                        if (container == null)
                            continue;

                        PropertyDescriptor controlsProp = GetProperty(container, "Items");
                        if (controlsProp == null)
                            continue;

                        List<ReportItem> controls = controlsProp.GetValue(container) as List<ReportItem>;
                        if (controls == null)
                            continue;

                        int cur = controls.IndexOf(reportItem);
                        changeService.OnComponentChanging(container, null);
                        controls.RemoveAt(cur);
                        controls.Insert(0, reportItem);
                        changeService.OnComponentChanged(container, null, null, null);
                        ndt.Commit();
                    }
                }

                dt.Commit();
            }
        }

        private void OnBringForwardEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Moves each item one place toward the end. After RemoveAt the list is one shorter, so
        /// Min(cur + 1, Count) keeps the last item last. In [A, B, C], bringing B forward removes
        /// it to leave [A, C] and reinserts it at 2, giving [A, C, B].
        /// </summary>
        private void OnBringForward(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;
            IComponentChangeService changeService = ComponentChangeService;
            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("BringForward_" + count.ToString() + "_items"))
            {
                foreach (IComponent item in selectionService.GetSelectedComponents())
                {
                    using (DesignerTransaction ndt =
                           designerHost.CreateTransaction("BringForward : " + item.Site.Name))
                    {
                        ReportItem reportItem = item as ReportItem;
                        ReportItemDesigner designer = designerHost.GetDesigner(reportItem) as ReportItemDesigner;
                        if (designer == null)
                            continue;

                        IComponent container = designer.Parent;
                        if (container == null)
                            continue;

                        PropertyDescriptor controlsProp = GetProperty(container, "Items");
                        if (controlsProp == null)
                            continue;

                        List<ReportItem> controls = controlsProp.GetValue(container) as List<ReportItem>;
                        if (controls == null)
                            continue;

                        int cur = controls.IndexOf(reportItem);
                        changeService.OnComponentChanging(container, null);
                        controls.RemoveAt(cur);
                        controls.Insert(System.Math.Min(cur + 1, controls.Count), reportItem);
                        changeService.OnComponentChanged(container, null, null, null);
                        ndt.Commit();
                    }
                }

                dt.Commit();
            }
        }

        private void OnBringToFrontEvent(Object sender, EventArgs e)
        {
            (sender as MenuCommand).Enabled = CountSelectedItems() > 0 && SelectionHasOnlyItems();
        }

        /// <summary>
        /// Appends each selected item to the end of its parent's Items list; the item processed
        /// last ends up last.
        /// </summary>
        private void OnBringToFront(Object sender, EventArgs e)
        {
            int count = CountSelected();
            if (count < 1)
                return;

            IDesignerHost designerHost = DesignerHost;
            ISelectionService selectionService = SelectionService;
            IComponentChangeService changeService = ComponentChangeService;
            using (DesignerTransaction dt =
                   designerHost.CreateTransaction("BringToFront_" + count.ToString() + "_items"))
            {
                foreach (IComponent item in selectionService.GetSelectedComponents())
                {
                    using (DesignerTransaction ndt =
                           designerHost.CreateTransaction("BringToFront_" + item.Site.Name))
                    {
                        ReportItem reportItem = item as ReportItem;
                        ReportItemDesigner designer = designerHost.GetDesigner(reportItem) as ReportItemDesigner;
                        if (designer == null)
                            continue;

                        IComponent container = designer.Parent;
                        if (container == null)
                            continue;

                        PropertyDescriptor controlsProp = GetProperty(container, "Items");
                        if (controlsProp == null)
                            continue;

                        List<ReportItem> controls = controlsProp.GetValue(container) as List<ReportItem>;
                        if (controls == null)
                            continue;

                        int cur = controls.IndexOf(reportItem);
                        changeService.OnComponentChanging(container, null);
                        controls.RemoveAt(cur);
                        controls.Add(reportItem);
                        changeService.OnComponentChanged(container, null, null, null);
                        ndt.Commit();
                    }
                }

                dt.Commit();
            }
        }

        #endregion

        #region IRootDesigner Members

        /// <summary>
        /// Only the default view technology is offered, and GetView rejects any other.
        /// </summary>
        ViewTechnology[] IRootDesigner.SupportedTechnologies
        {
            get { return new ViewTechnology[] {ViewTechnology.Default}; }
        }

        #endregion

        /// <summary>
        /// Creates the pane once, copies the tray options into it and publishes its view as the
        /// ITransformService service that TransformService reads.
        /// </summary>
        private void SetupViewObject()
        {
            if (designerView == null)
            {
                designerView = new ReportDesignerEditor(this);
                designerView.ShowTrayLargeIcons = showTrayLargeIcons;
                designerView.TrayAutoArrange = trayAutoArrange;
                designerView.TrayHeight = trayHeight;

                IDesignerHost host = DesignerHost;
                // Registering the view as ITransformService lets TransformService and other
                // callers convert between client and document units; Dispose removes it again.
                if (host != null)
                    host.AddService(typeof(ITransformService), designerView.View);

                // View notifications are relayed through this designer's events. Zoom, page-bounds
                // and layout changes also trigger a scroll range update.
                designerView.View.ZoomFactorChanged += new EventHandler(View_ZoomFactorChanged);
                designerView.View.PageBoundsChanged += new EventHandler(View_PageBoundsChanged);
                designerView.View.ScrollChanged += new EventHandler(View_ScrollChanged);
                designerView.View.MeasureUnitChanged += new EventHandler(View_MeasureUnitChanged);

                designerView.View.Layout += new LayoutEventHandler(View_Layout);
            }
        }

        /// <summary>
        /// Creates the view on demand. On every call it then raises ViewCreated and recomputes the
        /// scroll range before returning the same editor instance. Any technology other than
        /// Default throws ArgumentException.
        /// </summary>
        object IRootDesigner.GetView(ViewTechnology technology)
        {
            if (technology != ViewTechnology.Default)
            {
                throw new ArgumentException($"Technology {technology} is not supported.");
            }

            if (designerView == null)
                SetupViewObject();

            OnViewCreated(EventArgs.Empty);
            UpdateScrolling();

            return designerView;
        }

        #region caching

        /// <summary>
        /// Finds a property descriptor by name using two caches keyed by component: dictionaryCache
        /// maps names already found to their descriptors, and propertyCache holds the full
        /// TypeDescriptor collection. Returns null for a null component, when there is no host, or
        /// when the property does not exist, and misses are not remembered.
        /// </summary>
        public PropertyDescriptor GetProperty(object component, string propName)
        {
            if (component == null)
                return null;

            if (DesignerHost == null)
                return null;

            // Try retrieving the dictionary of property descriptors cached for this component
            Hashtable propHash = dictionaryCache[component] as Hashtable;
            if (propHash == null)
            {
                propHash = new Hashtable();
                dictionaryCache.Add(component, propHash);
            }

            PropertyDescriptor desc = propHash[propName] as PropertyDescriptor;
            if (desc != null)
                return desc;

            // Try to retrieve the property descriptors from the properties cache
            PropertyDescriptorCollection props = propertyCache[component] as PropertyDescriptorCollection;
            // The collection is fetched once per component and kept until the component is
            // removed, so properties added afterwards, for example by designer filtering, are not
            // seen.
            if (props == null)
            {
                props = TypeDescriptor.GetProperties(component);
                propertyCache[component] = props;
            }

            if (props == null)
                return null;

            desc = props[propName];
            if (desc == null)
                return null;

            // Cache the property descriptor for future reference
            propHash.Add(propName, desc);

            return desc;
        }

        #endregion

        #region private data

        /// <summary>
        /// True only while OnPasteVerb runs, to suppress the per-component repaints in
        /// ComponentSelected.
        /// </summary>
        private bool pastingComponents;

        /// <summary>
        /// Per component: a Hashtable from property name to each descriptor found so far.
        /// </summary>
        private Hashtable dictionaryCache;
        /// <summary>
        /// Per component: the PropertyDescriptorCollection returned by
        /// TypeDescriptor.GetProperties.
        /// </summary>
        private Hashtable propertyCache;

        private ICollection currentSelection;
        /// <summary>
        /// Commands registered in Initialize and kept for removal in Dispose; null when none were
        /// registered or after Dispose.
        /// </summary>
        private MenuCommand[] designerMenuItems;

        /// <summary>
        /// The editor pane returned from GetView, created once by SetupViewObject and disposed in
        /// Dispose.
        /// </summary>
        ReportDesignerEditor designerView;
        #endregion

        #region IDesignerViewProviderService Members

        /// <summary>
        /// Returns the control inside the editor. designerView is dereferenced without a check, so
        /// this may only be called once the view exists.
        /// </summary>
        System.Windows.Forms.Control IDesignerViewProviderService.GetDesignerView()
        {
            return this.designerView.View;
        }

        #endregion

        /// <summary>
        /// Relays the zoom change and then recomputes the scroll range.
        /// </summary>
        private void View_ZoomFactorChanged(object sender, EventArgs e)
        {
            OnZoomFactorChanged(EventArgs.Empty);
            UpdateScrolling();
        }

        private void View_PageBoundsChanged(object sender, EventArgs e)
        {
            UpdateScrolling();
        }

        /// <summary>
        /// Sets the view's scroll range to the total size reported by the designer of the page
        /// currently shown. If any piece is missing (the property, the list, an in-range page
        /// index, the host or the PageDesigner), the method ends quietly, and an empty size leaves
        /// the scrollbars as they were.
        /// </summary>
        private void UpdateScrolling()
        {
            PropertyDescriptor pagesProp = GetProperty(Component, "Pages");
            if (pagesProp == null)
                return;

            IList<Page> pages = pagesProp.GetValue(Component) as IList<Page>;
            if (pages == null)
                return;

            // Checked here even though the ReportPage setter also checks, because the value may
            // have been stored unchecked during loading, or the page list may have shrunk since.
            if (reportPage < 0 || reportPage >= pages.Count)
                return;

            IComponent page = pages[reportPage];
            if (page == null)
                return;

            IDesignerHost designerHost = DesignerHost;
            if (designerHost == null)
                return;

            PageDesigner pageDesignerHost = designerHost.GetDesigner(page) as PageDesigner;
            if (pageDesignerHost == null)
                return;

            SizeF size = pageDesignerHost.GetTotalSize();
            // SizeF.Empty is 0 by 0, so a page that reports no size does not reset the scroll
            // range.
            if (size != SizeF.Empty)
                designerView.View.UpdateScrollbars(size);
        }

        private void View_ScrollChanged(object sender, EventArgs e)
        {
            OnScrollChanged(EventArgs.Empty);
        }

        private void View_MeasureUnitChanged(object sender, EventArgs e)
        {
            OnMeasureUnitChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Every layout pass of the view recomputes the scroll range.
        /// </summary>
        private void View_Layout(object sender, LayoutEventArgs e)
        {
            UpdateScrolling();
        }

        #region IToolboxUser Members

        /// <summary>
        /// Every toolbox item is accepted.
        /// </summary>
        bool IToolboxUser.GetToolSupported(System.Drawing.Design.ToolboxItem tool)
        {
            return true;
        }

        /// <summary>
        /// The chosen tool is passed to the view's InvokeToolboxItem.
        /// </summary>
        void IToolboxUser.ToolPicked(System.Drawing.Design.ToolboxItem tool)
        {
            designerView.View.InvokeToolboxItem(tool);
        }

        /// <summary>
        /// Lets other classes reach this designer's protected GetService.
        /// </summary>
        public object ExternalGetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        #endregion

        #region PageVerb support

        /// <summary>
        /// Creates a new Page through the host and appends it to the report's Pages inside one
        /// transaction, with change notifications on the report. Returns false when there is no
        /// host or change service or when creation fails, and Dispose then cancels any uncommitted
        /// transaction. Returns true once the page is created, even when no Pages list was found;
        /// in that case the transaction is not committed.
        /// </summary>
        public bool AddPage()
        {
            IDesignerHost designerHost = DesignerHost;
            if (designerHost == null)
                return false;

            IComponentChangeService change = ComponentChangeService;
            if (change == null)
                return false;

            DesignerTransaction dt = designerHost.CreateTransaction("AddReportPage");
            using (dt)
            {
                Page page = designerHost.CreateComponent(typeof(Page)) as Page;
                if (page == null)
                    return false;

                PropertyDescriptor pagesProp = GetProperty(Component, "Pages");
                if (pagesProp != null)
                {
                    IList<Page> pages = pagesProp.GetValue(Component) as IList<Page>;
                    if (pages != null)
                    {
                        // The report is announced as changing before the list edit and as changed
                        // after it, so undo and serialization see the new page.
                        change.OnComponentChanging(Report, null);
                        pages.Add(page);
                        change.OnComponentChanged(Report, null, null, null);
                        dt.Commit();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the page currently shown. It refuses when there is no host, no Pages list, only
        /// one page left, or an index past the end, so this method always leaves a report at least
        /// one page.
        /// </summary>
        public bool RemovePage()
        {
            IDesignerHost designerHost = DesignerHost;
            if (designerHost == null)
                return false;

            PropertyDescriptor pagesProp = GetProperty(Component, "Pages");
            if (pagesProp == null)
                return false;

            IList<Page> pages = pagesProp.GetValue(Component) as IList<Page>;
            if (pages == null)
                return false;

            // With no pages the next check also returns false, because the index is at least 0.
            if (pages.Count == 1)
                return false;

            if (reportPage >= pages.Count)
                return false;

            IComponentChangeService change = ComponentChangeService;
            if (change == null)
                return false;

            DesignerTransaction dt = designerHost.CreateTransaction("DeleteReportPage");
            using (dt)
            {
                change.OnComponentChanging(Report, null);
                // The page's subtree and the page itself are destroyed first, and then the page is
                // taken out of the list.
                RecursivelyDeleteChildren(designerHost, pages[reportPage]);
                pages.RemoveAt(reportPage);
                change.OnComponentChanged(Report, null, null, null);

                // Keeps the shown index in range. With three pages and index 2 shown, removal
                // leaves two pages and the setter moves to 1; with index 0 shown, the index stays
                // 0 and now shows the former second page.
                if (ReportPage > pages.Count - 1)
                    ReportPage = pages.Count - 1;

                dt.Commit();
            }

            return true;
        }

        /// <summary>
        /// Destroys component and everything beneath it, children first. Child items are followed
        /// only when the component's designer is a container, while Content and Footer are followed
        /// whenever they hold a component. Each level is wrapped in changing and changed
        /// notifications.
        /// </summary>
        private void RecursivelyDeleteChildren(IDesignerHost designerHost, IComponent component)
        {
            IComponentChangeService change = ComponentChangeService;
            if (change != null)
                change.OnComponentChanging(component, null);

            ReportItemDesigner designerControlHost = designerHost.GetDesigner(component) as ReportItemDesigner;
            if (designerControlHost != null && designerControlHost.IsContainer)
            {
                PropertyDescriptor controlsProp = GetProperty(component, "Items");
                if (controlsProp != null)
                {
                    foreach (ReportItem item in
                             controlsProp.GetValue(component) as List<ReportItem>)
                        RecursivelyDeleteChildren(designerHost, item);
                }
            }

            // Try to retrieve the Content property
            PropertyDescriptor contentsProp = GetProperty(component, "Content");
            if (contentsProp != null)
            {
                IComponent item = contentsProp.GetValue(component) as IComponent;
                if (item != null)
                    RecursivelyDeleteChildren(designerHost, item);
            }

            // Try to retrieve the Footer property
            PropertyDescriptor footerProp = GetProperty(component, "Footer");
            if (footerProp != null)
            {
                IComponent item = footerProp.GetValue(component) as IComponent;
                if (item != null)
                    RecursivelyDeleteChildren(designerHost, item);
            }

            if (change != null)
                change.OnComponentChanged(component, null, null, null);

            // The component is destroyed last, after its children and after its changed
            // notification.
            designerHost.DestroyComponent(component);
        }

        #endregion

        /// <summary>
        /// Menu command whose status handler runs each time the host reads OleStatus, so Enabled
        /// reflects the selection at the moment the status is queried. The status handler receives
        /// this command as sender.
        /// </summary>
        private class StatusMenuCommand : MenuCommand
        {
            private EventHandler _handler;

            public StatusMenuCommand(EventHandler newhandler, EventHandler execHandler, CommandID id)
                : base(execHandler, id)
            {
                _handler = newhandler;
            }

            public override int OleStatus
            {
                get
                {
                    // The status handler runs first so that base.OleStatus reports the Enabled
                    // value it has just set.
                    if (_handler != null)
                        _handler(this, EventArgs.Empty);
                    return base.OleStatus;
                }
            }
        }

        /// <summary>
        /// Verb with one sub-verb per report page. The list is rebuilt on each read of SubVerbs, so
        /// added or removed pages appear without extra bookkeeping.
        /// </summary>
        private sealed class PageVerb : VerbWithSubVerbs
        {
            private ReportRootDesigner designer;

            public PageVerb(ReportRootDesigner designer, string text, EventHandler handler, CommandID id)
                : base(text, handler, id)
            {
                this.designer = designer;
            }

            public override DesignerVerbCollection SubVerbs
            {
                get
                {
                    // Returns an empty collection when the report has no property under the name
                    // ResourceStrings provides.
                    DesignerVerbCollection verbs = new DesignerVerbCollection();
                    PropertyDescriptor pagesProp =
                        designer.GetProperty(designer.Report, ResourceStrings.GetString(9418));
                    if (pagesProp == null)
                        return verbs;

                    IList<Page> pages = pagesProp.GetValue(designer.Report) as IList<Page>;
                    int index = 0;
                    foreach (Page page in pages)
                    {
                        // The default text is a formatted string containing the zero-based index;
                        // a sited page shows its site name instead.
                        string text = string.Format(ResourceStrings.GetString(9424), index);
                        if (page.Site != null)
                            text = page.Site.Name;

                        DesignerVerb verb = new DesignerVerb(text, new EventHandler(OnPageVerb));
                        verb.Description = ResourceStrings.GetString(9251);
                        // The page, an icon and the index are stored in the verb's property bag.
                        verb.Properties[ResourceStrings.GetString(9242)] = page;
                        verb.Properties[ResourceStrings.GetString(9334)] = Resources.Page;
                        verb.Properties[ResourceStrings.GetString(9285)] = index;
                        // Checked marks the page currently shown.
                        verb.Checked = designer.ReportPage == index;
                        verbs.Add(verb);
                        index++;
                    }

                    return verbs;
                }
            }

            /// <summary>
            /// Switches the shown page when a sub-verb is chosen. The bag entry read first must be
            /// a Page; if the index entry is present, the ReportPage setter applies it with its
            /// usual range checks.
            /// </summary>
            private void OnPageVerb(object sender, EventArgs e)
            {
                DesignerVerb verb = sender as DesignerVerb;
                if (verb == null)
                    return;

                if (!(verb.Properties[ResourceStrings.GetString(9302)] is Page))
                    return;

                if (verb.Properties.Contains(ResourceStrings.GetString(9647)))
                    designer.ReportPage = (int) verb.Properties[ResourceStrings.GetString(9647)];
            }
        }
    }
}
