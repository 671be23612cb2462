/*
 * Exposes one shared settings instance, created once in a static field and wrapped by Synchronized
 * so that access to it is synchronized across threads.
 */
using System.Configuration;

namespace IxvoTran.DataViews.Wpf.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance =
            ((Settings)(Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
