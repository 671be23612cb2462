/*
 * Provides design-time support for the calendar control through two context-menu verbs and a
 * smart-tag action list, and both routes end in the same action list object. The verbs, the action
 * list collection and the action list itself are each created on first request and then reused.
 * Because of this, a verb runs its method on the very instance the smart tag displays. The action
 * list is bound to the component this designer was initialized with.
 */
namespace IxvoTran.Scheduling.WinForms.Design
{
	using System;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
    using System.ComponentModel.Design;

	internal class CalendarDesigner : ControlDesigner
	{
		private DesignerVerbCollection verbs;
        private DesignerActionListCollection actionLists;
        private CalendarViewActionList actionList;


		public CalendarDesigner()
		{
		}


        #region Public Methods


        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (verbs == null)
                {
                    verbs = new DesignerVerbCollection();
                    verbs.Add(new DesignerVerb("Dock in Parent",
                        new EventHandler(OnDockInParent)));
                    verbs.Add(new DesignerVerb("About...",
                        new EventHandler(OnAbout)));
                }
                return verbs;
            }
        }


        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (actionLists == null)
                {
                    actionLists = new DesignerActionListCollection();
                    actionLists.Add(ActionList);
                }
                return actionLists;
            }
        }


        #endregion


        #region Event Handlers
        

		private void OnDockInParent(Object sender, EventArgs e)
		{
            ActionList.DockInParent();
		}


		private void OnAbout(Object sender, EventArgs e)
		{
            ActionList.About();
		}


        #endregion


        #region Non-public Members


        /// <summary>
        /// Created on first use rather than in the constructor because Component is set only when
        /// the designer host initializes this designer, after construction.
        /// </summary>
        private CalendarViewActionList ActionList
        {
            get
            {
                if (actionList == null)
                {
                    actionList = new CalendarViewActionList(this.Component);
                }
                return actionList;
            }
        }
        

        #endregion
    }
}
