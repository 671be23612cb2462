/*
 * Shows a text together with a message type and has no behavior of its own. The static constructor
 * registers both dependency properties. It then sets the default Template to a control template
 * loaded from a resource dictionary inside the DorsaVel assembly.
 */
using ValmeZo;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    public class ControlMessageBox : Control
    {
        #region DependencyProperties
        public static readonly DependencyProperty TextProperty;
        public string Text
        {
            get => (string)this.GetValue(TextProperty);
            set => this.SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty MessageTypeProperty;
        public MessageType MessageType
        {
            get => (MessageType)this.GetValue(MessageTypeProperty);
            set => this.SetValue(MessageTypeProperty, value);
        }
        #endregion

        #region Constructor
        public ControlMessageBox()
        {
        }
        #endregion

        #region Constructor estático
        static ControlMessageBox()
        {
            TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ControlMessageBox));
            MessageTypeProperty = DependencyProperty.Register(nameof(MessageType), typeof(MessageType), typeof(ControlMessageBox));

            // The dictionary is loaded once, when the type is first used. The template is looked
            // up with the control's Type as key, so the XAML entry must use that key or the
            // default template ends up null.
            ResourceDictionary resourceDictionary = new()
            {
                Source = new Uri(@"pack://application:,,,/DorsaVel;component/Themes/ControlMessageBoxTemplate.xaml", UriKind.Absolute)
            };
            ControlMessageBox.TemplateProperty.OverrideMetadata(typeof(ControlMessageBox), new FrameworkPropertyMetadata(resourceDictionary[typeof(ControlMessageBox)]));
        }
        #endregion
    }
}
