using System.Windows;

namespace TalviRia.View
{
    public partial class PanelBindingConfigurationUserSelection
    {
        /// <summary>
        /// The user or group chosen in the tree.
        /// </summary>
        void OnSelectedUserChanged(object sender, RoutedPropertyChangedEventArgs<object> e) => SelectedUser = (e.NewValue as NodeUserBase)?.Item;
    }
}
