/*
 * Designs the workbook view control and ties a Workbook component's lifetime to it. When a new
 * view is added outside of loading, InitializeNewComponent creates a Workbook in the same designer
 * host and assigns it to the view. When that view is later removed, OnComponentRemoving destroys
 * the workbook the view references. The ComponentRemoving handler attached in Initialize is
 * detached in Dispose, and verbs and smart tags share one lazily created WorkbookViewActionList.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace IxvoTran.Spreadsheet.Design
{
	class WorkbookViewDesigner : ControlDesigner
	{
		private DesignerVerbCollection verbs;

		private DesignerActionListCollection actionLists;

		private WorkbookViewActionList actionList;

		private WorkbookViewActionList ActionList
		{
			get
			{
				if (this.actionList == null)
				{
					this.actionList = new WorkbookViewActionList(base.Component);
				}

				return this.actionList;
			}
		}

		public WorkbookViewDesigner()
		{
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Runs after base.Initialize, which associates the designer with the component, so
			// GetService can reach the component's site.
			IComponentChangeService componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (componentChangeService != null)
			{
				componentChangeService.ComponentRemoving += this.OnComponentRemoving;
			}
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			IDesignerHost designerHost = base.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				// A workbook is created only for a view added while the host is not loading.
				if (!designerHost.Loading)
				{
					// The transaction groups creating the workbook and assigning it to the view
					// into one unit; it commits even when creation returns null.
					using (DesignerTransaction designerTransaction = designerHost.CreateTransaction())
					{
						IComponent component = designerHost.CreateComponent(typeof(Workbook));
						if (component != null)
						{
							PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(base.Component)[ig.fkn(61869)];
							if (propertyDescriptor != null)
							{
								propertyDescriptor.SetValue(base.Component, component);
							}
						}

						designerTransaction.Commit();
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IComponentChangeService componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (componentChangeService != null)
				{
					componentChangeService.ComponentRemoving -= this.OnComponentRemoving;
				}
			}

			base.Dispose(disposing);
		}

		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			// The event fires for every component removed from the host; only removal of this view
			// triggers the cleanup.
			if (e.Component == base.Component)
			{
				IDesignerHost designerHost = base.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (designerHost != null && !designerHost.Loading)
				{
					IComponent component = null;
					PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(base.Component)[ig.fkn(61765)];
					if (propertyDescriptor != null)
					{
						component = (propertyDescriptor.GetValue(base.Component) as IComponent);
					}

					if (component != null)
					{
						using (DesignerTransaction designerTransaction = designerHost.CreateTransaction())
						{
							// Destroying the referenced workbook removes it from the host along
							// with the view, inside its own committed transaction.
							designerHost.DestroyComponent(component);
							designerTransaction.Commit();
						}
					}
				}
			}
		}

		private void OnDockInParent(object sender, EventArgs e)
		{
			this.ActionList.DockInParent();
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (this.verbs == null)
				{
					this.verbs = new DesignerVerbCollection();
					this.verbs.Add(new DesignerVerb(ig.fkn(61799), this.OnDockInParent));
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
					this.actionLists.Add(this.ActionList);
				}

				return this.actionLists;
			}
		}
	}
}
