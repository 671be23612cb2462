/*
 * Sets up and starts the application through a Unity container: InitModules registers each module
 * via ModuleHelper, then Run resolves the application model, gives it the XML source, points the
 * template provider at a per-user file and executes.
 */
using System;
using System.IO;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses;
using Drarotro.Look.Components;
using Drarotro.Look.DataAccess;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.Resources;
using Drarotro.Look.ViewModels;
using Drarotro.Look.Views;

namespace Drarotro.Look
{
    public class BootStrapper
    {
        private IUnityContainer _container;

        public BootStrapper(IUnityContainer uc)
        {
            _container = uc;
        }

        public void InitModules()
        {
            RegisterModule<P6LookResourceModule>();
            RegisterModule<BusinessProcessesModule>();
            RegisterModule<ComponentModule>();
            RegisterModule<DomainModule>();
            RegisterModule<DataAccessModule>();
            RegisterModule<ViewsModule>();
            RegisterModule<ViewModelsModule>();
        }

        /// <summary>
        /// Returns the module that ModuleHelper registers; InitModules ignores this return value.
        /// </summary>
        private IDrarotroModule RegisterModule<T>()
        {
            return ModuleHelper.RegisterModule<T>(_container);
        }

        public void Run(string xmlfile)
        {
            var apm = _container.Resolve<ApplicationModel>();
            apm.SetupXmlSource(xmlfile);

            var tp = _container.Resolve<ITemplateProvider>();
            // Set before Execute so that execution can use it; the subpath has a hard-coded
            // backslash, giving for example %LOCALAPPDATA%\Drarotro P6 Professional\templates.xml
            // on Windows.
            tp.TemplateFileName = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Drarotro P6 Professional\\templates.xml");

            apm.Execute();
        }
    }
}
