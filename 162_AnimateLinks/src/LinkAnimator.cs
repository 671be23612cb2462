/*
 * Animates one control point of a diagram link. A storyboard drives the Point dependency property,
 * and each change writes the new value into the link's ControlPoints at the chosen index, then
 * calls UpdateFromPoints.
 */
using System.Windows;
using System.Windows.Media.Animation;
using IxvoTran.Diagramming;

namespace AnimateLinks
{
  public class LinkAnimator : DependencyObject
  {
    /// <summary>
    /// The change callback is what turns each animated value into a link update.
    /// </summary>
    public static DependencyProperty PointProperty =
      DependencyProperty.Register(
        "Point", typeof(Point), typeof(LinkAnimator),
        new PropertyMetadata(OnPointChanged));

    private static void OnPointChanged(
      DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var animator = (LinkAnimator)d;
      var link = animator.link;

      link.ControlPoints[animator.pointIndex] = (Point)e.NewValue;
      link.UpdateFromPoints();
    }
    
    private DiagramLink link;
    private int pointIndex;

    public LinkAnimator(DiagramLink link, int pointIndex)
    {
      this.link = link;
      this.pointIndex = pointIndex;
    }

    public Point Point
    {
      get { return (Point)GetValue(PointProperty); }
      set { SetValue(PointProperty, value); }
    }

    public void Animate(Point from, Point to)
    {
      var pointAnim = new PointAnimation();
      pointAnim.From = from;
      pointAnim.To = to;

      Storyboard sb = new Storyboard();
      sb.Children.Add(pointAnim);
      // The target is this non-visual object, so the animation writes Point here rather than to
      // any UI element.
      Storyboard.SetTarget(pointAnim, this);
      Storyboard.SetTargetProperty(
        pointAnim, new PropertyPath(PointProperty));

      sb.Begin();
    }
  }
}
