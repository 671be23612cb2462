/*
 * Turns key bytes from an on-screen keyboard into WPF input raised on whichever element currently
 * has keyboard focus. A key that has a character label for the current culture is sent as a
 * TextInput event carrying the label picked by the current modifier flags. Other keys become
 * KeyDown and KeyUp events with a mapped WPF Key. The labels for each culture are read from an
 * embedded text resource on first use and kept in labelCache. Modifier and lock state lives in the
 * StateFlag fields: key-up events toggle them, IsKeyDown and GetActiveLabel read them, and
 * ClearState resets the modifier flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.UI.Wpf;
using Keyboard = System.Windows.Input.Keyboard;
using Key = System.Windows.Input.Key;

internal partial class GenericKeyboardPlatform : KeyboardPlatform
{
    /// <inheritdoc/>
    public override CultureInfo Culture
    {
        get { return culture; }
        set { culture = value; }
    }

    private long ActiveKeyboardLayout
    {
        get { return activeKeyboardLayout; }
        set { activeKeyboardLayout = value; }
    }

    /// <inheritdoc/>
    internal override IntPtr GetWindowHandle()
    {
        // Wraps the layout value last stored by SetCulture, or the field's initial value if
        // SetCulture has not matched a culture yet.
        return new IntPtr(ActiveKeyboardLayout);
    }

    /// <inheritdoc/>
    internal override bool IsAvailable()
    {
        return false;
    }

    /// <inheritdoc/>
    internal override void SetCulture(CultureInfo culture)
    {
        // Every label lookup reads Culture, so the next key sent after this call loads the new
        // culture's labels or takes them from the cache.
        this.Culture = culture;

        // A culture name that matches no case leaves ActiveKeyboardLayout at its previous value;
        // the initial value equals the en-US case.
        switch (culture.Name)
        {
            case CultureNameEnglishUnitedStates:
                ActiveKeyboardLayout = 0x4090409;
                break;
            case CultureNameUkrainianUkraine:
                ActiveKeyboardLayout = -257424350;
                break;
            case CultureNameEnglishUnitedKingdom:
                ActiveKeyboardLayout = 0x8090809;
                break;
            case CultureNameGreekGreece:
                ActiveKeyboardLayout = 0x4080408;
                break;
            case CultureNameGermanGermany:
                ActiveKeyboardLayout = 0x4070407;
                break;
            case CultureNameDanishDenmark:
                ActiveKeyboardLayout = 0x4060406;
                break;
            case CultureNameFrenchFrance:
                ActiveKeyboardLayout = 0x40C040C;
                break;
            case CultureNameFinnishFinland:
                ActiveKeyboardLayout = 0x40B040B;
                break;
            case CultureNameDutchNetherlands:
                ActiveKeyboardLayout = 0x4130413;
                break;
            case CultureNameNorwegianNorway:
                ActiveKeyboardLayout = 0x4140414;
                break;
            case CultureNameSwedishSweden:
                ActiveKeyboardLayout = 0x41D041D;
                break;
            case CultureNameSpanishSpain:
                ActiveKeyboardLayout = 0x40A040A;
                break;
            case CultureNamePortuguesePortugal:
                ActiveKeyboardLayout = 0x8160816;
                break;
            case CultureNamePolishPoland:
                ActiveKeyboardLayout = -267975659;
                break;
            case CultureNameItalianItaly:
                ActiveKeyboardLayout = 0x4100410;
                break;
            case CultureNameBulgarianBulgaria:
                ActiveKeyboardLayout = -256965630;
                break;
            case CultureNameRomanianRomania:
                ActiveKeyboardLayout = 0x4180418;
                break;
            case CultureNameTurkishTurkiye:
                ActiveKeyboardLayout = 0x41F041F;
                break;
            case CultureNameVietnameseVietnam:
                ActiveKeyboardLayout = 0x409042A;
                break;
            case CultureNameCzechCzechRepublic:
                ActiveKeyboardLayout = 0x4050405;
                break;
            case CultureNameHungarianHungary:
                ActiveKeyboardLayout = 0x40E040E;
                break;
        }
    }

    /// <summary>
    /// Sends one key from the on-screen keyboard, either as text or as a key press, depending on
    /// whether the current culture has a label for it.
    /// </summary>
    public void SendVirtualKey(byte key)
    {
        Dictionary<int, KeyLabels> labels = GetKeyboardLabelsForCulture(Culture);
        // A labeled key produces only text input; no KeyDown or KeyUp is raised, so it never
        // toggles a modifier flag.
        if (labels.ContainsKey(key))
        {
            var l = labels[key];
            EmitText(GetActiveLabel(l));
            return;
        }

        // KeyDown must come before KeyUp, and only the KeyUp step toggles the modifier and lock
        // flags for keys such as Shift or CapsLock.
        ProcessKeyCode(key);
        SendKeyUp(key);
    }

    public void EmitText(string str)
    {
        IInputElement target = GetFocusedElement();
        // With no focused element or a null string, nothing is raised and the call does nothing.
        if (target == null || str == null) return;

        TextComposition composition = new TextComposition(InputManager.Current, target, str);
        TextCompositionEventArgs args = new TextCompositionEventArgs(Keyboard.PrimaryDevice, composition);
        args.RoutedEvent = TextCompositionManager.TextInputEvent;

        // Raised directly on the focused element, so it routes from there as an ordinary WPF
        // TextInput event with the string as its text.
        target.RaiseEvent(args);
    }

    /// <inheritdoc/>
    internal override void SendToVirtualKeyboard(bool isShift, bool isCaps, bool isAlt, bool isCtrl, byte key)
    {
        // The modifier arguments are not read; the label is chosen from the internal StateFlag
        // fields instead.
        SendVirtualKey(key);
    }

    private static IInputElement GetFocusedElement()
    {
        return Keyboard.FocusedElement;
    }

    /// <inheritdoc/>
    internal override void ProcessKeyCode(byte key)
    {
        // Unlike SendVirtualKey, a labeled key here emits its text and then still goes on to the
        // space check and the KeyDown below.
        Dictionary<int, KeyLabels> labels = GetKeyboardLabelsForCulture(Culture);
        if (labels.ContainsKey(key))
        {
            var l = labels[key];
            EmitText(GetActiveLabel(l));
        }

        // Space is sent as a literal space and gets no KeyDown; SendKeyUp also returns early for
        // 32, so space never raises key events from either method.
        if (key == 32)
        {
            EmitText(" ");
            return;
        }

        IInputElement target = GetFocusedElement();
        if (target == null) return;

        PresentationSource source = PresentationSource.FromVisual(target as Visual);

        RoutedEvent downEvent = Keyboard.KeyDownEvent;
        // The timestamp is 0, and a byte that AssociateKey does not map becomes Key.None.
        KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice,
            source, 0, AssociateKey(key));

        args.RoutedEvent = downEvent;
        target.RaiseEvent(args);
    }

    /// <inheritdoc/>
    internal override void SendKeyUp(byte key)
    {
        Dictionary<int, KeyLabels> labels = GetKeyboardLabelsForCulture(Culture);
        if (labels.ContainsKey(key))
        {
            // No KeyUp is raised for keys with a culture label, so their text is the only output
            // from SendVirtualKey.
            return;
        }
        if (key == 32)
        {
            return;
        }

        IInputElement target = GetFocusedElement();
        if (target == null) return;

        PresentationSource source = PresentationSource.FromVisual(target as Visual);

        RoutedEvent upEvent = Keyboard.KeyUpEvent;
        KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice,
            source, 0, AssociateKey(key));

        args.RoutedEvent = upEvent;
        target.RaiseEvent(args);

        // Toggling on key-up makes modifiers sticky: sending Shift once sets StateFlagE and the
        // next Shift clears it, so every letter sent in between uses the shifted label.
        switch (args.Key)
        {
            case Key.LeftShift:
                StateFlagE = !StateFlagE;
                UpdateModifierStyles();
                break;
            case Key.LeftCtrl:
                StateFlagH = !StateFlagH;
                UpdateModifierStyles();
                break;
            case Key.LeftAlt:
                StateFlagF = !StateFlagF;
                UpdateModifierStyles();
                break;
            case Key.RightAlt:
                StateFlagG = !StateFlagG;
                UpdateModifierStyles();
                break;
            case Key.CapsLock:
                StateFlagI = !StateFlagI;
                UpdateModifierStyles();
                break;
            case Key.NumLock:
                StateFlagJ = !StateFlagJ;
                UpdateModifierStyles();
                break;
            case Key.Scroll:
                StateFlagK = !StateFlagK;
                UpdateModifierStyles();
                break;
        }
    }

    /// <inheritdoc/>
    internal override void SendKeyPress(byte key)
    {
        SendVirtualKey(key);
    }

    /// <inheritdoc/>
    internal override void SendString(string str)
    {
        EmitText(str);
    }

    /// <inheritdoc/>
    public override void SendChar(char character)
    {
        EmitText(character.ToString());
    }

    /// <inheritdoc/>
    public override void SendText(string text)
    {
        EmitText(text);
    }

    /// <inheritdoc/>
    internal override void Clear()
    {
        // Tries, in order, the TextBox clear, the PasswordBox reset, the SelectAll and Delete
        // commands, and finally a single Backspace.
        IInputElement target = GetFocusedElement();
        if (target == null)
            return;

        TextBox textbox = target as TextBox;
        if (textbox != null)
        {
            textbox.Clear();
            return;
        }

        PasswordBox passwordBox = target as PasswordBox;
        if (passwordBox != null)
        {
            passwordBox.Password = string.Empty;
            return;
        }

        UIElement e = target as UIElement;
        if (e != null)
        {
            // For other elements the editing commands are used; the method returns only when
            // Delete actually ran.
            if (ApplicationCommands.SelectAll.CanExecute(null, e))
            {
                ApplicationCommands.SelectAll.Execute(null, e);
                if (ApplicationCommands.Delete.CanExecute(null, e))
                {
                    ApplicationCommands.Delete.Execute(null, e);
                    return;
                }
            }

            // Fallback Backspace goes through the same down and up path as a sent key; 0x08 maps
            // to Key.Back unless the culture's labels define key 8, in which case its text is
            // emitted instead.
            ProcessKeyCode(0x08);
            SendKeyUp(0x08);
        }
    }

    /// <inheritdoc/>
    internal override KeyInfo GetKeyInfo(byte key)
    {
        // The KeyInfo carries all label variants plus VisualIO, the one picked by the current
        // flags, so a key's displayed face follows Shift, CapsLock and AltGr.
        Dictionary<int, KeyLabels> labels = GetKeyboardLabelsForCulture(Culture);
        if (labels.ContainsKey(key))
        {
            var k = labels[key];
            var result = new KeyInfo
            {
                Shift = k.Shift,
                Lower = k.Lower,
                Alt = k.Alt,
                Caps = k.Caps,
                VisualIO = GetActiveLabel(k)
            };
            return result;
        }
        // A key without a label returns a default KeyInfo rather than null.
        return new KeyInfo();
    }

    /// <inheritdoc/>
    internal override bool IsKeyDown(byte key)
    {
        // Reports the toggled StateFlag values, not the state of the physical keyboard.
        switch (AssociateKey(key))
        {
            case Key.LeftShift:
            case Key.RightShift:
                return StateFlagE;

            case Key.LeftCtrl:
            case Key.RightCtrl:
                return StateFlagH;

            case Key.LeftAlt:
                return StateFlagF;

            case Key.RightAlt:
                return StateFlagG;

            case Key.CapsLock:
                return StateFlagI;

            case Key.NumLock:
                return StateFlagJ;

            case Key.Scroll:
                return StateFlagK;

            default:
                return false;
        }
    }


    /// <inheritdoc/>
    internal override void ClearState()
    {
        bool bResetActiveKey = false;
        // When a key with a finite duration is pressed and the virtual keyboard is closed
        // before it is released, the state of the modifier keys might remain active
        // and may cause unexpected behavior when the virtual keyboard is reopened.
        // ClearState() resets the activation state of the modifier keys.
        if (StateFlagE)
        {
            StateFlagE = false;
            bResetActiveKey = true;
        }

        if (StateFlagF)
        {
            StateFlagF = false;
            bResetActiveKey = true;
        }

        if (StateFlagH)
        {
            StateFlagH = false;
            bResetActiveKey = true;
        }

        if (StateFlagG)
        {
            StateFlagG = false;
            bResetActiveKey = true;
        }

        // UpdateModifierStyles runs only when at least one flag was actually cleared; the
        // CapsLock, NumLock and Scroll flags are left unchanged.
        if (bResetActiveKey)
            UpdateModifierStyles();
    }

    /// <summary>
    /// Loads and caches the key labels for a culture; after the first call a culture's labels come
    /// from labelCache without reading the resource again.
    /// </summary>
    private Dictionary<int, KeyLabels> GetKeyboardLabelsForCulture(CultureInfo culture)
    {
        if (labelCache.ContainsKey(culture))
            return labelCache[culture];

        // For example "en-US" becomes "en_us", and the resource read is StringsResourcesFileName +
        // StringsPrefixKeyboardAssembly + "en_us" + StringsKeyboardAssembly.
        string cultureName =
            culture.Name.ToLower().Replace('-', '_');

        string bundle = StringsPrefixKeyboardAssembly + cultureName + StringsKeyboardAssembly;
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringsResourcesFileName + bundle))
        {
            Dictionary<int, KeyLabels> dict = new Dictionary<int, KeyLabels>();
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Each non-empty line has the form code:display, where code is a decimal key
                    // number; empty lines are skipped.
                    if (!string.IsNullOrEmpty(line))
                    {
                        int colon = line.IndexOf(':');
                        string code = line.Substring(0, colon);
                        string display = line.Substring(colon + 1);

                        int keyCode = int.Parse(code);
                        KeyLabels labels = new KeyLabels();
                        // Display positions are lower, shift, caps and an optional alt. For
                        // example, "65:aAA" gives key 65 Lower "a", Shift "A", Caps "A" and no
                        // Alt. A space in the shift position leaves Shift unset.
                        labels.Lower = display[0].ToString();
                        if (display[1] != ' ')
                            labels.Shift = display[1].ToString();
                        labels.Caps = display[2].ToString();
                        if (display.Length > 3)
                            labels.Alt = display[3].ToString();
                        labels.VirtualKey = keyCode;
                        // If a code appears twice, the later line replaces the earlier one.
                        dict[keyCode] = labels;
                    }
                }

                // The dictionary is cached only after the whole resource has been parsed.
                labelCache[culture] = dict;
                return dict;
            }
        }
    }

    /// <summary>
    /// Picks the label from the flags: CapsLock alone gives Caps, Shift alone gives Shift, both
    /// together give Lower, and the RightAlt flag overrides all of these with Alt. A variant that
    /// was not set in the resource yields null, and EmitText then sends nothing.
    /// </summary>
    private string GetActiveLabel(KeyLabels k)
    {
        // get active string
        string label = k.Lower;
        if (StateFlagI)
        {
            if (!StateFlagE)
                label = k.Caps;
        }
        if (StateFlagE && !StateFlagI)
            label = k.Shift;
        if (StateFlagG)
            label = k.Alt;

        return label;
    }

    /// <summary>
    /// Maps the byte codes used by the on-screen keyboard to WPF Key values; for example 165 gives
    /// Key.RightAlt, and any code without a case gives Key.None.
    /// </summary>
    private Key AssociateKey(int keyByte)
    {
        switch (keyByte)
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
                return Key.CapsLock;
            case 27:
                return Key.Escape;
            case 32:
                return Key.Space;
            case 33:
                return Key.PageUp;
            case 34:
                return Key.PageDown;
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

    private CultureInfo culture = new CultureInfo(CultureNameDefault);
    /// <summary>
    /// Starts equal to the value SetCulture stores for en-US; labelCache below is filled lazily per
    /// culture and only ever added to.
    /// </summary>
    private long activeKeyboardLayout = 0x4090409;

    /// <summary>
    /// A dictionary that maps CultureInfo objects to dictionaries with key information.
    /// </summary>
    public Dictionary<CultureInfo, Dictionary<int, KeyLabels>> labelCache =
        new Dictionary<CultureInfo, Dictionary<int, KeyLabels>>();
}
