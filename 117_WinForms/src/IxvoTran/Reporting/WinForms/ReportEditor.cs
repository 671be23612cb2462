/*
 * Hosts a report designer inside a user control. A design surface supplies selection,
 * menu-command, toolbox, naming, serialization and undo services, and drives a design tab, a
 * property grid, a component drop-down, a toolbox list and a preview tab. The constructor
 * registers the services and handlers, then calls NewReport, which resets the surface, creates the
 * root PageSetupReport through LoadReport and re-adds every remembered data source with undo
 * turned off. Designer events flow back into the panels and set the dirty flag, and a component
 * change also marks the report for a rerun. The dataSourceData map is shared by the data-source
 * methods, the removal handler and the report's name callbacks, so names written on save can be
 * matched again on load.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.WinForms
{
    /// <summary>
    /// Represents a control that can create and edit IxvoTran.Reporting reports.
    /// </summary>
    [Designer(typeof(ReportEditorDesigner))]
    [Description("Represents a control that can create and edit IxvoTran.Reporting reports.")]
    [ToolboxBitmap(typeof(ReportEditor), "ReportEditor")]
    public class ReportEditor : UserControl
    {
        /// <summary>
        /// The surface that owns the report's components and supplies every designer service;
        /// GetService forwards to it.
        /// </summary>
        private DesignSurface designerHost;
        /// <summary>
        /// The root component of the current document, or null after CloseReport; it is assigned
        /// only through the Report property so the serialization callbacks follow it.
        /// </summary>
        private PageSetupReport report;
        /// <summary>
        /// The root designer's view; it is placed in the design tab and is where IsDesignerFocused
        /// starts its walk.
        /// </summary>
        private Control designView;
        private SelectionService selectionService;
        private MenuCommandService menuCommandService;
        private ToolboxService toolboxService;
        /// <summary>
        /// Turned off while documents load and data sources are added, so that those steps never
        /// enter the undo history.
        /// </summary>
        private UndoHistory undoEngine;
        /// <summary>
        /// Created on the first registration; it holds at most one listener per CommandID, and a
        /// later registration replaces an earlier one.
        /// </summary>
        private Dictionary<CommandID, ICommandListener> commandListeners;
        /// <summary>
        /// True only inside AddDataSource, so the component-added handler does not count the
        /// data-source component as an edit.
        /// </summary>
        private bool addingDataSources;
        /// <summary>
        /// Maps each caller-supplied data source object to the component that stands for it on the
        /// surface, any BindingSource wrapper made for it, and its site name.
        /// </summary>
        private Dictionary<object, ComponentInfo> dataSourceData;
        /// <summary>
        /// Set while the drop-down is synced from the selection service, so the drop-down's change
        /// handler does not push the same selection back.
        /// </summary>
        private bool updatingComponentList;
        /// <summary>
        /// Armed by a mouse press in the toolbox list and cleared when a drag starts or the button
        /// is released.
        /// </summary>
        private bool toolListDrag;
        private System.Drawing.Point toolListDragStart;
        /// <summary>
        /// While true, preview requests only set previewUpdatePending, so ResumePreviewUpdate can
        /// run them once.
        /// </summary>
        private bool previewUpdateSuspended;
        private bool previewUpdatePending;
        private bool isReportDirty;
        /// <summary>
        /// True once report.Run has been called for the current state; a component change or a
        /// report swap clears it so RunReport runs again.
        /// </summary>
        private bool reportIsUpdated;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer toolSplit;
        private System.Windows.Forms.SplitContainer propSplit;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.Label propertyGridSpacer;
        private System.Windows.Forms.ComboBox componentList;
        private System.Windows.Forms.Label componentListSpacer;
        private System.Windows.Forms.Panel propHeaderPanel;
        private System.Windows.Forms.Button propSplitHideButton;
        private System.Windows.Forms.Label propHeaderLabel;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage designTab;
        private System.Windows.Forms.TabPage previewTab;
        private ReportViewer preview;
        private System.Windows.Forms.ListBox toolList;
        private System.Windows.Forms.Label toolListSpacer;
        private System.Windows.Forms.Panel toolHeaderPanel;
        private System.Windows.Forms.Button toolSplitHideButton;
        private System.Windows.Forms.Label toolHeaderLabel;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem resetMenuItem;
        private System.Windows.Forms.ToolStripSeparator contextMenuSeparator;
        private System.Windows.Forms.ToolStripMenuItem commandsVisibleIfAvailableMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpVisibleMenuItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportEditor"/> class.
        /// </summary>
        public ReportEditor()
        {
            // Runs first because the code below uses propertyGrid and toolList.
            InitializeComponent();

            dataSourceData = new Dictionary<object, ComponentInfo>();

            designerHost = new DesignSurface();
            selectionService = new SelectionService(designerHost);
            menuCommandService = new MenuCommandService(designerHost);
            toolboxService = new ToolboxService();

            // setup services
            designerHost.AddService(typeof(ISelectionService), selectionService);
            designerHost.AddService(typeof(ITypeDescriptorFilterService), new TypeDescriptorFilterService(designerHost));
            designerHost.AddService(typeof(System.Windows.Forms.Design.IUIService), new DesignerUIService(designerHost, this));
            designerHost.AddService(typeof(IMenuCommandService), menuCommandService);
            designerHost.AddService(typeof(INameCreationService), new NameCreationService());
            designerHost.AddService(typeof(IToolboxService), toolboxService);
            designerHost.AddService(typeof(ComponentSerializationService), new CodeDomComponentSerializationService(designerHost));

            // The undo engine is given the surface and then registered as its UndoEngine service.
            undoEngine = new UndoHistory(designerHost);
            designerHost.AddService(typeof(UndoEngine), undoEngine);
            
            // hook up event handlers
            selectionService.SelectionChanged += this.SelectionService_SelectionChanged;

            // These four handlers keep the drop-down, the dirty flag and the preview in step with
            // the surface.
            designerHost.ComponentAdded += DesignerHost_ComponentAdded;
            designerHost.ComponentRemoved += DesignerHost_ComponentRemoved;
            designerHost.ComponentRename += DesignerHost_ComponentRenamed;
            designerHost.ComponentChanged += DesignerHost_ComponentChanged;

            menuCommandService.MenuCommandsChanged += this.MenuCommandService_MenuCommandsChanged;

            toolboxService.ItemAdded += ToolboxService_ItemAdded;
            toolboxService.ItemRemoved += ToolboxService_ItemRemoved;
            toolboxService.SelectedItemChanged += ToolboxService_SelectedItemChanged;

            // enforce PropertyGrid to use the IServiceProvider
            PropertyInfo pi = propertyGrid.GetType().GetProperty("ServiceProvider", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(propertyGrid, designerHost, null);

            // Designer commands route to these handlers; the public Undo and Redo methods invoke
            // the same two commands.
            menuCommandService.AddCommand(new MenuCommand(HandlePropertiesWindow, StandardCommands.PropertiesWindow));
            menuCommandService.AddCommand(new MenuCommand(HandleToolboxWindow, MenuCommands.ToolboxWindow));
            menuCommandService.AddCommand(new MenuCommand(HandleUndo, StandardCommands.Undo));
            menuCommandService.AddCommand(new MenuCommand(HandleRedo, StandardCommands.Redo));
            
            // A ViewCode command already in the service is reused, so the same ID is not added
            // twice; either way the command is hidden.
            MenuCommand viewCode = menuCommandService.FindCommand(StandardCommands.ViewCode);
            if (viewCode == null)
            {
                viewCode = new MenuCommand(HandleViewCode, StandardCommands.ViewCode);
                menuCommandService.AddCommand(viewCode);
            }
            viewCode.Visible = false;

            // fill toolbox items
            toolList.BackColor = SystemColors.Control;
            // DisplayMember names the ToolboxItem property used as the item text; the owner-draw
            // handler also draws DisplayName.
            toolList.DisplayMember = "DisplayName";
            foreach (ToolboxItem item in toolboxService.Items)
            {
                toolList.Items.Add(item);
            }
            // Setting the selection raises toolList_SelectedIndexChanged, which passes the chosen
            // item back to the toolbox service.
            if (toolboxService.GetSelectedToolboxItem() != null)
            {
                toolList.SelectedItem = toolboxService.GetSelectedToolboxItem();
            }
            else
            {
                toolList.SelectedIndex = 0;
            }

            // Called last because it relies on every service and handler registered above.
            NewReport();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // The undo engine is disposed and the report unloaded before the handlers attached
                // in the constructor are detached below.
                undoEngine.Dispose();
                UnloadReport();

                selectionService.SelectionChanged -= this.SelectionService_SelectionChanged;

                designerHost.ComponentAdded -= DesignerHost_ComponentAdded;
                designerHost.ComponentRemoved -= DesignerHost_ComponentRemoved;
                designerHost.ComponentRename -= DesignerHost_ComponentRenamed;
                designerHost.ComponentChanged -= DesignerHost_ComponentChanged;

                menuCommandService.MenuCommandsChanged -= this.MenuCommandService_MenuCommandsChanged;

                toolboxService.ItemAdded -= ToolboxService_ItemAdded;
                toolboxService.ItemRemoved -= ToolboxService_ItemRemoved;
                toolboxService.SelectedItemChanged -= ToolboxService_SelectedItemChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Processes keyboard commands.
        /// </summary>
        /// <param name="msg">The message to process.</param>
        /// <param name="keyData">The command key to process.</param>
        /// <returns>True if the key data was processed; false otherwise.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking with KeyCode drops the modifier bits, so Shift+Escape and Ctrl+Escape are
            // treated like Escape.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Escape:
                    // With focus in the design view, Escape first drops the chosen toolbox tool;
                    // if no tool is chosen, the key goes on to the base handler.
                    if (IsDesignerFocused)
                    {
                        if (toolboxService.GetSelectedToolboxItem(designerHost) != null)
                        {
                            toolboxService.SetSelectedToolboxItem(null);
                            return true;
                        }
                    }
                    else
                    {
                        // Outside the designer, Escape moves focus back to the design view, except
                        // when the deepest focused control is a TextBox, which keeps the key.
                        Control ctrl = GetActiveControl(this);
                        if (!(ctrl is System.Windows.Forms.TextBox))
                        {
                            IxvoTran.Reporting.Design.IDesignerViewProviderService idvps = GetService<IxvoTran.Reporting.Design.IDesignerViewProviderService>();
                            if (idvps != null)
                                idvps.GetDesignerView().Focus();
                            // The key counts as handled even when no view provider service exists.
                            return true;
                        }
                    }
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Resets the editor to its initial state.
        /// </summary>
        public void NewReport()
        {
            // Undo stays off while the surface is reset and the root component and data sources
            // are recreated, so none of that can be undone.
            undoEngine.Enabled = false;

            // reset editor
            designerHost.Reset();

            LoadReport();

            designerHost.BeginLoad();

            undoEngine.Enabled = true;

            IsReportDirty = false;
            // The history is cleared after loading, so the first Undo cannot step back into an
            // earlier document.
            undoEngine.ClearHistory();
            // This reruns the report only if the preview tab is showing; otherwise it returns
            // false.
            UpdatePreview();

            // Sends each listener the command states for the fresh document.
            OnSelectedComponentsChanged();
        }

        /// <summary>
        /// Closes the current document without creating a new one.
        /// </summary>
        public void CloseReport()
        {
            // With no report open, none of the resets below run.
            if (report == null)
                return;

            undoEngine.Enabled = false;

            // This leaves report null, so later SaveReport and RunReport calls return at once.
            UnloadReport();

            undoEngine.Enabled = true;

            IsReportDirty = false;
            undoEngine.ClearHistory();
            UpdatePreview();
        }

        /// <summary>
        /// Loads a report from the specified file.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void OpenReport(string fileName)
        {
            undoEngine.Enabled = false;

            // reset editor
            designerHost.Reset();

            // LoadReport re-adds the remembered data sources before the XML is read, so
            // DeserializeDataSource can match names in the file against dataSourceData.
            LoadReport();

            report.LoadFromXml(fileName);

            designerHost.BeginLoad();

            undoEngine.Enabled = true;

            IsReportDirty = false;
            undoEngine.ClearHistory();
            UpdatePreview();

            OnSelectedComponentsChanged();
        }

        private void UnloadReport()
        {
            // unload report
            designerHost.EndLoad();

            // Going through the property detaches the serialization callbacks, clears the
            // preview's report and resets the dirty and run flags.
            Report = null;
        }

        private void LoadReport()
        {
            // Ends the current load and drops the old report before the new root is created.
            UnloadReport();

            // create report component
            Report = designerHost.CreateComponent(typeof(PageSetupReport), "Report") as PageSetupReport;

            IRootDesigner designer = designerHost.GetDesigner(report) as IRootDesigner;
            designView = designer.GetView(ViewTechnology.Default) as Control;
            // A view that is not a Control is not shown, and designView stays null.
            if (designView != null)
            {
                designView.Dock = DockStyle.Fill;
                designView.Padding = new Padding(0, 0, 2, 2);
                designTab.Controls.Add(designView);
            }
            // reload data sources

            List<ComponentInfo> items = new List<ComponentInfo>(dataSourceData.Values);
            dataSourceData.Clear();
            foreach (ComponentInfo dsd in items)
            {
                AddDataSource(dsd.DataSource, dsd.Name);
            }
        }

        /// <summary>
        /// Saves the currently loaded report to the specified file.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void SaveReport(string fileName)
        {
            if (this.report == null)
                return;

            // Only a save clears the dirty flag; with no report the method returns before writing.
            report.SaveToXml(fileName);

            IsReportDirty = false;
        }

        /// <summary>
        /// Returns the report designer service of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the service.</typeparam>
        /// <returns>The report designer service of the specified type.</returns>
        public T GetService<T>()
        {
            // If the service is missing, a reference type T gives null, but for a value type T the
            // cast of null throws.
            return (T)designerHost.GetService(typeof(T));
        }

        /// <summary>
        /// Adds the specified data source to the current document.
        /// </summary>
        /// <param name="dataSource">The data source object to add.</param>
        /// <returns>The component to serve as a data source for the report.</returns>
        public IComponent AddDataSource(object dataSource)
        {
            return AddDataSource(dataSource, null);
        }

        /// <summary>
        /// Adds the specified data source to the current document.
        /// </summary>
        /// <param name="dataSource">The data source object to add.</param>
        /// <param name="name">The optional name of the data source.</param>
        /// <returns>The component to serve as a data source for the report.</returns>
        public IComponent AddDataSource(object dataSource, string name)
        {
            if (dataSource == null)
                throw new ArgumentNullException("dataSource");

            // The previous undo state is restored at the end, so a call made while undo is already
            // off, as from LoadReport, leaves it off.
            bool oldUndoState = undoEngine.Enabled;
            addingDataSources = true;
            undoEngine.Enabled = false;

            // clear old link
            ComponentInfo data;
            // Adding the same object again replaces its entry, and any BindingSource made for it
            // earlier is destroyed first.
            if (dataSourceData.TryGetValue(dataSource, out data))
            {
                if (data.BindingSource != null)
                    designerHost.DestroyComponent(data.BindingSource);

                dataSourceData.Remove(dataSource);
            }

            // create component
            data = new ComponentInfo();
            data.DataSource = dataSource;

            // An object that is not a component is wrapped in a new BindingSource component; a
            // component is added to the surface directly under the given name.
            IComponent component = dataSource as IComponent;
            if (component == null)
            {
                BindingSource binding = designerHost.CreateComponent(typeof(BindingSource), name) as BindingSource;
                binding.DataSource = dataSource;

                data.BindingSource = binding;
                data.Component = binding;
                // The name is read back from the site because the name argument may be null.
                data.Name = binding.Site.Name;
            }
            else
            {
                designerHost.Add(component, name);

                data.Component = component;
                data.Name = component.Site.Name;
            }

            dataSourceData.Add(dataSource, data);

            undoEngine.Enabled = oldUndoState;
            addingDataSources = false;

            // Callers bind the report to this component, not to the object they passed in.
            return data.Component;
        }

        /// <summary>
        /// Removes the specified data source from the current document.
        /// </summary>
        /// <param name="dataSource">The data source object to remove.</param>
        public void RemoveDataSource(object dataSource)
        {
            ComponentInfo data;
            // Unknown objects are ignored. A wrapper made by AddDataSource is destroyed, while a
            // caller-supplied component is passed to Remove instead.
            if (dataSourceData.TryGetValue(dataSource, out data))
            {
                if (data.BindingSource != null)
                    designerHost.DestroyComponent(data.BindingSource);
                else
                    designerHost.Remove(data.Component);

                // The removal handler may already have dropped this entry, in which case Remove
                // just returns false.
                dataSourceData.Remove(dataSource);
            }
        }

        /// <summary>
        /// Reverses the most recent activity performed on the report.
        /// </summary>
        public void Undo()
        {
            // Runs HandleUndo through the Undo command registered in the constructor.
            this.InvokeCommand(StandardCommands.Undo);
        }

        /// <summary>
        /// Re-applies an activity that was reversed using the Undo command.
        /// </summary>
        public void Redo()
        {
            this.InvokeCommand(StandardCommands.Redo);
        }

        /// <summary>
        /// Registers a command to be updated by the specified command listener.
        /// </summary>
        /// <param name="id">The identifier of the command to register.</param>
        /// <param name="listener">The listener that updates the registered command.</param>
        public void RegisterCommandListener(CommandID id, ICommandListener listener)
        {
            // If the command exists, the listener gets its current Enabled and Visible state at
            // once; otherwise it waits for the next command change or selection change.
            MenuCommand cmd = menuCommandService.FindCommand(id);
            if (cmd != null)
            {
                _ = cmd.OleStatus;
                listener.UpdateState(cmd.Enabled, cmd.Visible);
            }

            if (commandListeners == null)
                commandListeners = new Dictionary<CommandID, ICommandListener>();

            commandListeners[id] = listener;
        }

        /// <summary>
        /// Unregisters the specified command.
        /// </summary>
        /// <param name="id">The identifier of the command to unregister.</param>
        public void UnregisterCommandListener(CommandID id)
        {
            if (commandListeners != null)
                commandListeners.Remove(id);
        }

        /// <summary>
        /// Causes the automatic update of the preview window to be disabled.
        /// </summary>
        public void SuspendPreviewUpdate()
        {
            previewUpdateSuspended = true;
        }

        /// <summary>
        /// Causes the automatic update of the preview window to be enabled.
        /// </summary>
        public void ResumePreviewUpdate()
        {
            previewUpdateSuspended = false;
            // Only one run is replayed, however many updates were asked for while suspended.
            // UpdatePreview runs before the flag is cleared, and with suspension off it cannot set
            // the flag again.
            if (previewUpdatePending)
            {
                UpdatePreview();
                previewUpdatePending = false;
            }
        }

        /// <summary>
        /// Runs the report to update the results in the preview tab.
        /// </summary>
        /// <returns>True if the report is run; false if the update process is deferred.</returns> 
        public bool UpdatePreview()
        {
            // While suspended, the request is remembered so that ResumePreviewUpdate can replay
            // it.
            if (previewUpdateSuspended)
            {
                previewUpdatePending = true;
                return false;
            }

            // With the design tab showing, nothing runs and nothing is remembered;
            // tabControl_Selecting asks for the run when the preview tab is chosen.
            if (tabControl.SelectedTab != previewTab)
                return false;

            if (report != null)
            {
                // The page layout is copied before every run, so paper and margin edits show up in
                // the preview.
                preview.PaperSize = report.PaperSize;
                preview.Margins = report.PageMargins;
            }

            OnPreviewUpdating(EventArgs.Empty);

            // RunReport does nothing if the report already ran since the last change, so going
            // back to the preview without edits raises both events without a rerun.
            RunReport();

            OnPreviewUpdated(EventArgs.Empty);

            return true;
        }

        /// <summary>
        /// Runs the report to update the results in the preview tab.
        /// </summary>
        public void RunReport()
        {
            if (report == null || reportIsUpdated)
                return;

            report.Run();
            reportIsUpdated = true;
        }

        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            // The selected components are copied into an array for the grid; with several
            // selected, the grid shows the properties they share.
            this.propertyGrid.SelectedObjects = new ArrayList(selectionService.GetSelectedComponents()).ToArray();
            this.UpdateComponentSelectionList();
            this.OnSelectedComponentsChanged();
        }

        /// <summary>
        /// Updates the state of the commands based on current activity.
        /// </summary>
        void OnSelectedComponentsChanged()
        {
            // Each registered command is looked up again and its current Enabled and Visible state
            // is sent to its listener; listeners whose command is not registered are skipped.
            if (commandListeners != null)
            {
                foreach (CommandID id in commandListeners.Keys)
                {
                    ICommandListener listener = commandListeners[id];
                    MenuCommand cmd = menuCommandService.FindCommand(id);
                    if (cmd != null)
                    {
                        _ = cmd.OleStatus;
                        listener.UpdateState(cmd.Enabled, cmd.Visible);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to execute the specified command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>True if the command was executed.</returns>
        public bool InvokeCommand(CommandID command)
        {
            return menuCommandService.GlobalInvoke(command);
        }

        private void DesignerHost_ComponentAdded(object sender, ComponentEventArgs e)
        {
            // Every added component gets a drop-down entry, the root report and data-source
            // components included.
            componentList.Items.Add(e.Component);
            this.UpdateComponentSelectionList();

            // Additions during loading never set the flag, and neither do those made by
            // AddDataSource after loading; any other addition does, such as a control dropped onto
            // the report.
            bool reportChanged = true;
            if (!designerHost.Loading && addingDataSources)
                reportChanged = false;

            if (!designerHost.Loading && reportChanged)
            {
                IsReportDirty = true;
            }
        }

        private void DesignerHost_ComponentRemoved(object sender, ComponentEventArgs e)
        {
            componentList.Items.Remove(e.Component);
            this.UpdateComponentSelectionList();

            bool reportChanged = true;
            // If the removed component stands for a data source, its entry is dropped and the
            // removal does not count as an edit.
            if (!designerHost.Loading && dataSourceData != null)
            {
                foreach (KeyValuePair<object, ComponentInfo> dataSource in dataSourceData)
                {
                    if (dataSource.Value.Component == e.Component)
                    {
                        dataSourceData.Remove(dataSource.Key);
                        reportChanged = false;
                        // Breaking right after Remove ends the enumeration before the changed
                        // dictionary is advanced.
                        break;
                    }
                }
            }

            if (!designerHost.Loading && reportChanged)
            {
                IsReportDirty = true;
            }
        }

        private void DesignerHost_ComponentRenamed(object sender, ComponentRenameEventArgs e)
        {
            // The drop-down is repainted so its owner-drawn rows show the new site name.
            componentList.Invalidate();

            if (!designerHost.Loading)
            {
                IsReportDirty = true;
            }
        }

        private void DesignerHost_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            bool reportChanged = true;
            // A change to the design-time-only member named PaperSize does not count as an edit;
            // any other member, or a change with no member, sets the flag after loading.
            if (e.Member != null && e.Member.DesignTimeOnly)
            {
                if (e.Member.Name == "PaperSize")
                    reportChanged = false;
            }

            if (!designerHost.Loading && reportChanged)
            {
                IsReportDirty = true;
            }

            // Even during loading and for PaperSize, the cached run is invalidated and a preview
            // refresh is requested.
            reportIsUpdated = false;
            UpdatePreview();
        }

        private void MenuCommandService_MenuCommandsChanged(object sender, MenuCommandsChangedEventArgs e)
        {
            // Only CommandChanged notices are passed on, and only to the listener registered for
            // that command's ID; additions and removals are ignored.
            if (e.ChangeType == MenuCommandsChangedType.CommandChanged)
            {
                if (e.Command != null)
                {
                    if (commandListeners != null)
                    {
                        ICommandListener listener = null;
                        if (commandListeners.TryGetValue(e.Command.CommandID, out listener))
                        {
                            listener.UpdateState(e.Command.Enabled, e.Command.Visible);
                        }
                    }
                }
            }
        }

        private void ToolboxService_ItemAdded(object sender, ToolboxItemEventArgs e)
        {
            // The list mirrors the toolbox service's items as they are added and removed.
            toolList.Items.Add(e.Item);
        }

        private void ToolboxService_ItemRemoved(object sender, ToolboxItemEventArgs e)
        {
            toolList.Items.Remove(e.Item);
        }

        private void ToolboxService_SelectedItemChanged(object sender, ToolboxItemEventArgs e)
        {
            // Clearing the tool selection, as Escape does, selects the first list entry; when the
            // index changes, toolList_SelectedIndexChanged passes that entry back to the toolbox
            // service.
            if (e.Item != null)
            {
                toolList.SelectedItem = e.Item;
            }
            else
            {
                toolList.SelectedIndex = 0;
            }
        }

        private void HandlePropertiesWindow(object sender, EventArgs args)
        {
            // A collapsed panel hides the grid, so it is reopened before focus is moved.
            propSplit.Panel1Collapsed = false;

            propertyGrid.Focus();
        }

        private void HandleToolboxWindow(object sender, EventArgs args)
        {
            toolSplit.Panel2Collapsed = false;

            toolList.Focus();
        }

        private void HandleUndo(object sender, EventArgs args)
        {
            // Called through the Undo command registered in the constructor.
            undoEngine.UndoLast();
        }

        private void HandleRedo(object sender, EventArgs args)
        {
            undoEngine.RedoLast();
        }

        private void HandleViewCode(object sender, EventArgs e)
        { 
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            bool resetEnabled = true;

            // Reset is enabled only when a property row is selected and every selected object can
            // reset it. For example, with two components selected and one of them at its default,
            // Reset is disabled. With a row selected but no objects, the loop does not run and
            // Reset stays enabled.
            if (propertyGrid.SelectedGridItem != null && propertyGrid.SelectedGridItem.PropertyDescriptor != null)
            {
                foreach (object item in propertyGrid.SelectedObjects)
                {
                    resetEnabled = resetEnabled && propertyGrid.SelectedGridItem.PropertyDescriptor.CanResetValue(item);
                }
            }
            else
                resetEnabled = false;

            resetMenuItem.Enabled = resetEnabled;
            // The check marks are refreshed from the grid's settings each time the menu opens.
            commandsVisibleIfAvailableMenuItem.Checked = propertyGrid.CommandsVisibleIfAvailable;
            helpVisibleMenuItem.Checked = propertyGrid.HelpVisible;
        }

        private void OnResetClick(object sender, EventArgs e)
        {
            if (propertyGrid.SelectedGridItem == null)
                return;

            // Rows with no property descriptor are skipped; otherwise each selected object is
            // reset on its own.
            if (propertyGrid.SelectedGridItem.PropertyDescriptor != null)
            {
                foreach (object component in propertyGrid.SelectedObjects)
                {
                    propertyGrid.SelectedGridItem.PropertyDescriptor.ResetValue(component);
                }
            }
        }

        private void OnCVIAToggle(object sender, EventArgs e)
        {
            propertyGrid.CommandsVisibleIfAvailable = !propertyGrid.CommandsVisibleIfAvailable;
        }

        private void OnHelpToggle(object sender, EventArgs e)
        {
            propertyGrid.HelpVisible = !propertyGrid.HelpVisible;
        }

        private void componentList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips changes made by UpdateComponentSelectionList; otherwise syncing the drop-down
            // would push the selection back into the selection service.
            if (updatingComponentList)
                return;

            if (componentList.SelectedItem != null)
            {
                // Replace makes the picked component the only selection; a cleared drop-down
                // clears the selection.
                selectionService.SetSelectedComponents(new Object[] { componentList.SelectedItem }, SelectionTypes.Replace);
            }
            else
            {
                selectionService.SetSelectedComponents(null);
            }
        }

        private void componentList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 arrives when there is no item to draw, and nothing is drawn.
            if (e.Index == -1)
                return;

            // An entry that is not a component is drawn as "<Unknown>".
            IComponent component = componentList.Items[e.Index] as IComponent;
            
            e.DrawBackground();
            e.DrawFocusRectangle();

            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;

            Brush brush = new SolidBrush(e.ForeColor);
            Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

            rect.X += 2;
            rect.Width -= 2;

            if (component == null)	// if component has been deleted
            {
                e.Graphics.DrawString("<Unknown>", e.Font, brush, rect, stringFormat);

                brush.Dispose();
                stringFormat.Dispose();
                return;
            }

            // An unsited component draws an empty name.
            string name = component.Site != null ? component.Site.Name : "";
            string type = component.GetType().FullName;

            // For the root report, the base type's full name is shown instead of PageSetupReport's
            // own name.
            if (component is PageSetupReport)
            {
                type = component.GetType().BaseType.FullName;
            }

            // draw bold name
            Font boldFont = new Font(e.Font, FontStyle.Bold);
            SizeF nameSize = e.Graphics.MeasureString(name, boldFont);
            e.Graphics.DrawString(name, boldFont, brush, rect, stringFormat);

            // The type text starts 5 pixels after the bold name, whose width is rounded up. For
            // example, a name 37.2 pixels wide moves X by 43 and shrinks the width by 38.
            rect.X += (int)Math.Ceiling(nameSize.Width) + 5;
            rect.Width -= (int)Math.Ceiling(nameSize.Width);

            // draw type
            e.Graphics.DrawString(type, e.Font, brush, rect, stringFormat);

            boldFont.Dispose();
            brush.Dispose();
            stringFormat.Dispose();
        }

        private void UpdateComponentSelectionList()
        {
            updatingComponentList = true;

            // The drop-down shows a component only when exactly one is selected; none or several
            // clear it, as when three controls are box-selected.
            if (selectionService.SelectionCount == 1)
            {
                componentList.SelectedItem = selectionService.PrimarySelection;
            }
            else
            {
                componentList.SelectedItem = null;
            }

            updatingComponentList = false;
        }

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // During Selecting, SelectedTab is still the old tab, so a direct call would fail
            // UpdatePreview's preview-tab check; BeginInvoke defers the call until after the
            // switch.
            if (e.TabPage == previewTab)
            {
                BeginInvoke(new MethodInvoker(delegate { UpdatePreview(); }));
            }
        }

        private void toolList_MouseDown(object sender, MouseEventArgs e)
        {
            // Every press arms a drag and records where it began.
            toolListDrag = true;
            toolListDragStart = new System.Drawing.Point(e.X, e.Y);
        }

        private void toolList_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts once the pointer has moved more than 5 pixels in X plus Y. From
            // (10,10), moving to (13,13) gives 6 and starts a drag, while (12,12) gives 4 and does
            // not.
            if (toolListDrag && toolList.SelectedItem != null && 
                (Math.Abs(e.X - toolListDragStart.X) + Math.Abs(e.Y - toolListDragStart.Y)) > 5)
            {
                toolListDrag = false;
                // The drag is disarmed so one press starts one drag, and the toolbox service is
                // set to the dragged item so both agree on the tool being dropped.
                UpdateToolboxSelection();

                DoDragDrop(toolList.SelectedItem, DragDropEffects.Copy | DragDropEffects.Move);
            }
            else
            {
                // When no drag starts, the tooltip follows the hovered item; the cursor is
                // converted to list coordinates, and -1 means no item is under it.
                int tooltipIndex = toolList.IndexFromPoint(toolList.PointToClient(Cursor.Position));
                if (tooltipIndex != -1)
                {
                    ToolboxItem item = toolList.Items[tooltipIndex] as ToolboxItem;
                    string toolTip = item.DisplayName + " - " + item.Description;
                    // The tooltip is reset only when its text differs, so moving within one item
                    // leaves it alone.
                    if (this.toolTips.GetToolTip(toolList) != toolTip)
                    {
                        toolTips.SetToolTip(toolList, "");
                        toolTips.SetToolTip(toolList, toolTip);
                    }
                }
            }
        }

        private void toolList_MouseUp(object sender, MouseEventArgs e)
        {
            // A release without a drag disarms it, so a later move with no button held starts
            // nothing.
            toolListDrag = false;
        }

        private void toolList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateToolboxSelection();
        }

        private void UpdateToolboxSelection()
        {
            toolboxService.SetSelectedToolboxItem(toolList.SelectedItem as ToolboxItem);
        }

        private void toolList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Out-of-range indices and items that are not ToolboxItem are not drawn.
            if (e.Index < 0 || e.Index >= toolList.Items.Count)
                return;

            ToolboxItem toolItem = toolList.Items[e.Index] as ToolboxItem;
            if (toolItem == null)
                return;
            // Whether a row is selected comes from the list's SelectedIndex, not from the draw
            // state.
            bool isSelected = (toolList.SelectedIndex == e.Index);
            Pen pen = new Pen(e.BackColor, 0);

            // Selected rows blend only 25% of the item back colour into the list background; other
            // rows use it unblended.
            Brush brush = new SolidBrush(AlterItemBackColor(e.BackColor, toolList.BackColor, isSelected ? 0.25f : 1f));
            e.Graphics.FillRectangle(brush, e.Bounds);
            e.Graphics.DrawRectangle(pen, e.Bounds.X, e.Bounds.Y, 
                e.Bounds.Width - 1, e.Bounds.Height - 1);

            brush.Dispose();
            pen.Dispose();

            e.DrawFocusRectangle();

            Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            rect.X += 2;
            rect.Width -= 2;

            if (toolItem.Bitmap != null)
            {
                // The 16x16 icon sits 2 pixels below the top of the 20-pixel row, and the text
                // starts 20 pixels further right.
                e.Graphics.DrawImage(toolItem.Bitmap, new Rectangle(rect.X, rect.Y + 2, 16, 16));
            }

            rect.X += 20;
            rect.Width -= 20;

            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;

            brush = new SolidBrush(SystemColors.WindowText);

            e.Graphics.DrawString(toolItem.DisplayName, e.Font, brush, rect, stringFormat);

            brush.Dispose();
            stringFormat.Dispose();
        }

        private static Color AlterItemBackColor(Color col, Color backGround, float ratio)
        { 
            // Each channel is a linear blend: ratio 1 returns col and ratio 0 returns backGround.
            // For example, ratio 0.25 with col R 0 and backGround R 240 gives 0*0.25+240*0.75=180.
            // The three-argument FromArgb sets alpha to 255.
            return Color.FromArgb(
                Clamp((int)(col.R * ratio + backGround.R * (1 - ratio)), 0, 255),
                Clamp((int)(col.G * ratio + backGround.G * (1 - ratio)), 0, 255),
                Clamp((int)(col.B * ratio + backGround.B * (1 - ratio)), 0, 255));
        }

        private static int Clamp(int val, int lo, int hi)
        { 
            // For example, 300 becomes 255, -4 becomes 0 and 128 is unchanged.
            return Math.Max(lo, Math.Min(hi, val));
        }

        private void propSplitHideButton_Click(object sender, EventArgs e)
        {
            // The panel can be reopened by HandlePropertiesWindow or by ShowPropertiesWindow.
            propSplit.Panel1Collapsed = true;
        }

        private void toolSplitHideButton_Click(object sender, EventArgs e)
        {
            toolSplit.Panel2Collapsed = true;
        }

        static Control GetActiveControl(Control parent)
        {
            // Follows ActiveControl down through nested ContainerControls and returns the first
            // control that is not one. It returns null when parent is null or when a container in
            // the chain has no active control.
            for (ContainerControl container = parent as ContainerControl; container != null; container = parent as ContainerControl)
            {
                parent = container.ActiveControl;
            }
            return parent;
        }

        void SerializeDataSource(object sender, SerializeDataSourceEventArgs e)
        {
            // A data source that is not a sited component leaves e.Name as it was. The stored name
            // is the site name that ComponentInfo.Name also holds, so DeserializeDataSource can
            // match it.
            IComponent comp = e.DataSource as IComponent;
            if (comp == null || comp.Site == null)
                return;

            e.Name = comp.Site.Name;
        }

        void DeserializeDataSource(object sender, SerializeDataSourceEventArgs e)
        {
            // The first entry with a matching name wins, and no match leaves e.DataSource
            // unchanged. The result is the component, which is the BindingSource wrapper when one
            // exists, not the object passed to AddDataSource.
            foreach (ComponentInfo data in dataSourceData.Values)
            {
                if (data.Name == e.Name)
                {
                    e.DataSource = data.Component;
                    break;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="ReportEditor.PreviewUpdating" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewUpdating(EventArgs e)
        {
            // The handler is copied to a local first, so a handler removed between the check and
            // the call does not cause a call through null.
            EventHandler handler = this.PreviewUpdating;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ReportEditor.PreviewUpdated" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnPreviewUpdated(EventArgs e)
        {
            EventHandler handler = this.PreviewUpdated;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ReportEditor.ReportDirtyChanged" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnReportDirtyChanged(EventArgs e)
        {
            EventHandler handler = this.ReportDirtyChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Gets the report that is created and edited with this control.
        /// </summary>
        /// <value>
        /// A <see cref="IxvoTran.Reporting.Report" /> instance, denoting the report
        /// that is created and edited with this control.
        /// </value>
        [Browsable(false)]
        public Report Report
        {
            get { return report; }
            private set
            {
                // Assigning the same report does nothing, so the dirty and run flags reset only
                // when the report is really swapped.
                if (report != value)
                {
                    if (report != null)
                    {
                        report.SerializeDataSource -= SerializeDataSource;
                        report.DeserializeDataSource -= DeserializeDataSource;
                    }

                    // A Report that is not a PageSetupReport is stored as null.
                    report = value as PageSetupReport;

                    if (report != null)
                    {
                        report.SerializeDataSource += SerializeDataSource;
                        report.DeserializeDataSource += DeserializeDataSource;
                    }

                    // The preview always shows the report being edited.
                    this.preview.Report = report;
                    this.IsReportDirty = false;
                    this.reportIsUpdated = false;
                }
            }
        }

        ///<summary>
        /// Gets a value indicating whether the loaded report has changed since the last save.
        /// </summary>
        /// <value>
        /// A <see cref="System.Boolean"/> instance, indicating the dirty state of the report.
        /// </value>
        [Browsable(false)]
        public bool IsReportDirty
        {
            get { return isReportDirty; }
            private set
            {
                // ReportDirtyChanged fires only when the value really changes, so a run of edits
                // raises it once, at the first edit.
                if (isReportDirty != value)
                {
                    isReportDirty = value;
                    OnReportDirtyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Properties window is visible.
        /// </summary>
        /// <value> True if the Properties window is visible; false otherwise. </value>
        [DefaultValue(true)]
        [Category("Layout")]
        [Description("Specifies whether the Properties window is visible.")]
        public bool ShowPropertiesWindow
        {
            // The properties pane is Panel1 of propSplit, and its visibility is that panel's
            // collapse state.
            get { return !propSplit.Panel1Collapsed; }
            set { propSplit.Panel1Collapsed = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Toolbox window is visible.
        /// </summary>
        /// <value> True if the Toolbox window is visible; false otherwise. </value>
        [DefaultValue(true)]
        [Category("Layout")]
        [Description("Specifies whether the Toolbox window is visible.")]
        public bool ShowToolboxWindow
        {
            // The toolbox pane is Panel2 of toolSplit.
            get { return !toolSplit.Panel2Collapsed; }
            set { toolSplit.Panel2Collapsed = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Preview tab page is visible.
        /// </summary>
        /// <value>True if the Preview tab page is visible; false otherwise.</value>
        [DefaultValue(true)]
        [Category("Layout")]
        [Description("Specifies whether the Preview tab page is visible.")]
        public bool ShowPreview
        {
            get { return tabControl.Contains(previewTab); }
            set
            {
                // The direct children are checked so the tab is not added twice; a tab added back
                // goes to the end of the tab list, and removal only detaches the page.
                if (value)
                {
                    if (!tabControl.Controls.Contains(previewTab))
                        tabControl.Controls.Add(previewTab);
                }
                else
                {
                    tabControl.Controls.Remove(previewTab);
                }
            }
        }   

        /// <summary>
        /// Gets or sets a value indicating whether to display the context menu of the properties window.
        /// </summary>
        /// <value>True if the context menu of the properties window is displayed; false otherwise.</value>
        [DefaultValue(true)]
        [Category("Layout")]
        [Description("Specifies whether to dispay the context menu of the properties window.")]
        public bool ShowPropertiesWindowContextMenu 
        {
            get
            {
                // Reads true whenever the grid has any context menu; setting true attaches the
                // editor's own menu.
                return propertyGrid.ContextMenuStrip != null;
            }
            set
            {
                if (value)
                    propertyGrid.ContextMenuStrip = contextMenu;
                else
                    propertyGrid.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Gets or sets the active tab page.
        /// </summary>
        /// <value>The active tab page.</value>
        [DefaultValue(typeof(ReportEditorTabPage), "Design")]
        [Category("Layout")]
        [Description("The active tab page in the editor.")]
        public ReportEditorTabPage ActiveTabPage
        {
            // Any tab other than the design tab reads as Preview.
            get { return tabControl.SelectedTab == designTab ? ReportEditorTabPage.Design : ReportEditorTabPage.Preview; }
            set
            {
                // The switch has no default, so values other than these two leave the tab
                // unchanged.
                switch (value)
                {
                    case ReportEditorTabPage.Design: tabControl.SelectedTab = designTab; break;
                    case ReportEditorTabPage.Preview: tabControl.SelectedTab = previewTab; break;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the design surface has the user interface (UI) focus.
        /// </summary>
        /// <value>True if the design surface has the UI focus; false otherwise.</value>
        [Browsable(false)]
        public bool IsDesignerFocused
        {
            // True when the ActiveControl walk from the design view ends on a control; false when
            // there is no view or a container in the chain has no active control.
            get { return GetActiveControl(designView) != null; }
        }

        /// <summary>
        /// Occurs when the preview window is about to be updated.
        /// </summary>
        [Description("Raised when the preview window is about to be updated.")]
        public event EventHandler PreviewUpdating;

        /// <summary>
        /// Occurs after the preview window has been updated.
        /// </summary>
        [Description("Raised after the preview window has been updated.")]
        public event EventHandler PreviewUpdated;

        /// <summary>
        /// Occurs when the 'dirty' state of the report changes.
        /// </summary>
        [Description("Raised when the 'dirty' state of the report changes.")]
        public event EventHandler ReportDirtyChanged;

        /// <summary>
        /// Builds the layout. toolSplit holds propSplit on the left and the toolbox on the right,
        /// and propSplit holds the properties stack on the left and the tab control on the right.
        /// The fixed panels keep the toolbox and properties widths when the editor resizes. The
        /// top-docked controls stack in reverse order of adding: header at 0, spacer at 25,
        /// drop-down at 28, spacer at 49, with the grid filling from 52. Control names and texts
        /// come from StringResources by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportEditor));
            this.toolSplit = new System.Windows.Forms.SplitContainer();
            this.propSplit = new System.Windows.Forms.SplitContainer();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyGridSpacer = new System.Windows.Forms.Label();
            this.componentList = new System.Windows.Forms.ComboBox();
            this.componentListSpacer = new System.Windows.Forms.Label();
            this.propHeaderPanel = new System.Windows.Forms.Panel();
            this.propSplitHideButton = new System.Windows.Forms.Button();
            this.propHeaderLabel = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.designTab = new System.Windows.Forms.TabPage();
            this.previewTab = new System.Windows.Forms.TabPage();
            this.preview = new ReportViewer();
            this.toolList = new System.Windows.Forms.ListBox();
            this.toolListSpacer = new System.Windows.Forms.Label();
            this.toolHeaderPanel = new System.Windows.Forms.Panel();
            this.toolSplitHideButton = new System.Windows.Forms.Button();
            this.toolHeaderLabel = new System.Windows.Forms.Label();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.commandsVisibleIfAvailableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpVisibleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.toolSplit)).BeginInit();
            this.toolSplit.Panel1.SuspendLayout();
            this.toolSplit.Panel2.SuspendLayout();
            this.toolSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propSplit)).BeginInit();
            this.propSplit.Panel1.SuspendLayout();
            this.propSplit.Panel2.SuspendLayout();
            this.propSplit.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.propHeaderPanel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.previewTab.SuspendLayout();
            this.toolHeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolSplit
            // 
            this.toolSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.toolSplit.Location = new System.Drawing.Point(0, 0);
            this.toolSplit.Name = StringResources.GetString(37804);
            this.toolSplit.Panel1.Controls.Add(this.propSplit);
            this.toolSplit.Panel2.Controls.Add(this.toolList);
            this.toolSplit.Panel2.Controls.Add(this.toolListSpacer);
            this.toolSplit.Panel2.Controls.Add(this.toolHeaderPanel);
            this.toolSplit.Size = new System.Drawing.Size(728, 492);
            this.toolSplit.SplitterDistance = 527;
            this.toolSplit.TabIndex = 3;
            // 
            // propSplit
            // 
            this.propSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.propSplit.Location = new System.Drawing.Point(0, 0);
            this.propSplit.Name = StringResources.GetString(38043);
            this.propSplit.Panel1.Controls.Add(this.propertyGrid);
            this.propSplit.Panel1.Controls.Add(this.propertyGridSpacer);
            this.propSplit.Panel1.Controls.Add(this.componentList);
            this.propSplit.Panel1.Controls.Add(this.componentListSpacer);
            this.propSplit.Panel1.Controls.Add(this.propHeaderPanel);
            this.propSplit.Panel2.Controls.Add(this.tabControl);
            this.propSplit.Size = new System.Drawing.Size(527, 492);
            this.propSplit.SplitterDistance = 211;
            this.propSplit.TabIndex = 1;
            // 
            // propertyGrid
            // 
            this.propertyGrid.ContextMenuStrip = this.contextMenu;
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 52);
            this.propertyGrid.Name = StringResources.GetString(38061);
            this.propertyGrid.Size = new System.Drawing.Size(211, 440);
            this.propertyGrid.TabIndex = 1;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.resetMenuItem,
                this.contextMenuSeparator,
                this.commandsVisibleIfAvailableMenuItem,
                this.helpVisibleMenuItem});
            this.contextMenu.Name = StringResources.GetString(38048);
            this.contextMenu.Size = new System.Drawing.Size(153, 98);
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // resetMenuItem
            // 
            this.resetMenuItem.Name = StringResources.GetString(38088);
            this.resetMenuItem.Size = new System.Drawing.Size(152, 22);
            this.resetMenuItem.Text = StringResources.GetString(38106);
            this.resetMenuItem.Click += new System.EventHandler(this.OnResetClick);
            // 
            // propertyGridSpacer
            // 
            this.propertyGridSpacer.Dock = System.Windows.Forms.DockStyle.Top;
            this.propertyGridSpacer.Location = new System.Drawing.Point(0, 49);
            this.propertyGridSpacer.Name = StringResources.GetString(38099);
            this.propertyGridSpacer.Size = new System.Drawing.Size(211, 3);
            this.propertyGridSpacer.TabIndex = 7;
            // 
            // componentList
            // 
            this.componentList.Dock = System.Windows.Forms.DockStyle.Top;
            this.componentList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.componentList.DropDownHeight = 300;
            this.componentList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.componentList.FormattingEnabled = true;
            this.componentList.IntegralHeight = false;
            this.componentList.Location = new System.Drawing.Point(0, 28);
            this.componentList.Name = StringResources.GetString(38120);
            this.componentList.Size = new System.Drawing.Size(211, 21);
            this.componentList.TabIndex = 2;
            this.componentList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.componentList_DrawItem);
            this.componentList.SelectedIndexChanged += new System.EventHandler(this.componentList_SelectedIndexChanged);
            // 
            // componentListSpacer
            // 
            this.componentListSpacer.Dock = System.Windows.Forms.DockStyle.Top;
            this.componentListSpacer.Location = new System.Drawing.Point(0, 25);
            this.componentListSpacer.Name = StringResources.GetString(38134);
            this.componentListSpacer.Size = new System.Drawing.Size(211, 3);
            this.componentListSpacer.TabIndex = 5;
            // 
            // propHeaderPanel
            // 
            this.propHeaderPanel.Controls.Add(this.propSplitHideButton);
            this.propHeaderPanel.Controls.Add(this.propHeaderLabel);
            this.propHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.propHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.propHeaderPanel.Name = StringResources.GetString(38667);
            this.propHeaderPanel.Size = new System.Drawing.Size(211, 25);
            this.propHeaderPanel.TabIndex = 6;
            // 
            // propSplitHideButton
            // 
            this.propSplitHideButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.propSplitHideButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(38678));
            this.propSplitHideButton.Location = new System.Drawing.Point(190, 4);
            this.propSplitHideButton.Name = StringResources.GetString(38714);
            this.propSplitHideButton.Size = new System.Drawing.Size(18, 18);
            this.propSplitHideButton.TabIndex = 4;
            this.propSplitHideButton.UseVisualStyleBackColor = true;
            this.propSplitHideButton.Click += new System.EventHandler(this.propSplitHideButton_Click);
            // 
            // propHeaderLabel
            // 
            this.propHeaderLabel.BackColor = System.Drawing.SystemColors.Highlight;
            this.propHeaderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propHeaderLabel.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.propHeaderLabel.Location = new System.Drawing.Point(0, 0);
            this.propHeaderLabel.Name = StringResources.GetString(38724);
            this.propHeaderLabel.Padding = new System.Windows.Forms.Padding(5);
            this.propHeaderLabel.Size = new System.Drawing.Size(211, 25);
            this.propHeaderLabel.TabIndex = 4;
            this.propHeaderLabel.Text = StringResources.GetString(38740);
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.Add(this.designTab);
            this.tabControl.Controls.Add(this.previewTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = StringResources.GetString(38761);
            this.tabControl.Padding = new System.Drawing.Point(0, 0);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(312, 492);
            this.tabControl.TabIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // designTab
            // 
            this.designTab.Location = new System.Drawing.Point(4, 4);
            this.designTab.Name = StringResources.GetString(38782);
            this.designTab.Size = new System.Drawing.Size(304, 466);
            this.designTab.TabIndex = 0;
            this.designTab.Text = StringResources.GetString(38768);
            // 
            // previewTab
            // 
            this.previewTab.Controls.Add(this.preview);
            this.previewTab.Location = new System.Drawing.Point(4, 4);
            this.previewTab.Name = StringResources.GetString(38793);
            this.previewTab.Size = new System.Drawing.Size(304, 466);
            this.previewTab.TabIndex = 1;
            this.previewTab.Text = StringResources.GetString(38810);
            // 
            // preview
            // 
            this.preview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.preview.Location = new System.Drawing.Point(0, 0);
            this.preview.Margins = new IxvoTran.Reporting.Margins(20f);
            this.preview.Name = StringResources.GetString(38802);
            this.preview.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.preview.PaperSize = new System.Drawing.SizeF(210f, 297f);
            this.preview.Size = new System.Drawing.Size(304, 466);
            this.preview.TabIndex = 0;
            // 
            // toolList
            // 
            this.toolList.DisplayMember = StringResources.GetString(38821);
            this.toolList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.toolList.FormattingEnabled = true;
            this.toolList.IntegralHeight = false;
            this.toolList.ItemHeight = 20;
            this.toolList.Location = new System.Drawing.Point(0, 28);
            this.toolList.Name = StringResources.GetString(38841);
            this.toolList.Size = new System.Drawing.Size(197, 464);
            this.toolList.TabIndex = 0;
            this.toolList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.toolList_DrawItem);
            this.toolList.SelectedIndexChanged += new System.EventHandler(this.toolList_SelectedIndexChanged);
            this.toolList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolList_MouseDown);
            this.toolList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolList_MouseMove);
            this.toolList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolList_MouseUp);
            // 
            // toolListSpacer
            // 
            this.toolListSpacer.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolListSpacer.Location = new System.Drawing.Point(0, 25);
            this.toolListSpacer.Name = StringResources.GetString(38861);
            this.toolListSpacer.Size = new System.Drawing.Size(197, 3);
            this.toolListSpacer.TabIndex = 8;
            // 
            // toolHeaderPanel
            // 
            this.toolHeaderPanel.Controls.Add(this.toolSplitHideButton);
            this.toolHeaderPanel.Controls.Add(this.toolHeaderLabel);
            this.toolHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.toolHeaderPanel.Name = StringResources.GetString(38850);
            this.toolHeaderPanel.Size = new System.Drawing.Size(197, 25);
            this.toolHeaderPanel.TabIndex = 7;
            // 
            // toolSplitHideButton
            // 
            this.toolSplitHideButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolSplitHideButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(38864));
            this.toolSplitHideButton.Location = new System.Drawing.Point(176, 4);
            this.toolSplitHideButton.Name = StringResources.GetString(38903);
            this.toolSplitHideButton.Size = new System.Drawing.Size(18, 18);
            this.toolSplitHideButton.TabIndex = 4;
            this.toolSplitHideButton.UseVisualStyleBackColor = true;
            this.toolSplitHideButton.Click += new System.EventHandler(this.toolSplitHideButton_Click);
            // 
            // toolHeaderLabel
            // 
            this.toolHeaderLabel.BackColor = System.Drawing.SystemColors.Highlight;
            this.toolHeaderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolHeaderLabel.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.toolHeaderLabel.Location = new System.Drawing.Point(0, 0);
            this.toolHeaderLabel.Name = StringResources.GetString(38404);
            this.toolHeaderLabel.Padding = new System.Windows.Forms.Padding(5);
            this.toolHeaderLabel.Size = new System.Drawing.Size(197, 25);
            this.toolHeaderLabel.TabIndex = 4;
            this.toolHeaderLabel.Text = StringResources.GetString(38423);
            // 
            // contextMenuSeparator
            // 
            this.contextMenuSeparator.Name = StringResources.GetString(38447);
            this.contextMenuSeparator.Size = new System.Drawing.Size(149, 6);
            // 
            // commandsVisibleIfAvailableMenuItem
            // 
            this.commandsVisibleIfAvailableMenuItem.Name = StringResources.GetString(38434);
            this.commandsVisibleIfAvailableMenuItem.Size = new System.Drawing.Size(152, 22);
            this.commandsVisibleIfAvailableMenuItem.Text = StringResources.GetString(38449);
            this.commandsVisibleIfAvailableMenuItem.Click += new System.EventHandler(this.OnCVIAToggle);
            // 
            // helpVisibleMenuItem
            // 
            this.helpVisibleMenuItem.Name = StringResources.GetString(38471);
            this.helpVisibleMenuItem.Size = new System.Drawing.Size(152, 22);
            this.helpVisibleMenuItem.Text = StringResources.GetString(38483);
            this.helpVisibleMenuItem.Click += new System.EventHandler(this.OnHelpToggle);
            // 
            // ReportEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolSplit);
            this.Name = StringResources.GetString(38502);
            this.Size = new System.Drawing.Size(728, 492);
            this.toolSplit.Panel1.ResumeLayout(false);
            this.toolSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolSplit)).EndInit();
            this.toolSplit.ResumeLayout(false);
            this.propSplit.Panel1.ResumeLayout(false);
            this.propSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propSplit)).EndInit();
            this.propSplit.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.propHeaderPanel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.previewTab.ResumeLayout(false);
            this.toolHeaderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
