/*
 * Collection editor for menu items that always creates a plain MenuItem, whatever item type is
 * requested, without assigning it an ID.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace IxvoTran.UI.WebForms.Design
{
    public class MenuItemsEditor : CollectionEditor
    {        
        public MenuItemsEditor(Type type) : base(type)
        {
        }

        protected override object CreateInstance(Type itemType)
        {
			return (MenuItem)Activator.CreateInstance(typeof(MenuItem));
        }
    }
}
