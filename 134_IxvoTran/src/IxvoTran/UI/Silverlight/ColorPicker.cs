/*
 * Implements a templated drop-down color picker whose committed value is the SelectedColor
 * dependency property. OnApplyTemplate finds the named template parts and wires their events.
 * Choosing a box in the ColorEditor, or pressing Enter in it, copies the editor's color into
 * SelectedColor and closes the drop-down. Clicking the color text block swaps in a text box
 * prefilled with "R,G,B", which is parsed back into SelectedColor on Enter or when it loses focus.
 * When the drop-down button closes, the editor is reset to its basic-colors view and the close is
 * raised again as this control's DropDownClosed event.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace IxvoTran.UI.Silverlight
{
    public class ColorPicker : Control
    {
        /// <summary>
        /// Points the default style lookup at this type, so the theme's template for ColorPicker
        /// supplies the parts that OnApplyTemplate looks for.
        /// </summary>
        public ColorPicker() 
        {
            this.DefaultStyleKey = typeof(ColorPicker);
        }

        
        /// <summary>
        /// Holds the committed color. It defaults to white, so FillColorText shows "255,255,255"
        /// before anything is chosen.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register(
              "SelectedColor",
              typeof(Color),
              typeof(ColorPicker),
              new PropertyMetadata(Colors.White));

        /// <summary>
        /// The button brush and thickness properties are not read by this class's own code. The
        /// brushes default to null and the thickness to zero on every side.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register(
              "ButtonBackground",
              typeof(Brush),
              typeof(ColorPicker),
              new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonOverBackgroundProperty =
            DependencyProperty.Register(
              "ButtonOverBackground",
              typeof(Brush),
              typeof(ColorPicker),
              new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonPressedBackgroundProperty =
            DependencyProperty.Register(
              "ButtonPressedBackground",
              typeof(Brush),
              typeof(ColorPicker),
              new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonBorderBrushProperty =
            DependencyProperty.Register(
              "ButtonBorderBrush",
              typeof(Brush),
              typeof(ColorPicker),
              new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonBorderThicknessProperty =
            DependencyProperty.Register(
              "ButtonBorderThickness",
              typeof(Thickness),
              typeof(ColorPicker),
              new PropertyMetadata(new Thickness()));

        /// <summary>
        /// Each part is looked up by name and cast with as. A missing part, or one of another type,
        /// leaves its field null, and none of its handlers are attached.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            colorEditor = this.GetTemplateChild("ColorEditor")
                                           as ColorEditor;
            if (colorEditor != null)
            {
                colorEditor.ColorBoxClick += new EventHandler(OnColorBoxClick);
                colorEditor.AddCustomColorClick += new EventHandler(OnAddCustomColorClick);
                colorEditor.CustomColorRightButtonClick += new EventHandler(OnCustomColorRightButtonClick);
                colorEditor.KeyDown += new KeyEventHandler(OnEditorKeyDown);
            }

            colorTextBlock = this.GetTemplateChild("ColorTextBlock")
                         as TextBlock;
            if (colorTextBlock != null)
            {
                colorTextBlock.MouseLeftButtonDown += new MouseButtonEventHandler(OnColorTextBlockMouseDown);
            }

            colorText = this.GetTemplateChild("ColorText")
                         as TextBox;
            if (colorText != null)
            {
                colorText.LostFocus += new RoutedEventHandler(OnColorTextLostFocus);
                colorText.KeyDown += new KeyEventHandler(OnColorTextKeyDown);
                colorText.GotFocus += new RoutedEventHandler(OnColorTextGotFocus);
                // Filters typed characters through IsTextAllowed before they reach the text box.
                colorText.TextInput += colorText_PreviewTextInput;
            }

            dropDownButton = this.GetTemplateChild("DropDownButton")
                         as IxvoTranButton;
            if (dropDownButton != null)
            {
                dropDownButton.DropDownClosed += new EventHandler(OnDropDownButDropDownClosed);
            }
        }

        void colorText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled drops input that IsTextAllowed rejects: typing "a" is
            // refused, while "7" or "," passes.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // Accepts only whitespace, commas and digits, and the * also lets an empty string
            // match. The check covers only the typed text, not the whole box, so it cannot limit
            // the number of parts or their size; GetColorText deals with those.
            Regex regex = new Regex(@"^[\s,0-9]*$");
            return regex.IsMatch(text);
        }

        void OnColorTextBlockMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the editable box over the text block, prefills it from SelectedColor and then
            // focuses it. Focusing runs OnColorTextGotFocus, which selects the component under the
            // caret.
            colorText.Visibility = Visibility.Visible;
            FillColorText();
            bool t = colorText.Focus();
        }

        void OnDropDownButDropDownClosed(object sender, EventArgs e)
        {
            // Resets the editor so the next opening starts in the basic-colors view, whichever
            // view was left open.
            colorEditor.ColorEditorMode = ColorEditorMode.ShowBasicColors; 
            OnDropDownClosed(e);
        }

        void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the editor's current color and closes the drop-down. Escape closes it
            // without touching SelectedColor, so the editor's choice is discarded.
            if (e.Key == Key.Enter)
            {
                SelectedColor = colorEditor.SelectedColor;
                dropDownButton.IsDropDownOpen = false;
                return;
            }

            if (e.Key == Key.Escape)
                dropDownButton.IsDropDownOpen = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // The key is marked handled before the base call, so parent elements do not also
                // handle the Down key that opens the drop-down.
                e.Handled = true;
                dropDownButton.IsDropDownOpen = true;
            }

            base.OnKeyDown(e);
        }

        void OnColorTextKeyDown(object sender, KeyEventArgs e)
        {
            // Enter parses the text into SelectedColor and hides the box; other keys are left to
            // the text box.
            if (e.Key == Key.Enter)
            {
                GetColorText();
                colorText.Visibility = Visibility.Collapsed;
            }
        }

        void OnColorTextLostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box commits its text the same way Enter does, so a click elsewhere also
            // applies the edit.
            GetColorText();
            colorText.Visibility = Visibility.Collapsed;
        }

        void OnColorTextGotFocus(object sender, RoutedEventArgs e)
        {
            // Widens the selection to the comma-separated component around the caret. First
            // SelectionStart is walked back until it sits just after the previous comma, or at 0.
            // Then SelectionLength grows until the next comma or the end of the text. For
            // "12,34,56" with the caret at 4, the start moves to 3 and the length grows to 2,
            // selecting "34".
            int start = colorText.SelectionStart;
            for (int i = start; i >= 1; i--)
            {
                if (colorText.Text[i - 1] == ',')
                    break;

                --colorText.SelectionStart;
            }

            for (int i = colorText.SelectionStart; i < colorText.Text.Length; i++)
            {
                if (colorText.Text[i] == ',')
                    break;

                ++colorText.SelectionLength;
            }
        }

        void OnColorBoxClick(object sender, EventArgs e)
        {
            // A click on a color box commits it at once and closes the drop-down.
            SelectedColor = colorEditor.SelectedColor;
            dropDownButton.IsDropDownOpen = false;
        }

        void OnCustomColorRightButtonClick(object sender, EventArgs e)
        {
            // Right-clicking a custom color switches the editor to its custom-colors view; the
            // add-custom-color click switches it back to basic colors.
            colorEditor.ColorEditorMode = ColorEditorMode.ShowCustomColors; 
        }

        void OnAddCustomColorClick(object sender, EventArgs e)
        {
            colorEditor.ColorEditorMode = ColorEditorMode.ShowBasicColors;
        }

        private void FillColorText()
        {
            // Writes only the red, green and blue bytes, so alpha is never shown. Re-entering
            // three parts commits an opaque color: a half-transparent red shown as "255,0,0" comes
            // back with alpha 255.
            colorText.Text = SelectedColor.R.ToString() + ","
                             + SelectedColor.G.ToString() + ","
                             + SelectedColor.B.ToString();
        }

        private void GetColorText()
        {
            // Splits the text on commas by hand. Characters build up in list, and each comma, or
            // the last character, flushes them as one part. The final character is added before
            // the flush unless it is a comma, so "10,20,30" gives three parts while "10,20," gives
            // only "10" and "20". Empty text gives no parts.
            string s = colorText.Text;
            List<char> list = new List<char>();
            List<string> strings = new List<string>();

            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == ',' || i == s.Length - 1)
                {
                    if (i == s.Length - 1 && s[i] != ',')
                    {
                        list.Add(s[i]);
                    }
                    strings.Add(new string(list.ToArray()));
                    list.Clear();
                    continue;
                }
                list.Add(s[i]);
            }

            try
            {
                // Three parts are read as R,G,B with alpha 255, and four parts as A,R,G,B.
                // Convert.ToByte throws for an empty part, for non-digits, or for a value above
                // 255 such as "300,0,0", and the catch below handles it.
                if (strings.Count == 3)
                {
                    SelectedColor = Color.FromArgb(
                                           Convert.ToByte(255),
                                           Convert.ToByte(strings[0]),
                                           Convert.ToByte(strings[1]),
                                           Convert.ToByte(strings[2]));
                }
                else if (strings.Count == 4)
                {
                    SelectedColor = Color.FromArgb(
                                           Convert.ToByte(strings[0]),
                                           Convert.ToByte(strings[1]),
                                           Convert.ToByte(strings[2]),
                                           Convert.ToByte(strings[3]));
                }
                else
                {
                    // Any other part count leaves the color as it was. Setting Transparent and
                    // then the saved color gives the property two changes that end on the old
                    // value, so bindings and change callbacks see it change. If the saved color is
                    // already Transparent, neither set changes the value.
                    Color savedColor = SelectedColor;
                    SelectedColor = Colors.Transparent;
                    SelectedColor = savedColor;
                }
            }
            catch
            {
                // A failed conversion is handled the same way, keeping the previous color.
                Color savedColor = SelectedColor;
                SelectedColor = Colors.Transparent;
                SelectedColor = savedColor;
            }
        }

        /// <summary>
        /// Reads and writes go through the dependency property, so bindings, styles and the white
        /// default all apply.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        public Brush ButtonBackground
        {
            get
            {
                return (Brush)GetValue(ButtonBackgroundProperty);
            }
            set
            {
                SetValue(ButtonBackgroundProperty, value);
            }
        }

        public Brush ButtonOverBackground
        {
            get
            {
                return (Brush)GetValue(ButtonOverBackgroundProperty);
            }
            set
            {
                SetValue(ButtonOverBackgroundProperty, value);
            }
        }

        public Brush ButtonPressedBackground
        {
            get
            {
                return (Brush)GetValue(ButtonPressedBackgroundProperty);
            }
            set
            {
                SetValue(ButtonPressedBackgroundProperty, value);
            }
        }

        public Brush ButtonBorderBrush
        {
            get
            {
                return (Brush)GetValue(ButtonBorderBrushProperty);
            }
            set
            {
                SetValue(ButtonBorderBrushProperty, value);
            }
        }

        public Thickness ButtonBorderThickness
        {
            get
            {
                return (Thickness)GetValue(ButtonBorderThicknessProperty);
            }
            set
            {
                SetValue(ButtonBorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// Template parts found in OnApplyTemplate; each stays null if its part is absent from the
        /// template.
        /// </summary>
        ColorEditor colorEditor;

        TextBlock colorTextBlock;
        /// <summary>
        /// Shown only while editing: it becomes visible after a click on colorTextBlock and is
        /// collapsed again on Enter or when it loses focus.
        /// </summary>
        TextBox colorText;

        IxvoTranButton dropDownButton;

        /// <summary>
        /// Raises the <see cref="DropDownClosed"/> event.
        /// </summary>
        /// <param name="e">Event information.</param>
        protected virtual void OnDropDownClosed(EventArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the invocation into a call on null.
            EventHandler eh = DropDownClosed;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DropDownOpened"/> event.
        /// </summary>
        /// <param name="e">Event information.</param>
        protected virtual void OnDropDownOpened(EventArgs e)
        {
            EventHandler eh = DropDownOpened;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when user closes the drop down control of the button.
        /// </summary>
        public event EventHandler DropDownClosed;

        /// <summary>
        /// Occurs when user opens the drop down control of the button.
        /// </summary>
        public event EventHandler DropDownOpened;
    }
}
