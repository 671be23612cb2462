/*
 * Attaches workbook editing commands to a Workbook component in the designer, offering the same
 * two commands both as context-menu verbs and as a smart-tag action list. Both routes call into
 * one lazily created WorkbookActionList, so verb clicks and panel clicks run the same editing path
 * against this designer's component.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    class WorkbookDesigner : ComponentDesigner
    {
        private DesignerVerbCollection verbs;
        private DesignerActionListCollection actionLists;
        private WorkbookActionList actionList;

        public WorkbookDesigner()
        {
        }

        private void OnEditWorksheets(object sender, EventArgs e)
        {
            ActionList.EditWorksheets();
        }

        private void OnEditNamedRanges(object sender, EventArgs e)
        {
            ActionList.EditNamedRanges();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Built once on first request; later calls return the same collection, so the
                // verbs are not added twice.
                if (this.verbs == null)
                {
                    verbs = new DesignerVerbCollection();
                    verbs.Add(new DesignerVerb("Edit Worksheets...", OnEditWorksheets));
                    int n = verbs.Add(new DesignerVerb("Edit NamedRanges...", 
                        OnEditNamedRanges));
                }

                return verbs;
            }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (this.actionLists == null)
                {
                    this.actionLists = new DesignerActionListCollection();
                    actionLists.Add(ActionList);
                }

                return actionLists;
            }
        }

        WorkbookActionList ActionList
        {
            get
            {
                // Created on first use, after initialization has set Component, and shared by the
                // verbs and the action list collection.
                if (actionList == null)
                {
                    this.actionList = new WorkbookActionList(this, Component);
                }

                return this.actionList;
            }
        }
    }
}
#pragma warning restore 169
#pragma warning restore 649
