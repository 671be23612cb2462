using System.Windows;
using Drarotro.Look.ViewModels.Views;

namespace Drarotro.Look.Views
{
  /// <summary>
  /// The options dialog: a page per section of the template.
  /// </summary>
  public partial class GanttOptionsDialog : Window, IGanttOptionsDialogView
  {
    /// <summary>
    /// The page of each section in the order of the template's ErrorProviders (time scale, bar
    /// format, bar content, relationship lines, group and sort, page setup, advanced, page
    /// settings): bar format and content share the Bars page, the page settings the Page Setup.
    /// </summary>
    private static readonly int[] SectionPages = { 0, 1, 1, 2, 3, 4, 5, 4 };

    public GanttOptionsDialog()
    {
      InitializeComponent();
    }

    public UIElement View
    {
      get { return this; }
    }

    public void SetSelectedTabIndex(int index)
    {
      OptionsTabs.SelectedIndex = SectionPages[index];
    }

    public void ReportValidationError()
    {
      MessageBox.Show(this, "One or more fields contain invalid data.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
    }
  }
}
