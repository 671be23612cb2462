/*
 * The Gantt chart view, which can be refreshed, printed, previewed and saved to a file path.
 */
using System.Windows;
using Drarotro.Look.Components;

namespace Drarotro.Look.Views
{
  public interface IGanttView
  {
    object DataContext { get; set; }
    UIElement View { get; }
    void Refresh();
    GanttBase GanttControl { get; }
    void Print();
    void Save(string filename);
    void PrintPreview();
  }
}
