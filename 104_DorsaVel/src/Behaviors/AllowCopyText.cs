using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DorsaVel.Behaviors
{
    /// <summary>
    /// Ctrl+C on an element with AllowCopyText copies its text (a node's text, a text block's or
    /// label's content) to the clipboard.
    /// </summary>
    public sealed class AllowCopyText
    {
        public static readonly DependencyProperty AllowCopyTextProperty = DependencyProperty.RegisterAttached("AllowCopyText", typeof(bool), typeof(AllowCopyText), new PropertyMetadata(false, OnAllowCopyTextChanged));

        public static bool GetAllowCopyText(DependencyObject d) => (bool)d.GetValue(AllowCopyTextProperty);

        public static void SetAllowCopyText(DependencyObject d, bool value) => d.SetValue(AllowCopyTextProperty, value);

        static void OnAllowCopyTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                element.KeyDown -= OnKeyDown;
                if ((bool)e.NewValue) element.KeyDown += OnKeyDown;
            }
        }

        static void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.C || (Keyboard.Modifiers & ModifierKeys.Control) == 0) return;
            var text = sender is Nodo n ? n.Texto : sender is TextBlock t ? t.Text : (sender as ContentControl)?.Content?.ToString();
            if (string.IsNullOrEmpty(text)) return;
            SystemClipboard.Copy(text);
            e.Handled = true;
        }
    }
}
