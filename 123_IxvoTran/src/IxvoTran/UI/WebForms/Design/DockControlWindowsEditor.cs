/*
 * Collection editor for a DockControl's windows. CreateInstance always makes a DockWindow and
 * gives it an ID that is not yet taken. IDs are checked against every DockControl on the page when
 * the dock sits on one, and only against its own windows otherwise.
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
    public class DockControlWindowsEditor : CollectionEditor
    {        
        public DockControlWindowsEditor(Type type) : base(type)
        {
        }

        protected override object CreateInstance(Type itemType)
        {
			DockWindow window = (DockWindow) Activator.CreateInstance(typeof(DockWindow));

            DockControl dock = null;

            // The dock comes from the context's Instance when that is set, and otherwise from the
            // Component of a DockControlViewActionList used as context. If neither applies, the
            // window is returned without an ID.
            if (this.Context.Instance != null)
            {
                dock = (DockControl)this.Context.Instance;
            }
            else if (this.Context is DockControlViewActionList)
            {
                dock = ((DockControlViewActionList)this.Context).Component as DockControl;
            }

            if (dock != null)
            {
                DockWindowCollection windows = null;
                string tabItemType = StringPool.ReadString(26946);

                if (dock.Page != null) 
                {
                    windows = new DockWindowCollection();

                    foreach (DockControl c in ControlSearch.FindControls<DockControl>(dock.Page, true))
                    {
                        foreach (DockWindow t in c.Windows)
                            windows.Add(t);
                    }
                }
                else
                    windows = dock.Windows;

                // Numbering starts at Count + 1 and climbs until an ID is unused. With three
                // windows named prefix1, prefix2 and prefix4, the first try is prefix4, which is
                // taken, so the new window gets prefix5.
                int count = windows.Count + 1;
                String itemID = String.Empty;
                do
                {
                    itemID = tabItemType + count;
                    count++;
                }
                while (windows.ContainsID(itemID));

                window.ID = itemID;
            }

            return window;
        }
    }
}
