/*
 * A behavior attached to a docking pane that refreshes the pane's actual border brush whenever its
 * BorderBrush or FloatingActiveBorderBrush changes. It does this by invoking the pane's non-public
 * UpdateActualBorderBrush method through reflection, passing the pane's layout item as a
 * LayoutPanel. Attaching subscribes to both property-change notifications, and detaching removes
 * the same two handlers. The reflected method handle is resolved once per type and shared by every
 * instance.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Docking;

namespace BellaLin.View
{
    // ----------------------------------------------------------------------
    public class FixForSelectedPanelBorder : Behavior<DevExpress.Xpf.Docking.VisualElements.DockPane>
    {
        /// <summary>
        /// Resolved once in the static constructor below and reused for every attached pane.
        /// </summary>
        private static readonly MethodInfo updateActualBorderBrush;

        // ------------------------------------------------------------------
        static FixForSelectedPanelBorder()
        {
            // Para que esto funcione la propiedad ActualBorderBrush tiene que ser publica, pero como no lo es 
            // se utiliza la reflexion para invocarla y que pase por el setter y llame a OnActualBorderBrushChanged que 
            // contiene el codigo que colorea el borde del panel con el color del tema.
            updateActualBorderBrush = typeof(DevExpress.Xpf.Docking.VisualElements.DockPane).GetMethod("UpdateActualBorderBrush", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        // ------------------------------------------------------------------
        void OnBorderBrushChanged(object sender, EventArgs e)
        {
            // The as-cast yields null when the pane is not a psvContentControlBase, and then
            // nothing is invoked. The same holds when the pane has no LayoutItem.
            if ((AssociatedObject as DevExpress.Xpf.Docking.VisualElements.psvContentControlBase)?.LayoutItem != null)
            {
                // The single argument is the LayoutItem cast to LayoutPanel, which is null when
                // the item is some other layout type.
                updateActualBorderBrush.Invoke(AssociatedObject, new object[] { (AssociatedObject as DevExpress.Xpf.Docking.VisualElements.psvContentControlBase).LayoutItem as LayoutPanel });
            }
        }

        // ------------------------------------------------------------------
        protected override void OnAttached()
        {
            base.OnAttached();
            // AddValueChanged keeps a strong reference to the handler, so the matching
            // RemoveValueChanged calls in OnDetaching are what release this behavior from the
            // pane.
            DependencyPropertyDescriptor.FromProperty(Control.BorderBrushProperty, typeof(DevExpress.Xpf.Docking.VisualElements.DockPane)).AddValueChanged(AssociatedObject, OnBorderBrushChanged);
            DependencyPropertyDescriptor.FromProperty(DevExpress.Xpf.Docking.VisualElements.DockPane.FloatingActiveBorderBrushProperty, typeof(DevExpress.Xpf.Docking.VisualElements.DockPane)).AddValueChanged(AssociatedObject, OnBorderBrushChanged);
        }

        // ------------------------------------------------------------------
        protected override void OnDetaching()
        {
            // The handlers are removed with the same property and owner-type pairs used when
            // attaching. This runs before base.OnDetaching, while AssociatedObject is still set.
            DependencyPropertyDescriptor.FromProperty(Control.BorderBrushProperty, typeof(DevExpress.Xpf.Docking.VisualElements.DockPane)).RemoveValueChanged(AssociatedObject, OnBorderBrushChanged);
            DependencyPropertyDescriptor.FromProperty(DevExpress.Xpf.Docking.VisualElements.DockPane.FloatingActiveBorderBrushProperty, typeof(DevExpress.Xpf.Docking.VisualElements.DockPane)).RemoveValueChanged(AssociatedObject, OnBorderBrushChanged);
            base.OnDetaching();
        }
    }
}
