using Microsoft.Practices.Unity;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.ViewModels.Views;

namespace Drarotro.Look.Views
{
  /// <summary>
  /// Registers the views the view models ask for. The options dialog is made anew each time it
  /// is shown; the others are one each.
  /// </summary>
  public class ViewsModule : IDrarotroModule
  {
    public ViewsModule(IUnityContainer aContainer)
    {
      this.Container = aContainer;
    }

    public void Initialize()
    {
      Container.RegisterType<IMainView, MainWindow>(new ContainerControlledLifetimeManager());
      Container.RegisterType<IGanttView, GanttView>(new ContainerControlledLifetimeManager());
      Container.RegisterType<ITemplatesView, TemplatesWindow>(new ContainerControlledLifetimeManager());
      Container.RegisterType<IGanttOptionsDialogView, GanttOptionsDialog>();
    }

    public IUnityContainer Container { get; private set; }
  }
}
