using Microsoft.Practices.Unity;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Resources
{
    /// <summary>
    /// Registers the program's resources: the translator of language ids.
    /// </summary>
    public class P6LookResourceModule : IDrarotroModule
    {
        public P6LookResourceModule(IUnityContainer aContainer)
        {
            this.Container = aContainer;
        }

        public void Initialize()
        {
            Container.RegisterType<ITranslator, Translator>(new ContainerControlledLifetimeManager());
        }

        public IUnityContainer Container { get; private set; }
    }
}
