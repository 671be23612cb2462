/*
 * Submenu link carrying its own Element and DefaultDocumentName. BotonExportar's hover strategy
 * prefers these over the item's values whenever they are not null. Neither property has a change
 * callback, so a new value takes effect only at the next mouse enter on this link.
 */
using DevExpress.Xpf.Bars;
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo;
using System.Windows;

namespace BellaLin.View
{
    public class BotonExportarLink : DevExpress.Xpf.Bars.BarSubItemLink
    {
        public BotonExportarLink() { }

        /// <summary>
        /// Registered without metadata, so setting it triggers nothing until the next hover copies
        /// it.
        /// </summary>
        public static readonly DependencyProperty ElementProperty = DependencyProperty.Register("Element", typeof(FrameworkElement), typeof(BotonExportarLink));
        
        public FrameworkElement Element
        {
            get => (FrameworkElement)GetValue(ElementProperty);
            set => SetValue(ElementProperty, value);
        }

        public static readonly DependencyProperty DefaultDocumentNameProperty = DependencyProperty.Register("DefaultDocumentName", typeof(string), typeof(BotonExportarLink));
        
        public string DefaultDocumentName
        {
            get => Conversions.ToString(GetValue(DefaultDocumentNameProperty));
            set => SetValue(DefaultDocumentNameProperty, value);
        }
    }
}
