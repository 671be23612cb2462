using System.Windows;
using System.Windows.Controls;

using IxvoTran.Diagramming;

namespace AnimateLinks
{
  public partial class MainPage : UserControl
  {
    public MainPage()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Animates control point 1 of each newly created link from the link's start point to its end
    /// point.
    /// </summary>
    private void OnLinkCreated(object sender, LinkEventArgs e)
    {
      // anmate new link
      DiagramLink link = e.Link;
      var animator = new LinkAnimator(link, 1);
      animator.Animate(link.StartPoint, link.EndPoint);
    }
  }
}
