/*
 * Design-time support for the Menu control. MenuDesigner extends BaseHostDesigner and shows the
 * rendered menu once it has children, and the inherited placeholder box otherwise. It lazily
 * creates one MenuViewActionList, whose Items method opens the Items collection editor and then
 * reports the control as changed.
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
    using System.Drawing.Design;
    public class MenuViewActionList : BaseViewActionList
    {
        public MenuViewActionList(IComponent component) : base(component)
        {
        }
        
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // The item is inserted at index 0 as a method item that is also listed as a designer
            // verb.
            coll.Insert(0, new DesignerActionMethodItem(this, StringPool.ReadString(1717), StringPool.ReadString(26165), StringPool.ReadString(1717), true));

            return coll;
        }

        public void Items()
        {
            MenuItemsEditor typeEditor = (MenuItemsEditor)TypeDescriptor.GetProperties(this.Host as Menu)[StringPool.ReadString(1717)].GetEditor(typeof(UITypeEditor));

            // This list serves as both context and provider for the editor, though MenuItemsEditor
            // creates items without consulting either.
            object result = typeEditor.EditValue(this, this, (this.Host as Menu).Items);
            
            IComponentChangeService _componentChanger = (IComponentChangeService)Host.Site.GetService(typeof(IComponentChangeService));
            // The change notification, with no member or values given, tells the designer host
            // that the Menu was modified by the editor.
            _componentChanger.OnComponentChanged(Host, null, null, null);
        }
    }
    
    public class MenuDesigner : BaseHostDesigner 
    {
        private MenuViewActionList actionList;        
        public MenuDesigner()
        {
        }

        public override BaseViewActionList ActionList
        {
            get
            {
                if (this.actionList == null)
                {
                    // The list is created once and kept in the field, so later reads return the
                    // same instance.
                    this.actionList = new MenuViewActionList(this.Component);
                }

                return this.actionList;
            }
        }

        public override string GetDesignTimeHtml()
        {
            Menu control = this.Component as Menu;

            // With children, the menu renders itself. Without any, the inherited placeholder is
            // used, which carries the hint to edit templates.
            if (((IHostControl)control).HasChildren)
            {
                string html = String.Empty;
                using (StringWriter writer = new StringWriter())
                using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
                {
                    control.RenderControl(textWriter);
                    html = writer.ToString();
                }
                return html;
            }
            else
            {
                return base.GetDesignTimeHtml();
            }
        }
    }
}
