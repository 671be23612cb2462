using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Components;

namespace Drarotro.Look.Views
{
  /// <summary>
  /// The chart view: the Gantt chart, drawn again on Refresh; printing, preview and saving are
  /// its main panel's.
  /// </summary>
  public partial class GanttView : UserControl, IGanttView
  {
    private const string Title = "Timescaled Logic Diagram";

    public GanttView()
    {
      InitializeComponent();
    }

    public UIElement View
    {
      get { return this; }
    }

    public GanttBase GanttControl
    {
      get { return GanttChart; }
    }

    public void Refresh()
    {
      GanttChart.Refresh();
    }

    public void Print()
    {
      GanttChart.GanttMainPanel.Print(Title, true);
    }

    public void Save(string filename)
    {
      GanttChart.GanttMainPanel.Save(filename);
    }

    public void PrintPreview()
    {
      GanttChart.GanttMainPanel.PrintPreview(Title, true, null);
    }
  }
}
