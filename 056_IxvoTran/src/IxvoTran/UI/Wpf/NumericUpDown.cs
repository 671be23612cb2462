/*
 * Implements a WPF spin box whose double Value is kept between Minimum and Maximum and shown as
 * text in a templated TextBox with increase and decrease buttons. Typing, Enter, losing focus, the
 * buttons and the property-changed callbacks all change the number through UpdateText, which
 * clamps it, assigns Value and rewrites the text. Assigning Value re-enters UpdateText through the
 * Value callback, and rewriting the text raises TextChanged, so the editAllowed flag stops the
 * text handler from recursing into itself. Until OnApplyTemplate runs, UpdateText only stores the
 * clamped Value and shows no text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Represents a numeric up/down control.
    /// </summary>
    public class NumericUpDown : Control
    {
        /// <summary>
        /// Negative sizes are reset to 0 by OnButtonSizeChanged.
        /// </summary>
        public static readonly DependencyProperty ButtonSizeProperty =
            DependencyProperty.Register("ButtonSize", typeof(double), typeof(NumericUpDown),
                new PropertyMetadata(20.0, new PropertyChangedCallback(OnButtonSizeChanged)));

        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(NumericUpDown), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonOverBackgroundProperty =
            DependencyProperty.Register("ButtonOverBackground", typeof(Brush), typeof(NumericUpDown), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonPressedBackgroundProperty =
            DependencyProperty.Register("ButtonPressedBackground", typeof(Brush), typeof(NumericUpDown), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonBorderBrushProperty =
            DependencyProperty.Register("ButtonBorderBrush", typeof(Brush), typeof(NumericUpDown), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonBorderThicknessProperty =
            DependencyProperty.Register("ButtonBorderThickness", typeof(Thickness), typeof(NumericUpDown),
                new PropertyMetadata(new Thickness(1.0)));

        /// <summary>
        /// Defaults give a range of -100 to 100; the callbacks on Minimum and Maximum keep Minimum
        /// no greater than Maximum and re-clamp Value whenever either bound changes.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(NumericUpDown),
                new PropertyMetadata(-100.0, new PropertyChangedCallback(OnMinimumChanged)));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(NumericUpDown),
                new PropertyMetadata(100.0, new PropertyChangedCallback(OnMaximumChanged)));

        /// <summary>
        /// Step used by both buttons, and the amount by which they wrap when AutoReverse is on.
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty =
               DependencyProperty.Register("SmallChange", typeof(double), typeof(NumericUpDown), new PropertyMetadata(1.0));

        internal static readonly DependencyProperty LargeChangeProperty =
               DependencyProperty.Register("LargeChange", typeof(double), typeof(NumericUpDown), new PropertyMetadata(5.0));

        /// <summary>
        /// Every change is routed through OnValueChanged, so the text follows Value however it is
        /// set, including from bindings.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDown),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));

        /// <summary>
        /// DecimalDigits, IsSnappingToNumberDigits and ValueFormat share OnFormatChangedCallback,
        /// so changing any of them reformats the displayed text.
        /// </summary>
        public static readonly DependencyProperty DecimalDigitsProperty =
            DependencyProperty.Register("DecimalDigits", typeof(int), typeof(NumericUpDown),
                new PropertyMetadata(2, new PropertyChangedCallback(OnFormatChangedCallback)));

        internal static readonly DependencyProperty IsSnappingToNumberDigitsProperty =
            DependencyProperty.Register("IsSnappingToNumberDigits",
                                        typeof(bool),
                                        typeof(NumericUpDown),
                                        new PropertyMetadata(false, new PropertyChangedCallback(OnFormatChangedCallback)));

        /// <summary>
        /// Gets or sets whether clicking up/down arrows will result in cycling through minimum and maximum.
        /// </summary>
        public static readonly DependencyProperty AutoReverseProperty =
            DependencyProperty.Register("AutoReverse", typeof(bool), typeof(NumericUpDown),
                new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets whether the user is allowed to edit the value directly in the textbox.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(NumericUpDown),
                new PropertyMetadata(true));

        internal static readonly DependencyProperty ValueFormatProperty =
            DependencyProperty.Register("ValueFormat",
                                        typeof(NumericValueFormat),
                                        typeof(NumericUpDown),
                                        new PropertyMetadata(NumericValueFormat.Numeric, new PropertyChangedCallback(OnFormatChangedCallback)));

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment",
                                        typeof(TextAlignment),
                                        typeof(NumericUpDown),
                                        new PropertyMetadata(TextAlignment.Right));

        /// <summary>
        /// Template parts, null until OnApplyTemplate has run; UpdateText checks txtBox for null
        /// for this reason.
        /// </summary>
        private TextBox txtBox;
        private IxvoTranButton upBut;
        private IxvoTranButton downBut;

        static NumericUpDown()
        {
            // Points the default style key at this type, so the control takes its template from
            // the style keyed by NumericUpDown.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown),
                   new FrameworkPropertyMetadata(typeof(NumericUpDown)));
        }

        public NumericUpDown()
        {
            SnapsToDevicePixels = true;
        }

        /// <summary>
        /// Re-entrancy guard for TextChanged: cleared while the handler runs, so the Text
        /// assignment inside its own UpdateText call is not parsed a second time.
        /// </summary>
        bool editAllowed = true;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must provide a TextBox and two IxvoTranButton parts with these names;
            // if any is missing, the handler attachment below throws on a null reference.
            txtBox = GetTemplateChild("PART_numericBox") as TextBox;
            txtBox.TextChanged += TextChanged;
            txtBox.LostFocus += LostFocused;
            txtBox.KeyDown += KeyWasPressed;
            txtBox.AllowDrop = false;

            upBut = GetTemplateChild("PART_IncreaseBut") as IxvoTranButton;
            downBut = GetTemplateChild("PART_DecreaseBut") as IxvoTranButton;

            upBut.Click += IncreaseButtonClicked;
            downBut.Click += DecreaseButtonClicked;

            // Shows the current Value, since earlier UpdateText calls had no TextBox to write to.
            UpdateText(Value);
        }

        private bool AllowKey(KeyEventArgs args)
        {
            // Digit keys
            return
                (args.Key >= Key.D0 && args.Key <= Key.D9) ||

                // Numpad keys
                (args.Key >= Key.NumPad0 && args.Key <= Key.NumPad9);
        }

        /// <summary>
        /// Filters keystrokes before the TextBox sees them: digits pass, Enter commits, and minus
        /// and period pass only in the positions checked below.
        /// </summary>
        private void KeyWasPressed(object sender, KeyEventArgs args)
        {
            // Do not allow letters.
            var allow = AllowKey(args);

            if (args.Key == Key.Enter)
            {
                try
                {
                    // Enter commits the typed text; if it does not parse, the text reverts to the
                    // formatting of the current Value.
                    UpdateText(double.Parse(txtBox.Text));
                }
                catch
                {
                    UpdateText(Value);
                }
            }
            else if (args.Key == Key.OemMinus && txtBox.SelectionStart > 0)
            {
                // A minus sign is accepted only with the caret at the start of the text.
                args.Handled = true;
                return;
            }
            else if (args.Key == Key.OemPeriod && 
                (txtBox.Text.Contains("."))
                || (args.Key == Key.OemPeriod && txtBox.SelectionStart == 0)
                || (args.Key == Key.OemPeriod && IsSnappingToNumberDigits && DecimalDigits == 0))
            {
                // A period is blocked if one is already present, if the caret is at the start, or
                // if snapping is on with zero decimal digits.
                args.Handled = true;
                return;
            }
            else if (!allow && args.Key != Key.OemMinus && args.Key != Key.OemPeriod)
            {
                // Any other key that is not a digit is swallowed by marking it handled.
                args.Handled = true;
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs args)
        {
            if (!editAllowed) return;
            editAllowed = false;

            // Text beginning with '-' is not parsed; it is replaced with the formatting of the
            // current Value.
            if (txtBox.Text.StartsWith("-"))
            {
                UpdateText(Value);
            }
            else if (!txtBox.Text.EndsWith(".") && !(txtBox.Text.Contains(".") && txtBox.Text.EndsWith("0")))
            {
                // Text ending in '.', or in '0' after a point, is left unparsed so the user can keep typing decimals.
                // Parsing "3." would reformat it and drop the point before "3.5" is complete.
                try
                {
                    // Text that fails to parse is left as typed, to be committed or reverted later
                    // by Enter or by losing focus.
                    UpdateText(double.Parse(txtBox.Text));
                }
                catch { }
            }
            editAllowed = true;
        }

        private void LostFocused(object sender, RoutedEventArgs args)
        {
            try
            {
                // Losing focus commits the text the same way Enter does, reverting to the current
                // Value when parsing fails.
                UpdateText(double.Parse(txtBox.Text));
            }
            catch {
                UpdateText(Value);
            }
        }

        private void IncreaseButtonClicked(object sender, EventArgs args)
        {
            // With AutoReverse, stepping past Maximum wraps to Minimum: with Maximum 100, Value
            // 99.5 and SmallChange 1, 100.5 exceeds 100, so the value becomes -100. Without it,
            // UpdateText clamps 100.5 down to 100.
            if (AutoReverse)
            {
                if (Value + SmallChange > Maximum)
                {
                    UpdateText(Minimum);
                    return;
                }
            }
            UpdateText(Value + SmallChange);
        }

        private void DecreaseButtonClicked(object sender, EventArgs args)
        {
            if (AutoReverse)
            {
                // Mirror of the increase case: stepping below Minimum wraps to Maximum when
                // AutoReverse is on, otherwise UpdateText clamps to Minimum.
                if (Value - SmallChange < Minimum)
                {
                    UpdateText(Maximum);
                    return;
                }
            }
            UpdateText(Value - SmallChange);
        }

        private void UpdateText(double newValue)
        {
            // Clamps into [Minimum, Maximum] before assigning. If the assignment changes Value,
            // the Value callback calls UpdateText again with the same number, so the text is
            // written by both the inner and the outer call.
            Value = Math.Min(Math.Max(newValue, Minimum), Maximum);

            string newString = String.Empty;
            if (!IsSnappingToNumberDigits)
            {
                // Without snapping, the text is the default ToString of the double, with no fixed
                // number of decimals.
                newString = Value.ToString();
            }
            else
            {
                // Builds a custom format string of "0." followed by DecimalDigits zeros; with 2
                // digits this gives "0.00", which turns 3.14159 into "3.14" and 3 into "3.00".
                var digits = new System.Collections.Generic.List<char>("0.".ToCharArray());
                for(int i = 0; i < DecimalDigits; i++)
                {
                    digits.Add('0');
                }

                newString = Value.ToString(new String(digits.ToArray()));
            }

            if (txtBox != null)
            {
                // The caret position is saved before the Text assignment and restored after it.
                var index = txtBox.SelectionStart;
                var isNegative = txtBox.Text.StartsWith("-");

                txtBox.Text = newString;

                txtBox.SelectionStart = index;

                // When the old text began with '-', one character is selected after the rewrite.
                if (isNegative)
                {
                    txtBox.SelectionLength = 1;
                }
            }
        }

        public double ButtonSize
        {
            get { return (double)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }

        private static void OnButtonSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var updown = d as NumericUpDown;
            // Assigning 0 raises this callback again, and the second call passes the check.
            if (updown.ButtonSize < 0)
            {
                updown.ButtonSize = 0;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the up/down buttons.
        /// </summary>
        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the up/down buttons when the mouse pointer is over them.
        /// </summary>
        public Brush ButtonOverBackground
        {
            get { return (Brush)GetValue(ButtonOverBackgroundProperty); }
            set { SetValue(ButtonOverBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the up/down buttons when they are pressed.
        /// </summary>
        public Brush ButtonPressedBackground
        {
            get { return (Brush)GetValue(ButtonPressedBackgroundProperty); }
            set { SetValue(ButtonPressedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border brush of the up/down buttons.
        /// </summary>
        public Brush ButtonBorderBrush
        {
            get { return (Brush)GetValue(ButtonBorderBrushProperty); }
            set { SetValue(ButtonBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets border thickness of the up/down buttons.
        /// </summary>
        public Thickness ButtonBorderThickness
        {
            get { return (Thickness)GetValue(ButtonBorderThicknessProperty); }
            set { SetValue(ButtonBorderThicknessProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the lower boundary value of the NumericUpDown.
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numeric = d as NumericUpDown;
            // A Minimum above Maximum is pulled down to Maximum; the assignment re-enters this
            // callback, which then passes the check.
            if (numeric.Minimum > numeric.Maximum)
            {
                numeric.Minimum = numeric.Maximum;
            }
            // Re-clamps Value into the new range and raises ValueChanged even when Value stays the
            // same. If clamping moves Value, the Value callback also raises ValueChanged, so the
            // event fires twice.
            numeric.UpdateText(numeric.Value);
            numeric.OnValueChanged(new EventArgs());
        }

        /// <summary>
        /// Gets or sets the upper boundary value of the NumericUpDown.
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numeric = d as NumericUpDown;
            // A Maximum below Minimum is raised to Minimum, mirroring OnMinimumChanged, including
            // the re-entry and the possible double ValueChanged below.
            if (numeric.Maximum < numeric.Minimum)
            {
                numeric.Maximum = numeric.Minimum;
            }
            numeric.UpdateText(numeric.Value);
            numeric.OnValueChanged(new EventArgs());
        }


        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        internal double LargeChange
        {
            get { return (double)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the NumericUpDown.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the decimal digits of the NumericUpDown. Must be between 0-15.
        /// </summary>
        public int DecimalDigits
        {
            get { return (int)GetValue(DecimalDigitsProperty); }
            set { SetValue(DecimalDigitsProperty, value); }
        }


        internal bool IsSnappingToNumberDigits
        {
            get { return (bool)GetValue(IsSnappingToNumberDigitsProperty); }
            set { SetValue(IsSnappingToNumberDigitsProperty, value); }
        }

        public bool AutoReverse
        {
            get { return (bool)GetValue(AutoReverseProperty); }
            set { SetValue(AutoReverseProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to edit the value directly in the textbox.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        internal NumericValueFormat ValueFormat
        {
            get { return (NumericValueFormat)GetValue(ValueFormatProperty); }
            set { SetValue(ValueFormatProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var updown = d as NumericUpDown;
            if (updown != null)
            {
                // Setting Value to 150 with Maximum 100 runs UpdateText(150), which assigns 100
                // and so re-enters this callback. The nested call formats "100" and raises
                // ValueChanged, then the outer call does the same, so the event is raised twice.
                updown.UpdateText((double)e.NewValue);
                updown.OnValueChanged(new EventArgs());
            }
        }

        private static void OnFormatChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var updown = d as NumericUpDown;
            if (updown != null)
            {
                // Clamps DecimalDigits to 0..15 before formatting. A changed value re-enters this
                // callback, which then finds it already in range.
                updown.DecimalDigits = Math.Min(Math.Max(updown.DecimalDigits, 0),15);
                updown.UpdateText(updown.Value);
            }
        }

        /// <summary>
        /// Occurs when the value of the up/down control is changed.
        /// </summary>
        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// Fires ValueChanged.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // The event is raised only when at least one handler is subscribed.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
    }
}
