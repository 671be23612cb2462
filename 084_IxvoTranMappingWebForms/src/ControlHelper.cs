/*
 * Searches a control tree depth-first for a control with the given id, trying each control's own
 * FindControl before descending into its children; returns null if nothing matches.
 */
using System.Web.UI;

namespace IxvoTran.Mapping.WebForms
{
    public class ControlHelper
    {
        public static Control FindControlRecursive(Control root, string id)
        {
            Control c = root.FindControl(id);
            if (c != null)
                return c;

            foreach (Control tmp in root.Controls)
            {
                c = FindControlRecursive(tmp, id);
                if (c != null)
                    return c;
            }

            return null;
        }
    }
}
