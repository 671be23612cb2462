// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BaseEdit)d).EditValueChanged?.Invoke(d, new EditValueChangedEventArgs(e.OldValue, e.NewValue))));
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public event EditValueChangedEventHandler EditValueChanged;
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class TextEditBase : BaseEdit { }

    public class TextEdit : TextEditBase
    {
        public int CaretIndex { get; set; }
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    public class ButtonEdit : TextEdit { }

    public class PopupBaseEdit : ButtonEdit
    {
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupBaseEdit));
        public bool IsPopupOpen { get => (bool)GetValue(IsPopupOpenProperty); set => SetValue(IsPopupOpenProperty, value); }
        public void ShowPopup() => IsPopupOpen = true;
        public void ClosePopup() => IsPopupOpen = false;
    }

    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(LookUpEditBase));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    }

    public class ComboBoxEdit : LookUpEditBase { }

    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, TimeSpan }
}

namespace DevExpress.Xpf.Editors.Settings { internal static class NamespaceAnchor { } }
