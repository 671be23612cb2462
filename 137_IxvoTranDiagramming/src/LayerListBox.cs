/*
 * A list box whose item containers are LayerListBoxItem objects, each given the LayerListView held
 * in LayerList when the container is created; containers made before LayerList is set keep a null
 * ParentView.
 */
using Windows.Foundation;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LayerListBox : ListBox
    {
        LayerListView _layerList;

        public LayerListBox()
        { }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LayerListBoxItem(this.LayerList);
        }

        internal LayerListView LayerList
        {
            get
            {
                return _layerList;
            }
            set
            {
                _layerList = value;
            }
        }
    }
}
