/*
 * Collection editor for DropDown items. CreateInstance creates a DropDownItem and, when the owning
 * DropDown can be found, gives it an ID that is unused among the items of every DropDown on the
 * page. When the control has no page, only its own items are checked.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using App.About;

namespace IxvoTran.UI.WebForms.Design
{
    public class DropDownItemsEditor : CollectionEditor
    {        
        public DropDownItemsEditor(Type type) : base(type)
        {
        }

        protected override object CreateInstance(Type itemType)
        {
			DropDownItem item = (DropDownItem) Activator.CreateInstance(typeof(DropDownItem));

            DropDown ctrl = null;

            if (this.Context.Instance != null)
            {
                ctrl = (DropDown)this.Context.Instance;
            }
            else if (this.Context is DropDownViewActionList)
            {
                ctrl = (DropDown)((DropDownViewActionList)this.Context).Component;
            }

            if (ctrl != null)
            {
                string tabItemType = StringPool.ReadString(14546);
                DropDownItemCollection childs = null;
                
                if (ctrl.Page != null) 
                {
                    // This combined collection exists only to test IDs across all DropDowns on the
                    // page, so a new ID is unique page-wide rather than per control.
                    childs = new DropDownItemCollection(ctrl);

                    foreach (DropDown c in ControlSearch.FindControls<DropDown>(ctrl.Page, true)) 
                    {
                        foreach (DropDownItem t in c.Items)
                            childs.Add(t);
                    }
                }
                else
                    childs = ctrl.Items;

                // For example, with two items whose IDs are prefix3 and prefix4, the first
                // candidate is prefix3, which is taken, then prefix4, also taken, so prefix5 is
                // used.
                int count = childs.Count + 1;
                String itemID = String.Empty;
                do
                {
                    itemID = tabItemType + count;
                    count++;
                }
                while (childs.ContainsID(itemID));

                item.ID = itemID;
            }

            return item;
        }
    }
}
