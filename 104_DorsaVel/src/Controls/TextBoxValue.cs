using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A text box that shows an object (Value): its DisplayMemberPath member, or its text.
    /// </summary>
    public class TextBoxValue : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(object), typeof(TextBoxValue),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ValueChanged((TextBoxValue)d, e)));
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(nameof(DisplayMemberPath), typeof(string), typeof(TextBoxValue),
            new FrameworkPropertyMetadata(null, (d, e) => ValueChanged((TextBoxValue)d, e)));

        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }

        /// <summary>
        /// Whether the text doesn't give a valid value (a field sets it as it checks its value).
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.Register(nameof(HasError), typeof(bool), typeof(TextBoxValue));
        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }

        /// <summary>
        /// Set while the value is being taken from the typed text, so the text isn't rewritten.
        /// </summary>
        protected bool IsUpdatingValueFromText { get; set; }

        /// <summary>
        /// Set while the text is being rewritten from the value, so it isn't read back.
        /// </summary>
        protected bool IsUpdatingTextFromValue { get; set; }

        public static void ValueChanged(TextBoxValue tb, DependencyPropertyChangedEventArgs e) => tb.OnValueChanged(e);

        protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsUpdatingValueFromText) return;
            IsUpdatingTextFromValue = true;
            Text = TextoDelValue();
            IsUpdatingTextFromValue = false;
        }

        /// <summary>
        /// The text that shows the value.
        /// </summary>
        protected virtual string TextoDelValue()
        {
            if (Value == null) return string.Empty;
            if (string.IsNullOrEmpty(DisplayMemberPath)) return Value.ToString();
            return Value.GetType().GetProperty(DisplayMemberPath)?.GetValue(Value)?.ToString() ?? string.Empty;
        }
    }
}
