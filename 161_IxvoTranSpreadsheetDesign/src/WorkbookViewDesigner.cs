/*
 * Designs a workbook view control so that the view is paired with its own Workbook component. When
 * a view is newly dropped on the design surface, a Workbook is created and assigned to it inside
 * one transaction. When that view is later removed, the Workbook it points at is destroyed inside
 * another transaction. Both steps are skipped while the host is loading. A ComponentRemoving
 * handler is attached in Initialize and detached in Dispose. The Dock in Parent verb and the
 * smart-tag panel share one lazily created action list.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;

    class WorkbookViewDesigner : ControlDesigner
    {
        private DesignerVerbCollection verbs;
        private DesignerActionListCollection actionLists;
        private WorkbookViewActionList actionList;

        public WorkbookViewDesigner()
        {
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // The change service reports every component removal on the design surface, so the
            // handler has to filter for this designer's own component.
            IComponentChangeService changeService = 
                GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null)
            {
                changeService.ComponentRemoving += 
                    new ComponentEventHandler(OnComponentRemoving);
            }
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            IDesignerHost host = 
                Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                if (!host.Loading)
                {
                    // The transaction groups the workbook's creation and its assignment to the
                    // view into one unit. If creation returns null, the transaction is still
                    // committed with nothing assigned.
                    using (DesignerTransaction trans = host.CreateTransaction())
                    {
                        IComponent c = host.CreateComponent(typeof(Workbook));
                        if (c != null)
                        {
                            PropertyDescriptor prop = 
                                TypeDescriptor.GetProperties(Component)["Workbook"];
                            if (prop != null)
                            {
                                prop.SetValue(Component, c);
                            }
                        }

                        trans.Commit();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing with a new delegate for the same method and target removes the
                // handler added in Initialize, so a disposed designer no longer reacts to
                // removals.
                IComponentChangeService changeService = 
                    GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                if (changeService != null)
                {
                    changeService.ComponentRemoving -= 
                        new ComponentEventHandler(OnComponentRemoving);
                }
            }

            base.Dispose(disposing);
        }

        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            // Only the removal of this view triggers cleanup; the workbook is read from the view's
            // Workbook property before the view is gone.
            if (e.Component == Component)
            {
                IDesignerHost host =
                    Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    if (!host.Loading)
                    {
                        IComponent target = null;
                        PropertyDescriptor changed = 
                            TypeDescriptor.GetProperties(Component)["Workbook"];
                        if (changed != null)
                        {
                            target = changed.GetValue(Component) as IComponent;
                        }

                        // Nothing is destroyed when the view has no workbook or no Workbook
                        // property; otherwise the workbook is removed from the host inside its own
                        // transaction.
                        if (target != null)
                        {
                            using (DesignerTransaction trans = host.CreateTransaction())
                            {
                                host.DestroyComponent(target);
                                trans.Commit();
                            }
                        }
                    }
                }
            }
        }

        private void OnDockInParent(object sender, EventArgs e)
        {
            ActionList.DockInParent();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Created once and reused; it holds the single Dock in Parent verb, which runs the
                // same toggle as the smart-tag item.
                if (this.verbs == null)
                {
                    verbs = new DesignerVerbCollection();
                    int m = verbs.Add(new DesignerVerb("Dock in Parent", OnDockInParent));
                }

                return this.verbs;
            }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (this.actionLists == null)
                {
                    this.actionLists = new DesignerActionListCollection();
                    int m = actionLists.Add(ActionList);
                }

                return actionLists;
            }
        }

        WorkbookViewActionList ActionList
        {
            get
            {
                // Created on first use and shared by Verbs and ActionLists, so both call the same
                // instance.
                if (actionList == null)
                {
                    this.actionList = new WorkbookViewActionList(Component);
                }

                return this.actionList;
            }
        }
    }
}
