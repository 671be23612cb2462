using System.ComponentModel.Design;
using System.Web.UI.Design;

namespace IxvoTran.UI.WebForms.Design
{
    /// <summary>
    /// Base designer of the controls: adds the control's own smart-tag panel
    /// (<see cref="ActionList"/>) to the designer's action lists.
    /// </summary>
    public class BaseDesigner : ControlDesigner
    {
        public BaseDesigner()
        {
        }

        /// <summary>
        /// Gets the control's smart-tag panel, or null when it has none.
        /// </summary>
        public virtual BaseViewActionList ActionList
        {
            get { return null; }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection lists = new DesignerActionListCollection();
                lists.AddRange(base.ActionLists);
                if (ActionList != null)
                    lists.Add(ActionList);
                return lists;
            }
        }
    }
}
