/*
 * Designer and smart-tag action list for the CheckBox control. CheckBoxDesigner renders the real
 * control as design-time HTML and lazily builds one CheckBoxViewActionList, whose only added entry
 * is DisplayType, read from the CheckBox and written through SetControlProperty.
 */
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
    public class CheckBoxViewActionList : BaseViewActionList
    {
        public CheckBoxViewActionList(IComponent component) : base(component)
        {
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // The item is inserted at index 0, so DisplayType sits ahead of all base items. Its
            // pooled member name is the same one the setter passes to SetControlProperty.
            coll.Insert(0, new DesignerActionPropertyItem(StringPool.ReadString(4173), StringPool.ReadString(26896), StringPool.ReadString(4173)));

            return coll;
        }

        public CheckBoxDisplayType DisplayType
        {
            get
            {
                return ((this.Host as CheckBox).DisplayType);
            }

            set
            {
                // The value goes through the base SetControlProperty with the pooled property name
                // instead of being assigned to the CheckBox directly.
                this.SetControlProperty(StringPool.ReadString(4173), value);
            }
        }
    }
    
    public class CheckBoxDesigner : BaseDesigner 
    {
        private CheckBoxViewActionList actionList;        
        public CheckBoxDesigner()
        {
        }

        public override string GetDesignTimeHtml()
        {
            string html = String.Empty;

            CheckBox control = this.Component as CheckBox;

            using (StringWriter writer = new StringWriter())
            using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
            {
                control.RenderControl(textWriter);
                html = writer.ToString();
            }
            
            return html;
        }

        public override BaseViewActionList ActionList
        {
            get
            {
                // The list is built on first read and kept in the field, so the same instance is
                // returned afterwards.
                if (this.actionList == null)
                {
                    this.actionList = new CheckBoxViewActionList(this.Component);
                }

                return this.actionList;
            }
        }
    }
}
