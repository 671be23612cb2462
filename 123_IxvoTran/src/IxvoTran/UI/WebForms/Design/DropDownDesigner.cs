/*
 * Design-time support for the DropDown control. DropDownDesigner, built on the data-bound control
 * designer, renders the control itself as design-time HTML and appends a DropDownViewActionList to
 * the base action lists. That list's Items method opens the collection editor attached to the
 * Items property and then reports the control as changed.
 */
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.IO;
using System.Web.Compilation;
using System.Web.UI.HtmlControls;
using System;
using App.About;

namespace IxvoTran.UI.WebForms.Design
{
    using System.Web.UI.Design.WebControls;
    using System.Drawing.Design;

    public class DropDownViewActionList : BaseViewActionList
    {
        public DropDownViewActionList(IComponent component) : base(component)
        {
        }
        
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // Items is offered at the top as a method item, and the final true argument also shows
            // it as a designer verb.
            coll.Insert(0, new DesignerActionMethodItem(this, StringPool.ReadString(1717), StringPool.ReadString(26165), StringPool.ReadString(1717), true));

            return coll;
        }

        public void Items()
        {
            DropDownItemsEditor typeEditor = (DropDownItemsEditor)TypeDescriptor.GetProperties(this.Host as DropDown)[StringPool.ReadString(1717)].GetEditor(typeof(UITypeEditor));

            // Passing this list as context lets DropDownItemsEditor find the DropDown through the
            // list's Component when the context has no Instance.
            object result = typeEditor.EditValue(this, this, (this.Host as DropDown).Items);
            
            IComponentChangeService _componentChanger = (IComponentChangeService)Host.Site.GetService(typeof(IComponentChangeService));
            // The change notification, with no member or values given, tells the designer host
            // that the DropDown was modified.
            _componentChanger.OnComponentChanged(Host, null, null, null);
        }
    }
    
    public class DropDownDesigner : DataBoundControlDesigner 
    {
        public DropDownDesigner()
        { }

        public override string GetDesignTimeHtml()
        {
            string html = String.Empty;

            DropDown control = this.Component as DropDown;

            using (StringWriter writer = new StringWriter())
            using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
            {
                control.RenderControl(textWriter);
                html = writer.ToString();
            }

            return html;
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection al = base.ActionLists;
                // A new action list is created on every read of ActionLists rather than cached,
                // and it is added after whatever the base designer supplies.
                al.Add(new DropDownViewActionList(this.Component));
                return al;
            }
        }
    }
}
