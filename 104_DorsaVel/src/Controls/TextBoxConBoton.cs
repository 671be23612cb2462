using System.Windows;
using System.Windows.Input;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A text box of a value with a button beside it whose command changes the value.
    /// </summary>
    public class TextBoxConBoton : TextBoxValue
    {
        public static readonly DependencyProperty ButtonCommandProperty = DependencyProperty.Register(nameof(ButtonCommand), typeof(ICommand), typeof(TextBoxConBoton));

        public ICommand ButtonCommand { get => (ICommand)GetValue(ButtonCommandProperty); set => SetValue(ButtonCommandProperty, value); }
    }
}
