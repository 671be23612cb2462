/*
 * Smart-tag support for DockControl. DockControlDesigner inherits the template handling of
 * BaseHostDesigner and adds one cached DockControlViewActionList. That list's Windows method opens
 * the collection editor attached to the control's Windows property and then reports the control as
 * changed.
 */
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.Compilation;
using System.Web.UI.HtmlControls;
using App.About;

namespace IxvoTran.UI.WebForms.Design
{
    using System.Drawing.Design;
    public class DockControlViewActionList : BaseViewActionList
    {
        public DockControlViewActionList(IComponent component) : base(component)
        {
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // DesignerActionMethodItem invokes a method of this list by the member name it is
            // given. The final true argument also lists the action as a designer verb.
            coll.Insert(0, new DesignerActionMethodItem(this, StringPool.ReadString(12596), StringPool.ReadString(26165), StringPool.ReadString(12596), true));

            return coll;
        }

        public void Windows()
        {
            DockControlWindowsEditor typeEditor = (DockControlWindowsEditor)TypeDescriptor.GetProperties(this.Host as DockControl)[StringPool.ReadString(12596)].GetEditor(typeof(UITypeEditor));

            // This list is passed as both context and service provider. That is why
            // DockControlWindowsEditor.CreateInstance can fall back to reading the dock from a
            // DockControlViewActionList context.
            object result = typeEditor.EditValue(this, this, (this.Host as DockControl).Windows);
            
            IComponentChangeService _componentChanger = (IComponentChangeService)Host.Site.GetService(typeof(IComponentChangeService));
            // OnComponentChanged is raised with no member or values, which tells the designer host
            // that the dock was modified by the collection editor.
            _componentChanger.OnComponentChanged(Host, null, null, null);
        }
    }
    
    public class DockControlDesigner : BaseHostDesigner 
    {
        private DockControlViewActionList actionList;        
        public DockControlDesigner()
        {
        }
        public override BaseViewActionList ActionList
        {
            get
            {
                if (this.actionList == null)
                {
                    this.actionList = new DockControlViewActionList(this.Component);
                }

                return this.actionList;
            }
        }
    }
}
