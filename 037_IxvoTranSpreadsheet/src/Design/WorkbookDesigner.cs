/*
 * Gives the non-visual Workbook component its design-time commands: two designer verbs and one
 * smart-tag action list. Both are backed by a single WorkbookActionList created on first use, so a
 * verb and its smart-tag item run the same editing code.
 */
using System;
using System.ComponentModel.Design;

namespace IxvoTran.Spreadsheet.Design
{
	class WorkbookDesigner : ComponentDesigner
	{
		private DesignerVerbCollection verbs;

		private DesignerActionListCollection actionLists;

		private WorkbookActionList actionList;

		/// <summary>
		/// Created lazily and shared by Verbs and ActionLists so both use one instance.
		/// </summary>
		private WorkbookActionList ActionList
		{
			get
			{
				if (this.actionList == null)
				{
					this.actionList = new WorkbookActionList(this, base.Component);
				}

				return this.actionList;
			}
		}

		public WorkbookDesigner()
		{
		}

		private void OnEditWorksheets(object sender, EventArgs e)
		{
			this.ActionList.EditWorksheets();
		}

		private void OnEditNamedRanges(object sender, EventArgs e)
		{
			this.ActionList.EditNamedRanges();
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Built once and cached; later calls return the same collection.
				if (this.verbs == null)
				{
					this.verbs = new DesignerVerbCollection();
					this.verbs.Add(new DesignerVerb(ig.fkn(62643), this.OnEditWorksheets));
					this.verbs.Add(new DesignerVerb(ig.fkn(62624), this.OnEditNamedRanges));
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
