using System.Windows;
using System.Windows.Controls;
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

        static TextBoxConBoton()
        {
            // The text box's own look with the button at its right ("...").
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, new System.Windows.TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new System.Windows.TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.BackgroundProperty, new System.Windows.TemplateBindingExtension(BackgroundProperty));
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(DockPanel.DockProperty, Dock.Right);
            button.SetValue(ContentControl.ContentProperty, "...");
            button.SetValue(FocusableProperty, false);
            button.SetValue(Button.CommandProperty, new System.Windows.TemplateBindingExtension(ButtonCommandProperty));
            var host = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ContentHost");
            dock.AppendChild(button);
            dock.AppendChild(host);
            border.AppendChild(dock);
            TemplateProperty.OverrideMetadata(typeof(TextBoxConBoton), new FrameworkPropertyMetadata(new ControlTemplate(typeof(TextBoxConBoton)) { VisualTree = border }));
        }
    }
}
