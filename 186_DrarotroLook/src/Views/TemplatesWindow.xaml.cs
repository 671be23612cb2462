using System.ComponentModel;
using System.Windows;

namespace Drarotro.Look.Views
{
  /// <summary>
  /// The templates dialog; it is shown again and again, so closing it only hides it.
  /// </summary>
  public partial class TemplatesWindow : Window, ITemplatesView
  {
    public TemplatesWindow()
    {
      InitializeComponent();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      e.Cancel = true;
      Hide();
    }
  }
}
