/*
 * Design-time support for container controls whose child items are edited as templates. Initialize
 * turns on template editing, and TemplateGroups builds one template group per child item of a
 * DockControl, WindowHost, Accordion or TabControl. GetPersistenceContent wraps each template's
 * content in markers before handing off to base persistence. GetDesignTimeHtml draws a placeholder
 * box labelled with the control's type and ID. Subclasses such as DockControlDesigner and
 * MenuDesigner inherit this behaviour and add their own action lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using App.About;

namespace IxvoTran.UI.WebForms.Design
{
    public class BaseHostDesigner : BaseDesigner
    {
        public BaseHostDesigner()
        {
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            // Template editing is switched on so that the groups returned by TemplateGroups can be
            // opened from the design surface.
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        public override string GetDesignTimeHtml()
        {
            WebControl control = this.Component as WebControl;

            StringBuilder sb = new StringBuilder();

            // An empty Width or Height falls back to 100%, so an unsized control fills the space
            // it is given in the designer.
            sb.AppendFormat("<table border = \"0\" cellpadding = \"0\" cellspacing=\"0\" width = \"{0}\" height = \"{1}\"><tr valign = \"top\"><td valign = \"top\">",
                control.Width.IsEmpty ? "100%" : control.Width.ToString(),
                control.Height.IsEmpty ? "100%" : control.Height.ToString());

            sb.AppendFormat("<span style=\"display:block; width:100%; height:100%; white-space:nowrap; font-family:Verdana,Tahoma,sans-serif; font-size:8pt; color:Black\">{0}: {1} {2}</span>",
                control.GetType().Name,
                control.ID,
                (control as IHostControl).HasChildren ? string.Empty : " - Right Click 'Templates' to Edit");

            sb.Append("</td></tr></table></span>");

            return sb.ToString();
        }

        public override string GetPersistenceContent()
        {
            // Any exception raised while wrapping is caught and discarded, so base persistence
            // still runs on whatever content was updated up to that point.
            try
            {
                foreach (TemplateGroup group in this.TemplateGroups)
                    foreach (TemplateDefinition definition in group.Templates)
                    {
						if (!string.IsNullOrEmpty(definition.Content))
						{
							// The code first checks for the opening marker joined to the template
							// property name, so the wrap is not repeated when persistence runs
							// more than once on the same content.
							if (!definition.Content.Contains(StringPool.ReadString(26849) + definition.TemplatePropertyName))
							{
							    // The opening marker goes in front and the closing marker goes
							    // after; both are built from pooled strings around the template
							    // property name. Empty or null content is left as it is.
							    definition.Content = definition.Content.Insert(0, StringPool.ReadString(26849) + definition.TemplatePropertyName + StringPool.ReadString(26852));
							    definition.Content = definition.Content + StringPool.ReadString(26855) + definition.TemplatePropertyName + StringPool.ReadString(26852);
							}
						}
                    }
            }
            catch (Exception)
            { }

            return base.GetPersistenceContent();
        }

        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                TemplateGroupCollection groups = new TemplateGroupCollection();

                IList items = null;

                // Only these four control types yield items; any other component gets an empty
                // group collection.
                if (this.Component is DockControl)
                    items = (this.Component as DockControl).Windows;
                else if (this.Component is WindowHost)
                    items = (this.Component as WindowHost).Windows;
                else if (this.Component is Accordion)
                    items = (this.Component as Accordion).Items;
                else if (this.Component is TabControl)
                    items = (this.Component as TabControl).Tabs;

                if (items == null || items.Count == 0)
                    return groups;

                // The name property is looked up once, on the first item's type, and then reused
                // for every item.
                Type itemType = items[0].GetType();
                PropertyInfo nameProp = itemType.GetProperty(StringPool.ReadString(23925));
                
                if (nameProp == null)
                    return groups;

                for (int i = 0; i < items.Count; ++i)
                {
                    WebControl window = items[i] as WebControl;
                    String groupName = nameProp.GetValue(window, null).ToString();

                    // Each item becomes its own group, named from its name property value plus "
                    // Template". The group holds a single definition bound to that item under a
                    // pooled template property name.
                    TemplateGroup group = new TemplateGroup(groupName + " Template");
                    TemplateDefinition definition = new TemplateDefinition(this, groupName, window, StringPool.ReadString(26879));

                    group.AddTemplateDefinition(definition);
                    groups.Add(group);
                }

                return groups;
            }
        }
    }
}
