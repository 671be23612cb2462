using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// What the application runs on and with: the runtime, the user, the registered servers, the
    /// open document and the installation, one tab each.
    /// </summary>
    public class PanelEnvironmentInformation : PanelBase
    {
        PanelEnvironmentInformation(PanelEnvironmentInformationViews view) : base(Common.Language.Literals.Environment)
        {
            var tabs = new TabControl();
            foreach (PanelEnvironmentInformationViews v in Enum.GetValues(typeof(PanelEnvironmentInformationViews)))
                tabs.Items.Add(new TabItem
                {
                    Header = v.ToString(),
                    Content = new TextBox { Text = Text(v), IsReadOnly = true, FontFamily = new FontFamily("Consolas, Courier New"), VerticalScrollBarVisibility = ScrollBarVisibility.Auto }
                });
            tabs.SelectedIndex = (int)view;
            Content = tabs;
            StartSize = new Size(700, 450);
            MostrarBtnCancelar = false;
        }

        static string Text(PanelEnvironmentInformationViews view)
        {
            switch (view)
            {
                case PanelEnvironmentInformationViews.Runtime:
                    return string.Join(Environment.NewLine, ".NET: " + Device.FrameworkDescription, Statics.OperatingSystem.FullName,
                        "64 bit: " + Environment.Is64BitProcess, "Culture: " + System.Globalization.CultureInfo.CurrentCulture.Name);
                case PanelEnvironmentInformationViews.User:
                    return string.Join(Environment.NewLine, Environment.UserDomainName + "\\" + Environment.UserName, Environment.MachineName, Config.Directory.FullName);
                case PanelEnvironmentInformationViews.Server:
                    return string.Join(Environment.NewLine, Config.Common.Servers.EmptyIfNull().Select(s => s.Name + ": " + s.Location?.Localizator));
                case PanelEnvironmentInformationViews.Document:
                    return Instances.Current.Location?.Localizator ?? string.Empty;
                default:
                    return string.Join(Environment.NewLine, EntryAssembly.LongDescription, EntryAssembly.ReleaseMode.DescriptionAttribute(), EntryAssembly.Assembly.Location);
            }
        }

        public static void Show(PanelEnvironmentInformationViews view) => VentanaBase.MostrarVentana(new PanelEnvironmentInformation(view));
    }
}
