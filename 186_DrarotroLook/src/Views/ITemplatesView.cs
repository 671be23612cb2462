/*
 * The templates dialog, which can be bound, shown and hidden.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Views
{
  public interface ITemplatesView
  {
    object DataContext { get; set; }
    void Show();
    void Hide();
  }
}
