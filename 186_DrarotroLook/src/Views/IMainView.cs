/*
 * The main window as the main view model uses it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Views
{
  public interface IMainView 
  {
    void Show();
    void Hide();
    object DataContext { get; set; }
    void Initialize();
  }
}
