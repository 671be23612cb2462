using System.Windows;

namespace DorsaVel.Behaviors
{
    public sealed class ResourcesAttachedProperty
    {
        public static readonly DependencyProperty ResourcesProperty = DependencyProperty.RegisterAttached("Resources", typeof(ResourceDictionary), typeof(ResourcesAttachedProperty), new FrameworkPropertyMetadata((DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        {
            OnResourcesChanged((FrameworkElement)d, e);
        }));

        public static ResourceDictionary GetResources(FrameworkElement item) => item.Resources;
        public static void SetResources(FrameworkElement item, ResourceDictionary value) => item.Resources = value;

        private static void OnResourcesChanged(FrameworkElement item, DependencyPropertyChangedEventArgs e)
        {
            item.Resources = (ResourceDictionary)e.NewValue;
        }
    }
}
