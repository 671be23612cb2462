/*
 * A list box item that holds its owning LayerListView in the ParentView dependency property, and
 * sets DefaultStyleKey so its default style is looked up by this type.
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
    public class LayerListBoxItem : ListBoxItem
    {
        public LayerListBoxItem()
        { 
            DefaultStyleKey = typeof(LayerListBoxItem);
        }

        /// <summary>
        /// Chains to the parameterless constructor so DefaultStyleKey is set before ParentView.
        /// </summary>
        public LayerListBoxItem(LayerListView parentView)
            : this()
        {
            ParentView = parentView;
        }

        public LayerListView ParentView
        {
            get { return (LayerListView)GetValue(ParentViewProperty); }
            set { SetValue(ParentViewProperty, value); }
        }

        /// <summary>
        /// Defaults to null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty
            ParentViewProperty = DependencyProperty.Register(
            "ParentView", typeof(LayerListView), typeof(LayerListBoxItem),
            new PropertyMetadata(null));
    }
}
