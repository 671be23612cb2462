using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace Drarotro.Look.Views
{
  /// <summary>
  /// The main window: the menu of the main view model's commands over the content area, which
  /// it registers in the container as "ContentArea" for the Gantt view.
  /// </summary>
  public partial class MainWindow : Window, IMainView
  {
    private readonly IUnityContainer _container;

    public MainWindow(IUnityContainer aContainer)
    {
      _container = aContainer;
      InitializeComponent();
      Initialize();
    }

    public void Initialize()
    {
      _container.RegisterInstance<Panel>("ContentArea", ContentArea);
    }
  }
}
