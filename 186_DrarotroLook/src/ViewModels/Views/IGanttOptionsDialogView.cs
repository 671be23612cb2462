/*
 * The options dialog view, as the options view model sees it, including its tabs and validation
 * reporting.
 */
using System.Windows;

namespace Drarotro.Look.ViewModels.Views
{
  public interface IGanttOptionsDialogView
  {
    UIElement View { get; }
    object DataContext { get; set; }
    void Show();
    void SetSelectedTabIndex(int index);
    void ReportValidationError();
  }
}
