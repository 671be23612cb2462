/*
 * Designer and smart-tag action list for the Button control. ButtonDesigner renders the real
 * control into a string for the design surface and lazily creates one ButtonViewActionList, which
 * exposes DisplayType, ImageUrl and PostBackUrl. The getters read the Button directly, while the
 * setters go through SetControlProperty with a pooled property name.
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
using System.Drawing.Design;
using App.About;

namespace IxvoTran.UI.WebForms.Design
{
    public class ButtonViewActionList : BaseViewActionList
    {
        public ButtonViewActionList(IComponent component) : base(component)
        {
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            Button control = this.Host as Button;

            DesignerActionItemCollection coll = base.GetSortedActionItems();

            // Items are inserted at index 0, so the one inserted last comes first. With an
            // ImageButton display the list starts with DisplayType, then ImageUrl, then the base
            // items; otherwise ImageUrl is left out.
            if (control.DisplayType == ButtonDisplayType.ImageButton)
                coll.Insert(0, new DesignerActionPropertyItem(StringPool.ReadString(3946), StringPool.ReadString(3946)));

            // DisplayType is always offered. DesignerActionPropertyItem binds to a property of
            // this list by the member name passed first, and the setter below passes the same
            // pooled string to SetControlProperty.
            coll.Insert(0, new DesignerActionPropertyItem(StringPool.ReadString(4173), StringPool.ReadString(26896), StringPool.ReadString(4173)));
      
            return coll;
        }

        public ButtonDisplayType DisplayType
        {
            get
            {
                return ((this.Host as Button).DisplayType);
            }

            set
            {
                this.SetControlProperty(StringPool.ReadString(4173), value);
            }
        }

        /// <summary>
        /// The UrlProperty and Editor attributes give the property grid an image URL picker when
        /// this value is edited.
        /// </summary>
        [UrlProperty]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string ImageUrl
        {
            get
            {
                return (this.Host as Button).ImageUrl;
            }

            set
            {
                this.SetControlProperty(StringPool.ReadString(3946), value);
            }
        }
        
        [UrlProperty]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
        public string PostBackUrl
        {
            get
            {
                return (this.Host as Button).PostBackUrl;
            }

            set
            {
                this.SetControlProperty(StringPool.ReadString(3963), value);
            }
        }
    }
    
    public class ButtonDesigner : BaseDesigner 
    {
        private ButtonViewActionList actionList;        
        public ButtonDesigner()
        {
        }

        public override string GetDesignTimeHtml()
        {
            string html = String.Empty;

            Button control = this.Component as Button;

            using (StringWriter writer = new StringWriter())
            using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
            {
                // The Button renders itself through the HtmlTextWriter into an in-memory
                // StringWriter, so the design surface shows the control's own markup rather than a
                // placeholder.
                control.RenderControl(textWriter);
                html = writer.ToString();
            }
            
            return html;
        }

        public override BaseViewActionList ActionList
        {
            get
            {
                // The list is created on first access and cached in the field, so every later read
                // returns the same instance.
                if (this.actionList == null)
                {
                    this.actionList = new ButtonViewActionList(this.Component);
                }

                return this.actionList;
            }
        }
    }
}
