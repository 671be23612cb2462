/*
 * Designer and smart-tag action list for the ColorPicker control. ColorPickerDesigner shows the
 * control's own rendered markup and lazily builds one ColorPickerViewActionList, which adds a
 * Preset entry read from the ColorPicker and written through SetControlProperty.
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
    public class ColorPickerViewActionList : BaseViewActionList
    {
        public ColorPickerViewActionList(IComponent component) : base(component)
        {
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // One pooled string serves as member name, display name and category, and the setter
            // passes the same string to SetControlProperty. The item goes to index 0, ahead of the
            // base items.
            coll.Insert(0, new DesignerActionPropertyItem(StringPool.ReadString(9491), StringPool.ReadString(9491), StringPool.ReadString(9491)));

            return coll;
        }

        public ColorPreset Preset
        {
            get
            {
                return ((this.Host as ColorPicker).Preset);
            }

            set
            {
                this.SetControlProperty(StringPool.ReadString(9491), value);
            }
        }
    }
    
    public class ColorPickerDesigner : BaseDesigner 
    {
        private ColorPickerViewActionList actionList;        
        public ColorPickerDesigner()
        {
        }

        public override string GetDesignTimeHtml()
        {
            string html = String.Empty;

            ColorPicker control = this.Component as ColorPicker;

            using (StringWriter writer = new StringWriter())
            using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
            {
                // Rendering into the in-memory writer produces the markup the designer displays.
                control.RenderControl(textWriter);
                html = writer.ToString();
            }
            
            return html;
        }

        public override BaseViewActionList ActionList
        {
            get
            {
                // The list is cached after the first read, so a single instance serves this
                // designer.
                if (this.actionList == null)
                {
                    this.actionList = new ColorPickerViewActionList(this.Component);
                }

                return this.actionList;
            }
        }
    }
}
