using Microsoft.Practices.Unity;

namespace Drarotro.Look.Infrastructure
{
    public static class ModuleHelper
    {
        /// <summary>
        /// Builds the module through the container (which hands it to the module's constructor)
        /// and lets it register its types.
        /// </summary>
        public static IDrarotroModule RegisterModule<T>(IUnityContainer aContainer)
        {
            var module = (IDrarotroModule)aContainer.Resolve<T>();
            module.Initialize();
            return module;
        }
    }
}
