/*
 * Saves a docking tree into a ValmeZo.Layout. Load records a node's sizes and kind, and
 * CreateLayout builds and loads a new Layout for each child, so the two methods recurse through
 * the whole tree.
 */
using ValmeZo;
using DorsaVel;
using BellaLin.View;
using DevExpress.Xpf.Docking;
using System.Linq;
using System.Windows.Controls;

namespace BellaLin
{
    public static class ExtensionesDeLayout
    {
        public static void Load(this ValmeZo.Layout layout, BaseLayoutItem @base)
        {
            layout.ItemWidth = @base.ItemWidth.ToString();
            layout.ItemHeight = @base.ItemHeight.ToString();
            if (@base is LayoutPanel)
            {
                layout.Orientation = LayoutOrientation.Terminal;
                layout.Items = null;
                // Every LayoutPanel reaching this point must be a PanelView, because the cast
                // throws otherwise.
                layout.DataPanel = ((PanelView)@base).Panel;
            }
            else
            {
                var g = (LayoutGroup)@base;
                // Tabbed is tested first because a TabbedGroup is also a LayoutGroup with its own
                // Orientation.
                if (@base is TabbedGroup)
                {
                    layout.Orientation = LayoutOrientation.Tabbed;
                }
                else
                {
                    layout.Orientation = g.Orientation == Orientation.Horizontal ? LayoutOrientation.Horitzontal : LayoutOrientation.Vertical;
                }
                layout.Items = g.Items.Select(i => (ILayout)CreateLayout(i)).ToList();
            }
        }

        private static ValmeZo.Layout CreateLayout(BaseLayoutItem i)
        {
            ValmeZo.Layout layout = new ValmeZo.Layout();
            layout.Load(i);
            return layout;
        }
    }
}
