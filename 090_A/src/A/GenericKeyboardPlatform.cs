/*
 * Simulates keyboard input in WPF by turning virtual-key bytes and strings into routed events on
 * the element that has keyboard focus. Per-culture label tables are read from embedded text
 * resources and cached in TQ. If a key has a label, GetLabel picks the text from the I, J and U
 * states and XH raises it as TextInput; otherwise IN and RN raise KeyDown and KeyUp with a WPF Key
 * from ToKey. Key-up of certain keys toggles the inherited state fields and calls WH, and HH
 * clears four of them at once. YN changes both the culture and the layout number that ON returns;
 * setting Culture alone leaves the layout number as it was.
 */
namespace A
{
    using IxvoTran.UI.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    internal class GenericKeyboardPlatform : EMQ
    {
        /// <summary>
        /// Starts as en-US, and activeKeyboardLayout below starts at the same number that YN
        /// assigns for "en-US", so the two agree before YN is first called.
        /// </summary>
        private CultureInfo activeCulture = new CultureInfo("en-US");
        private long activeKeyboardLayout = 67699721L;
        /// <summary>
        /// Cache of label tables, keyed by culture and then by virtual-key number. GetKeyLabels
        /// fills it the first time a culture is asked for, so each resource is parsed at most once
        /// per culture.
        /// </summary>
        public Dictionary<CultureInfo, Dictionary<int, KeyLabels>> TQ = new Dictionary<CultureInfo, Dictionary<int, KeyLabels>>();

        public GenericKeyboardPlatform()
        {
        }

        /// <summary>
        /// Setting Culture only swaps the culture used for label lookups. It does not touch
        /// ActiveKeyboardLayout; YN updates both.
        /// </summary>
        public override CultureInfo Culture
        {
            get
            {
                return this.activeCulture;
            }
            set
            {
                this.activeCulture = value;
            }
        }

        private long ActiveKeyboardLayout
        {
            get
            {
                return this.activeKeyboardLayout;
            }
            set
            {
                this.activeKeyboardLayout = value;
            }
        }

        /// <summary>
        /// Wraps the stored layout number in an IntPtr without changing it, so ON returns whatever
        /// YN last set, or the en-US value if YN has not set one.
        /// </summary>
        internal override IntPtr ON()
        {
            return new IntPtr(this.ActiveKeyboardLayout);
        }

        internal override bool UN()
        {
            return false;
        }

        /// <summary>
        /// Stores V as the culture and then, only when its name is exactly five characters long,
        /// switches on the fourth character to find a name to compare. For "en-US", str[3] is 'U',
        /// the "en-US" test succeeds and the layout becomes 67699721. A name whose fourth character
        /// has no branch, such as one matching the J–Q group, returns at once and keeps the
        /// previous layout number, as does a name of any other length.
        /// </summary>
        internal override void YN(CultureInfo V)
        {
            CultureInfo cultureInfo;
            this.Culture = cultureInfo = V;
            string str = cultureInfo.Name;
            // The layout is never reset here, so it changes only when one of the string
            // comparisons below matches.
            if (str != null)
            {
                int length = str.Length;
                if (length == 5)
                {
                    switch (str[3])
                    {
                        case 'J':
                        case 'K':
                        case 'L':
                        case 'M':
                        case 'O':
                        case 'Q':
                            return;
                        default:
                            return;
                        case 'U':
                            if (str == "en-US")
                                this.ActiveKeyboardLayout = 67699721L;
                            else if (str == "uz-Latn")
                                this.ActiveKeyboardLayout = -257424350L;
                            return;
                        case 'G':
                            if (str == "zh-HK")
                                this.ActiveKeyboardLayout = 134809609L;
                            else if (str == "zu-ZA")
                                this.ActiveKeyboardLayout = 67634184L;
                            return;
                        case 'D':
                            if (str == "zh-CN")
                                this.ActiveKeyboardLayout = 67568647L;
                            else if (str == "kok-IN")
                                this.ActiveKeyboardLayout = 67503110L;
                            return;
                        case 'F':
                            if (str == "zh-MO")
                                this.ActiveKeyboardLayout = 67896332L;
                            else if (str == "ja-JP")
                                this.ActiveKeyboardLayout = 67830795L;
                            return;
                        case 'N':
                            if (str == "ko-KR")
                                this.ActiveKeyboardLayout = 68355091L;
                            else if (str == "ru-RU")
                                this.ActiveKeyboardLayout = 68420628L;
                            return;
                        case 'S':
                            if (str == "ks-Arab")
                                this.ActiveKeyboardLayout = 69010461L;
                            return;
                        case 'E':
                            if (str == "kl-GL")
                                this.ActiveKeyboardLayout = 67767306L;
                            return;
                        case 'P':
                            if (str == "mn-Cyrl")
                                this.ActiveKeyboardLayout = 135661590L;
                            else if (str == "mn-Mong")
                                this.ActiveKeyboardLayout = -267975659L;
                            return;
                        case 'I':
                            if (str == "ms-Latn")
                                this.ActiveKeyboardLayout = 68158480L;
                            return;
                        case 'B':
                            if (str == "ku-Arab")
                                this.ActiveKeyboardLayout = -256965630L;
                            return;
                        case 'R':
                            if (str == "sah-RU")
                                this.ActiveKeyboardLayout = 68682776L;
                            return;
                        case 'T':
                            if (str == "uk-UA")
                                this.ActiveKeyboardLayout = 69141535L;
                            return;
                        case 'V':
                            if (str == "vi-VN")
                                this.ActiveKeyboardLayout = 67699754L;
                            return;
                        case 'C':
                            if (str == "ky-KG")
                                this.ActiveKeyboardLayout = 67437573L;
                            return;
                        case 'H':
                            if (str == "ha-Latn")
                                this.ActiveKeyboardLayout = 68027406L;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Types one key. If the current culture's table has a label for V, only that text is
        /// raised. Otherwise the key is pressed through IN and then released through RN, and that
        /// call order lets RN toggle state after the key-down has gone out.
        /// </summary>
        public void MH(byte V)
        {
            Dictionary<int, KeyLabels> dictionary = this.GetKeyLabels(this.Culture);
            if (dictionary.ContainsKey((int)V))
            {
                KeyLabels keyLabels = dictionary[(int)V];
                string v = this.GetLabel(keyLabels);
                this.XH(v);
            }
            else
            {
                this.IN(V);
                this.RN(V);
            }
        }

        /// <summary>
        /// Raises V as a TextInput event on the focused element. When nothing has focus the text is
        /// dropped without error.
        /// </summary>
        public void XH(string V)
        {
            IInputElement inputElement = GenericKeyboardPlatform.GetFocusedElement();
            if (inputElement == null)
                return;
            // The composition is bound to the focused element, and the event is raised on that
            // element directly rather than through a window or the input manager's queue.
            TextComposition textComposition = new TextComposition(InputManager.Current, inputElement, V);
            TextCompositionEventArgs routedEventArgs = new TextCompositionEventArgs(Keyboard.PrimaryDevice, textComposition)
            {
                RoutedEvent = TextCompositionManager.TextInputEvent
            };
            inputElement.RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// The four flag arguments are ignored; only the key byte U is forwarded, so the result
        /// depends only on the stored state fields.
        /// </summary>
        internal override void AN(bool V, bool K, bool J, bool W, byte U)
        {
            this.MH(U);
        }

        private static IInputElement GetFocusedElement()
        {
            return Keyboard.FocusedElement;
        }

        /// <summary>
        /// Key-down path. The table lookup and the space/key-down branch are separate steps: a
        /// listed key first raises its label as text and then still reaches the second branch.
        /// </summary>
        internal override void IN(byte V)
        {
            Dictionary<int, KeyLabels> dictionary = this.GetKeyLabels(this.Culture);
            if (dictionary.ContainsKey((int)V))
            {
                KeyLabels keyLabels = dictionary[(int)V];
                string v = this.GetLabel(keyLabels);
                this.XH(v);
            }
            // 32 is raised as a literal space instead of a Space key-down.
            if (V == (byte)32)
            {
                this.XH(" ");
            }
            else
            {
                IInputElement focusedElement = GenericKeyboardPlatform.GetFocusedElement();
                if (focusedElement == null)
                    return;
                // If the focused element is not a Visual, the cast yields null and the event is
                // built with whatever PresentationSource.FromVisual gives for that.
                Visual visual = focusedElement as Visual;
                PresentationSource source = PresentationSource.FromVisual(visual);
                // The timestamp is 0, and the Key comes from ToKey, so an unmapped number produces
                // Key.None.
                KeyEventArgs routedEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, this.ToKey((int)V))
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                focusedElement.RaiseEvent(routedEventArgs);
            }
        }

        /// <summary>
        /// Key-up path. Listed keys and space return early, so only keys without a label raise
        /// KeyUp and can toggle state.
        /// </summary>
        internal override void RN(byte V)
        {
            if (this.GetKeyLabels(this.Culture).ContainsKey((int)V) || (int)V == 32)
                return;
            IInputElement focusedElement = GenericKeyboardPlatform.GetFocusedElement();
            if (focusedElement == null)
                return;
            Visual visual = focusedElement as Visual;
            PresentationSource source = PresentationSource.FromVisual(visual);
            KeyEventArgs e = new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, this.ToKey((int)V))
            {
                RoutedEvent = Keyboard.KeyUpEvent
            };
            focusedElement.RaiseEvent(e);
            // Each branch flips one inherited field and calls WH. For example, number 20 maps to
            // Key.Capital, so releasing it flips I, and a second release flips it back. Keys
            // without a branch change no state.
            switch (e.Key)
            {
                case Key.LeftShift:
                    this.J = !this.J;
                    this.WH();
                    break;
                case Key.LeftCtrl:
                    this.O = !this.O;
                    this.WH();
                    break;
                case Key.LeftAlt:
                    this.W = !this.W;
                    this.WH();
                    break;
                case Key.RightAlt:
                    this.U = !this.U;
                    this.WH();
                    break;
                case Key.Capital:
                    this.I = !this.I;
                    this.WH();
                    break;
                case Key.NumLock:
                    this.P = !this.P;
                    this.WH();
                    break;
                case Key.Scroll:
                    this.SQ = !this.SQ;
                    this.WH();
                    break;
            }
        }

        internal override void AN(byte V)
        {
            this.MH(V);
        }

        /// <summary>
        /// A string goes straight to XH as text, with no table lookup and no key events.
        /// </summary>
        internal override void AN(string V)
        {
            this.XH(V);
        }

        public override void GN(char V)
        {
            this.XH(V.ToString());
        }

        public override void EN(string V)
        {
            this.XH(V);
        }

        /// <summary>
        /// Clears the focused input. TextBox and PasswordBox are emptied directly; any other
        /// UIElement gets SelectAll followed by Delete when both commands can run.
        /// </summary>
        internal override void PN()
        {
            IInputElement inputElement = GenericKeyboardPlatform.GetFocusedElement();
            if (inputElement == null)
                return;
            TextBox textBox = inputElement as TextBox;
            if (textBox != null)
            {
                textBox.Clear();
            }
            else
            {
                PasswordBox passwordBox = inputElement as PasswordBox;
                if (passwordBox != null)
                {
                    passwordBox.Password = string.Empty;
                }
                else
                {
                    UIElement element = inputElement as UIElement;
                    if (element != null)
                    {
                        if (ApplicationCommands.SelectAll.CanExecute(null, element))
                        {
                            ApplicationCommands.SelectAll.Execute(null, element);
                            if (ApplicationCommands.Delete.CanExecute(null, element))
                            {
                                ApplicationCommands.Delete.Execute(null, element);
                                // Returning here skips the backspace fallback, which runs only
                                // when SelectAll or Delete cannot execute.
                                return;
                            }
                        }
                        // Fallback is one Backspace: 8 maps to Key.Back in ToKey, pressed through
                        // IN and released through RN.
                        this.IN((byte)8);
                        this.RN((byte)8);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the four stored labels of V plus the label GetLabel would type now. For a key
        /// missing from the table it returns default(YXQ).
        /// </summary>
        internal override YXQ SH(byte V)
        {
            Dictionary<int, KeyLabels> dictionary = this.GetKeyLabels(this.Culture);
            if (dictionary.ContainsKey((int)V))
            {
                KeyLabels keyLabels = dictionary[(int)V];
                return new YXQ()
                {
                    V = keyLabels.Shift,
                    K = keyLabels.Lower,
                    J = keyLabels.Alt,
                    W = keyLabels.Caps,
                    U = this.GetLabel(keyLabels)
                };
            }
            return default(YXQ);
        }

        /// <summary>
        /// Reads back the field that RN toggles for the matching key. Right Shift and Right Ctrl
        /// share the fields of their left keys, and any other key gives false.
        /// </summary>
        internal override bool NH(byte V)
        {
            switch (this.ToKey((int)V))
            {
                case Key.NumLock:
                    return this.P;
                case Key.Scroll:
                    return this.SQ;
                case Key.Capital:
                    return this.I;
                case Key.LeftShift:
                case Key.RightShift:
                    return this.J;
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    return this.O;
                case Key.LeftAlt:
                    return this.W;
                case Key.RightAlt:
                    return this.U;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Clears J, W, O and U but leaves I, P and SQ as they are. WH is called once, and only if
        /// at least one of the four was set.
        /// </summary>
        internal override void HH()
        {
            bool changed = false;
            if (this.J)
            {
                this.J = false;
                changed = true;
            }
            if (this.W)
            {
                this.W = false;
                changed = true;
            }
            if (this.O)
            {
                this.O = false;
                changed = true;
            }
            if (this.U)
            {
                this.U = false;
                changed = true;
            }
            if (!changed)
                return;
            this.WH();
        }

        /// <summary>
        /// Precondition: every non-empty line of the resource must be "number:chars" with a colon
        /// and at least three characters after it. chars[0] is Lower, chars[1] is Shift unless it
        /// is a space, chars[2] is Caps, and an optional chars[3] is Alt. For example, "65:aAA"
        /// stores key 65 with Lower "a", Shift "A", Caps "A" and no Alt.
        /// </summary>
        private Dictionary<int, KeyLabels> GetKeyLabels(CultureInfo culture)
        {
            if (this.TQ.ContainsKey(culture))
                return this.TQ[culture];
            // The resource name comes from the culture name in lower case with '-' replaced by
            // '_'. For example, "en-US" becomes
            // "IxvoTran.Keyboard.Wpf.Resources.KeyboardLayout.en_us.txt".
            string fileName = "KeyboardLayout." + culture.Name.ToLower().Replace('-', '_') + ".txt";
            string manifestResourceName = "IxvoTran.Keyboard.Wpf.Resources." + fileName;
            // The resource is looked up in the executing assembly, so it must be embedded there
            // under exactly this name.
            using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResourceName))
            {
                Dictionary<int, KeyLabels> dictionary = new Dictionary<int, KeyLabels>();
                StreamReader streamReader = new StreamReader(manifestResourceStream);
                while (!streamReader.EndOfStream)
                {
                    string line = streamReader.ReadLine();
                    // Empty lines are skipped, so blank lines in the resource are allowed.
                    if (!string.IsNullOrEmpty(line))
                    {
                        int colonIndex = line.IndexOf(':');
                        string numberString = line.Substring(0, colonIndex);
                        string chars = line.Substring(colonIndex + 1);
                        int virtualKey = int.Parse(numberString);
                        KeyLabels keyLabels = new KeyLabels();
                        keyLabels.Lower = chars[0].ToString();
                        if (chars[1] != ' ')
                        {
                            keyLabels.Shift = chars[1].ToString();
                        }
                        keyLabels.Caps = chars[2].ToString();
                        if (chars.Length > 3)
                            keyLabels.Alt = chars[3].ToString();
                        keyLabels.VirtualKey = virtualKey;
                        // Indexer assignment, so a number listed twice keeps the last line.
                        dictionary[virtualKey] = keyLabels;
                    }
                }
                // Cached only after the whole resource has been read. If parsing throws, nothing
                // is stored and the next call tries again.
                this.TQ[culture] = dictionary;
                return dictionary;
            }
        }

        private string GetLabel(KeyLabels labels)
        {
            string lower = labels.Lower;
            if (this.I && !this.J)
                lower = labels.Caps;
            if (this.J && !this.I)
                lower = labels.Shift;
            if (this.U)
                lower = labels.Alt;
            return lower;
        }

        /// <summary>
        /// Maps the numbers this class uses to WPF Key values. Only the listed numbers are mapped;
        /// anything else, letters and digits included, becomes Key.None. For example, 165 gives
        /// Key.RightAlt, which RN then uses to toggle U.
        /// </summary>
        private Key ToKey(int virtualKey)
        {
            switch (virtualKey)
            {
                case 8:
                    return Key.Back;
                case 9:
                    return Key.Tab;
                case 13:
                    return Key.Return;
                case 16:
                    return Key.LeftShift;
                case 17:
                    return Key.LeftCtrl;
                case 18:
                    return Key.LeftAlt;
                case 20:
                    return Key.Capital;
                case 27:
                    return Key.Escape;
                case 32:
                    return Key.Space;
                case 33:
                    return Key.Prior;
                case 34:
                    return Key.Next;
                case 37:
                    return Key.Left;
                case 38:
                    return Key.Up;
                case 39:
                    return Key.Right;
                case 40:
                    return Key.Down;
                case 46:
                    return Key.Delete;
                case 81:
                    return Key.LWin;
                case 93:
                    return Key.RWin;
                case 112:
                    return Key.F1;
                case 113:
                    return Key.F2;
                case 114:
                    return Key.F3;
                case 115:
                    return Key.F4;
                case 116:
                    return Key.F5;
                case 117:
                    return Key.F6;
                case 118:
                    return Key.F7;
                case 119:
                    return Key.F8;
                case 120:
                    return Key.F9;
                case 121:
                    return Key.F10;
                case 122:
                    return Key.F11;
                case 123:
                    return Key.F12;
                case 165:
                    return Key.RightAlt;
                default:
                    return Key.None;
            }
        }
    }
}
