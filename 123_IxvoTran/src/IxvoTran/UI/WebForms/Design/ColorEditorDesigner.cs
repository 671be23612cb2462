/*
 * Designer and smart-tag action list for the ColorEditor control. ColorEditorDesigner renders the
 * real control into a string for the design surface and lazily builds one
 * ColorEditorViewActionList, which adds a PaletteMode entry read from the ColorEditor and written
 * through SetControlProperty.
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
    public class ColorEditorViewActionList : BaseViewActionList
    {
        public ColorEditorViewActionList(IComponent component) : base(component)
        {
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // The item is inserted at index 0, so PaletteMode precedes every base item. Its pooled
            // member name is the same one the setter passes to SetControlProperty.
            coll.Insert(0, new DesignerActionPropertyItem(StringPool.ReadString(7077), StringPool.ReadString(26921), StringPool.ReadString(7077)));

            return coll;
        }

        public PaletteMode PaletteMode
        {
            get
            {
                return ((this.Host as ColorEditor).PaletteMode);
            }

            set
            {
                this.SetControlProperty(StringPool.ReadString(7077), value);
            }
        }
    }
    
    public class ColorEditorDesigner : BaseDesigner 
    {
        private ColorEditorViewActionList actionList;        
        public ColorEditorDesigner()
        {
        }

        public override string GetDesignTimeHtml()
        {
            string html = String.Empty;

            ColorEditor control = this.Component as ColorEditor;

            using (StringWriter writer = new StringWriter())
            using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
            {
                // The control's own render output, written through the HtmlTextWriter into the
                // StringWriter, is what the design surface shows.
                control.RenderControl(textWriter);
                html = writer.ToString();
            }
            
            return html;
        }

        public override BaseViewActionList ActionList
        {
            get
            {
                // The list is built on first read and stored in the field, so later reads return
                // that same instance.
                if (this.actionList == null)
                {
                    this.actionList = new ColorEditorViewActionList(this.Component);
                }

                return this.actionList;
            }
        }
    }
}
