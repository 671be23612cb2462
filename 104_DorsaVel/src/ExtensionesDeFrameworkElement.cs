using System.Windows;

namespace DorsaVel
{
    public static class ExtensionesDeFrameworkElement
    {
        /// <summary>
        /// Reads the element's properties again into its bindings' copy (PanelBase.EstablecerViewModel).
        /// </summary>
        public static void NotifySomePropertiesMightHaveChanged(this FrameworkElement element) => (element.DataContext as ViewModelClon<object>)?.NotifySomePropertiesMightHaveChanged();
    }
}
