using System.Windows;
using System.Windows.Media.Animation;

namespace IxvoTran.UI.Silverlight
{
    /// <summary>
    /// Animation helpers of the window host.
    /// </summary>
    internal static class Helpers
    {
        public static DoubleAnimation CreateDoubleAnimation(Duration duration, double from, double to)
        {
            return new DoubleAnimation() { Duration = duration, From = from, To = to };
        }

        /// <summary>
        /// Adds the timeline to the storyboard, then gives it its target and property; both must
        /// be set before the storyboard begins.
        /// </summary>
        public static void AssignTargetProperties(Storyboard storyboard, Timeline timeline, DependencyObject target, PropertyPath path)
        {
            storyboard.Children.Add(timeline);
            Storyboard.SetTarget(timeline, target);
            Storyboard.SetTargetProperty(timeline, path);
        }
    }
}
