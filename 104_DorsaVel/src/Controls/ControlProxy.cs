/*
 * Edits network proxy settings by linking the Proxy dependency property with six template parts:
 * type combo box, address, port, domain, user and password. When Proxy changes,
 * UpdateProxyProperties copies its fields into the parts. When a part changes,
 * OnPropertiesChangedFromView builds a new NetworkProxy from the parts and assigns it to Proxy, or
 * assigns null for the None type. Both directions share the IsUpdatingProperties flag so that the
 * writes of one do not start the other. Parts are only written after OnApplyTemplate has found
 * them and set _IsTemplateLoaded.
 */
using ValmeZo;
using DevExpress.Xpf.Editors;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    public class ControlProxy : Control
    {
        #region DependencyProperties
        /// <summary>
        /// Set once in the static constructor and exposed only through the read-only ProxyProperty.
        /// </summary>
        private static DependencyProperty _ProxyProperty;
        public static DependencyProperty ProxyProperty => _ProxyProperty;

        public INetworkProxy Proxy
        {
            get => (INetworkProxy)GetValue(ProxyProperty);
            set => SetValue(ProxyProperty, value);
        }

        // Cada vez que cambia la propiedad, tiene que setear el Proxy a sí mismo, x lo q entra en un loop infinito.
        // Aquí uso un booleano para que no se entre x esto en cambios de la propiedad @Proxy generados desde dentro del control.
        private bool IsUpdatingProperties;
        /// <summary>
        /// Runs on every Proxy change, including those made by OnPropertiesChangedFromView. In that
        /// case UpdateProxyProperties returns at once because the flag is still set.
        /// </summary>
        private static void OnProxyPropertyChanged(ControlProxy cp, DependencyPropertyChangedEventArgs e)
        {
            cp.UpdateProxyProperties();
        }
        #endregion

        #region ProxyProperties
        private ComboBox __ProxyType;
        /// <summary>
        /// Assigning a part through this wrapper subscribes the new part's change event to
        /// OnPropertiesChangedFromView, so user edits in it reach Proxy. Synchronized locks the
        /// instance while the part is swapped; the other five wrappers follow the same pattern.
        /// </summary>
        private ComboBox _ProxyType
        {
            get => __ProxyType;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                SelectionChangedEventHandler handler = (sender, e) => OnPropertiesChangedFromView();
                if (__ProxyType != null)
                {
                    __ProxyType.SelectionChanged -= handler;
                }

                __ProxyType = value;
                if (__ProxyType != null)
                {
                    __ProxyType.SelectionChanged += handler;
                }
            }
        }
        private TextBox __Address;
        private TextBox _Address
        {
            get => __Address;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                TextChangedEventHandler handler = (sender, e) => OnPropertiesChangedFromView();
                if (__Address != null)
                {
                    __Address.TextChanged -= handler;
                }

                __Address = value;
                if (__Address != null)
                {
                    __Address.TextChanged += handler;
                }
            }
        }
        /// <summary>
        /// The port editor's EditValue is an object, converted to an int when Proxy is rebuilt.
        /// </summary>
        private TextEdit __Port;
        private TextEdit _Port
        {
            get => __Port;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EditValueChangedEventHandler handler = (sender, e) => OnPropertiesChangedFromView();
                if (__Port != null)
                {
                    __Port.EditValueChanged -= handler;
                }

                __Port = value;
                if (__Port != null)
                {
                    __Port.EditValueChanged += handler;
                }
            }
        }
        private TextBox __Domain;
        private TextBox _Domain
        {
            get => __Domain;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                TextChangedEventHandler handler = (sender, e) => OnPropertiesChangedFromView();
                if (__Domain != null)
                {
                    __Domain.TextChanged -= handler;
                }

                __Domain = value;
                if (__Domain != null)
                {
                    __Domain.TextChanged += handler;
                }
            }
        }
        private TextBox __User;
        private TextBox _User
        {
            get => __User;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                TextChangedEventHandler handler = (sender, e) => OnPropertiesChangedFromView();
                if (__User != null)
                {
                    __User.TextChanged -= handler;
                }

                __User = value;
                if (__User != null)
                {
                    __User.TextChanged += handler;
                }
            }
        }
        private TextBox __Password;
        private TextBox _Password
        {
            get => __Password;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                TextChangedEventHandler handler = (sender, e) => OnPropertiesChangedFromView();
                if (__Password != null)
                {
                    __Password.TextChanged -= handler;
                }

                __Password = value;
                if (__Password != null)
                {
                    __Password.TextChanged += handler;
                }
            }
        }

        /// <summary>
        /// False until OnApplyTemplate has found the parts; until then UpdateProxyProperties leaves
        /// the parts untouched.
        /// </summary>
        private bool _IsTemplateLoaded;
        #endregion

        #region Constructors
        public ControlProxy()
        {
            _IsTemplateLoaded = false;
        }
        #endregion

        #region Constructor estático
        static ControlProxy()
        {
            // Each change is forwarded to UpdateProxyProperties; no default value is given, so
            // Proxy starts null.
            _ProxyProperty = DependencyProperty.Register(nameof(Proxy), typeof(INetworkProxy), typeof(ControlProxy), new FrameworkPropertyMetadata((d, e) => OnProxyPropertyChanged((ControlProxy)d, e)));

            ResourceDictionary resourceDictionary = new()
            {
                Source = new Uri(@"pack://application:,,,/DorsaVel;component/Themes/ControlProxyTemplate.xaml", UriKind.Absolute)
            };
            Control.TemplateProperty.OverrideMetadata(typeof(ControlProxy), new FrameworkPropertyMetadata(resourceDictionary[typeof(ControlProxy)]));
        }
        #endregion

        #region Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _ProxyType = this.FindTemplateElement<ComboBox>(@"PART_Combobox_Type");
            _Address = this.FindTemplateElement<TextBox>(@"PART_TextBox_Address");
            _Port = this.FindTemplateElement<TextEdit>(@"PART_TextBox_Port");
            _Domain = this.FindTemplateElement<TextBox>(@"PART_TextBox_Domain");
            _User = this.FindTemplateElement<TextBox>(@"PART_TextBox_User");
            _Password = this.FindTemplateElement<TextBox>(@"PART_TextBox_Password");
            // The flag is set before the call below so that a Proxy assigned before the template
            // existed is now copied into the parts.
            _IsTemplateLoaded = true;
            UpdateProxyProperties();
        }
        #endregion

        #region Métodos
        private void OnPropertiesChangedFromView()
        {
            // Skipped while UpdateProxyProperties is writing the parts. Each of those writes
            // raises a part change event, which would otherwise rebuild Proxy from a mix of new
            // and old fields after every single field.
            if (!IsUpdatingProperties)
            {
                IsUpdatingProperties = true;
                try
                {
                NetworkProxy p = null;
                // A null SelectedValue converts to 0. When the selection is None, p stays null and
                // Proxy is cleared.
                if (Convert.ToInt32(_ProxyType.SelectedValue) != (int)ProxyTypes.None)
                {
                    // A new object is built on every edit, so Proxy changes reference each time
                    // and bindings see each change. A null port EditValue gives 0, and text that
                    // is not a number makes Convert.ToInt32 throw, which leaves Proxy as it was.
                    p = new()
                    {
                        ProxyType = (ProxyTypes)Convert.ToInt32(_ProxyType.SelectedValue),
                        Address = _Address.Text,
                        Port = Convert.ToInt32(_Port.EditValue),
                        Username = _User.Text,
                        Password = _Password.Text,
                        Domain = _Domain.Text
                    };
                }
                // This fires OnProxyPropertyChanged, but the flag set above stops
                // UpdateProxyProperties from writing back into the parts the user is editing.
                Proxy = p;
                }
                catch (FormatException) { }
                catch (OverflowException) { }
                finally
                {
                    // Reset in finally, so a conversion error caught above does not leave the flag
                    // set and block both directions.
                    IsUpdatingProperties = false;
                }
            }
        }

        /// <summary>
        /// With a Proxy, every field is written, and the type goes through the combo box's
        /// SelectedValue. With a null Proxy, only the type is set to None and the other parts keep
        /// their previous text.
        /// </summary>
        private void UpdateProxyProperties()
        {
            if (!IsUpdatingProperties)
            {
                // Set before writing so that each part's change event returns at once in
                // OnPropertiesChangedFromView.
                IsUpdatingProperties = true;
                if (_IsTemplateLoaded)
                {
                    if (Proxy is not null)
                    {
                        _ProxyType.SelectedValue = Proxy.ProxyType;
                        _Address.Text = Proxy.Address;
                        _Port.EditValue = Proxy.Port;
                        _Domain.Text = Proxy.Domain;
                        _User.Text = Proxy.Username;
                        _Password.Text = Proxy.Password;
                    }
                    else
                    {
                        _ProxyType.SelectedValue = ProxyTypes.None;
                    }
                }
                IsUpdatingProperties = false;
            }
        }
        #endregion
    }
}
