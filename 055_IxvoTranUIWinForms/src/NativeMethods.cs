using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// The virtual keyboard's input layer. It keeps the state of the keyboard's modifier and lock
    /// keys, gives the texts a key types in the current input language, and sends key strokes and
    /// text to the target window. On Windows strokes go through user32 (SendInput, ToUnicodeEx,
    /// keyboard layouts) to whatever window has the input focus, also in other processes. Elsewhere
    /// (Mono) user32 isn't there: the texts come from a US layout table or the custom key labels,
    /// and input reaches only a text box of this process (the attached window's or the active
    /// form's focused control). Added to the application's message filters, it reports input
    /// language changes.
    /// </summary>
    internal class NativeMethods : IMessageFilter
    {
        #region State

        private static readonly bool isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private static bool shiftLocked;
        private static bool controlLocked;
        private static bool altLocked;
        private static bool altGrLocked;
        private static bool capsLocked;
        private static bool numLocked;
        private static bool scrollLocked;

        private static IntPtr keyboardHandle;
        private static IntPtr attachedWindow;
        private static CultureInfo rawInputLocale;
        private static CultureInfo currentCulture;

        /// <summary>
        /// Key labels set per culture with VirtualKeyboard.SetKeyLabels; they take the place of
        /// the layout's texts for their keys.
        /// </summary>
        public static Dictionary<CultureInfo, KeyLabels[]> CustomKeyLabels = new Dictionary<CultureInfo, KeyLabels[]>();

        /// <summary>Raised when the input language (keyboard layout) changes.</summary>
        public static event EventHandler LayoutChanged;

        /// <summary>Raised when the locked modifiers change, so keys update their labels.</summary>
        public static event EventHandler RequestUpdateKeys;

        public static bool ShiftLocked { get { return shiftLocked; } }
        public static bool ControlLocked { get { return controlLocked; } }
        public static bool AltLocked { get { return altLocked; } }
        public static bool AltGrLocked { get { return altGrLocked; } }
        public static bool CapsLocked { get { return Toggled(VK_CAPITAL, capsLocked); } }
        public static bool NumLocked { get { return Toggled(VK_NUMLOCK, numLocked); } }
        public static bool ScrollLocked { get { return Toggled(VK_SCROLL, scrollLocked); } }

        // The names the Hangul, Kana, Unicode keys and the key template read the same state by.
        public static bool ShiftDown { get { return shiftLocked; } }
        public static bool CapsLockDown { get { return CapsLocked; } }
        public static bool isShiftPressed { get { return shiftLocked; } }
        public static bool capsLock { get { return CapsLocked; } }
        public static bool InitializedShiftKey { get { return shiftLocked; } }
        public static bool InitializedCAPSLOCK { get { return CapsLocked; } }

        /// <summary>Gets or sets the input locale the keyboard shows.</summary>
        public static CultureInfo RawInputLocale
        {
            get { return rawInputLocale; }
            set { rawInputLocale = value; }
        }

        public static void SetVirtualKeyboardHandle(IntPtr handle)
        {
            keyboardHandle = handle;
        }

        /// <summary>Sets the window that receives the keyboard's input.</summary>
        public static void SetAttachedWindow(IntPtr handle)
        {
            attachedWindow = handle;
        }

        /// <summary>Keeps the form of the given handle above other windows, or stops doing so.</summary>
        public static void SetTopMost(bool topMost, IntPtr handle)
        {
            Form form = Control.FromHandle(handle) as Form;
            if (form != null)
                form.TopMost = topMost;
        }

        /// <summary>Reports input language changes and physical lock key presses.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_INPUTLANGCHANGE)
                LayoutChanged?.Invoke(null, EventArgs.Empty);
            else if (m.Msg == WM_KEYUP)
            {
                int vk = (int)m.WParam;
                if (vk == VK_CAPITAL || vk == VK_NUMLOCK || vk == VK_SCROLL)
                    RequestUpdateKeys?.Invoke(null, EventArgs.Empty);
            }
            return false;
        }

        #endregion

        #region Input language

        /// <summary>Gets the culture of the current input language.</summary>
        public static CultureInfo CurrentCulture
        {
            get
            {
                if (isWindows)
                {
                    int lcid = (int)(GetLayout().ToInt64() & 0xFFFF);
                    try { return new CultureInfo(lcid); }
                    catch (ArgumentException) { }
                }
                if (currentCulture == null)
                    currentCulture = CultureInfo.CurrentCulture;
                return currentCulture;
            }
        }

        /// <summary>Gets the keyboard layout handle of the target window's input language.</summary>
        public static IntPtr GetLayout()
        {
            if (isWindows)
            {
                IntPtr window = attachedWindow != IntPtr.Zero ? attachedWindow : GetForegroundWindow();
                uint processId;
                return GetKeyboardLayout(GetWindowThreadProcessId(window, out processId));
            }
            // A default layout handle repeats the language id in both halves, e.g. 0x04090409.
            return new IntPtr(CurrentCulture.LCID * 0x00010001L);
        }

        public static IntPtr GetCurrentKeyboardLayout()
        {
            return GetLayout();
        }

        /// <summary>Gets the upper-case two-letter name of the input language, e.g. "EN".</summary>
        public static string GetCurrentLanguageName()
        {
            return CurrentCulture.TwoLetterISOLanguageName.ToUpperInvariant();
        }

        /// <summary>Records the input language the keyboard was switched to.</summary>
        public static void ChangeLanguage(long layout, string cultureName)
        {
            if (string.IsNullOrEmpty(cultureName))
                return;
            CultureInfo culture = new CultureInfo(cultureName);
            if (!isWindows && !culture.Equals(currentCulture))
            {
                currentCulture = culture;
                LayoutChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static void ActivateCulture(CultureInfo culture)
        {
            if (culture == null)
                return;
            if (isWindows)
            {
                ActivateInputLocale(string.Format("{0:X8}", culture.KeyboardLayoutId));
                return;
            }
            if (!culture.Equals(currentCulture))
            {
                currentCulture = culture;
                LayoutChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>Activates the input language of a Windows input locale id (e.g. 0x0407 German).</summary>
        public static void ActivateInputLocale(uint inputLocaleId)
        {
            if (isWindows)
                ActivateInputLocale(string.Format("{0:X8}", inputLocaleId));
            else
                ActivateCulture(new CultureInfo((int)(inputLocaleId & 0xFFFF)));
        }

        /// <summary>
        /// Activates an input language given by culture name ("de-DE") or, on Windows, by layout
        /// id ("00000407").
        /// </summary>
        public static void ActivateInputLocale(string name)
        {
            if (!isWindows)
            {
                ActivateCulture(new CultureInfo(name));
                return;
            }
            int id;
            if (!int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out id))
                name = string.Format("{0:X8}", new CultureInfo(name).KeyboardLayoutId);
            IntPtr layout = LoadKeyboardLayout(name, KLF_ACTIVATE);
            PostMessage(TargetWindow(), WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, layout);
            LayoutChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Switches the target to the next installed input language.</summary>
        public static void NextLanguage()
        {
            if (isWindows)
            {
                PostMessage(TargetWindow(), WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, new IntPtr(HKL_NEXT));
                LayoutChanged?.Invoke(null, EventArgs.Empty);
                return;
            }

            List<CultureInfo> cultures = new List<CultureInfo>();
            foreach (InputLanguage language in InputLanguage.InstalledInputLanguages)
                if (language.Culture != null && !cultures.Contains(language.Culture))
                    cultures.Add(language.Culture);
            foreach (CultureInfo culture in CustomKeyLabels.Keys)
                if (!cultures.Contains(culture))
                    cultures.Add(culture);
            if (!cultures.Contains(CurrentCulture))
                cultures.Insert(0, CurrentCulture);

            ActivateCulture(cultures[(cultures.IndexOf(CurrentCulture) + 1) % cultures.Count]);
        }

        #endregion

        #region Key texts

        /// <summary>
        /// Gets the texts a virtual key types in the current input language, and the one it types
        /// with the modifiers locked now.
        /// </summary>
        public static KeyStates GetKeyStates(byte virtualKey)
        {
            KeyStates states = new KeyStates();
            KeyLabels labels = FindCustomLabels(virtualKey);
            if (labels != null)
            {
                states.NormalCase = labels.Lower;
                states.ShiftCase = labels.Shift;
                states.AltGrCase = labels.Alt;
                states.CapitalCase = labels.Caps;
            }
            else if (isWindows)
            {
                IntPtr layout = GetLayout();
                states.NormalCase = Translate(virtualKey, layout, false, false, false);
                states.ShiftCase = Translate(virtualKey, layout, true, false, false);
                states.AltGrCase = Translate(virtualKey, layout, false, true, false);
                states.CapitalCase = Translate(virtualKey, layout, false, false, true);
            }
            else
            {
                UsLayoutTexts(virtualKey, out states.NormalCase, out states.ShiftCase, out states.CapitalCase);
            }

            if (altGrLocked)
                states.Cases = states.AltGrCase;
            else if (shiftLocked && CapsLocked)
                states.Cases = states.NormalCase;
            else if (shiftLocked)
                states.Cases = states.ShiftCase;
            else if (CapsLocked)
                states.Cases = states.CapitalCase;
            else
                states.Cases = states.NormalCase;
            return states;
        }

        /// <summary>Gets what a virtual key types without modifiers, or its key name.</summary>
        public static VirtualKeyInfo GetVirtualKeyInfo(byte virtualKey)
        {
            VirtualKeyInfo info = new VirtualKeyInfo();
            info.VirtualKey = virtualKey;
            info.Translated = GetKeyStates(virtualKey).NormalCase ?? ((Keys)virtualKey).ToString();
            return info;
        }

        /// <summary>
        /// Maps a virtual key of the US layout to the key at the same place in the current input
        /// language (on an AZERTY layout the key in the place of Q types A).
        /// </summary>
        public static int MapToCurrentLayout(int virtualKey)
        {
            if (!isWindows)
                return virtualKey;
            IntPtr us = LoadKeyboardLayout("00000409", 0);
            uint scanCode = MapVirtualKeyEx((uint)virtualKey, MAPVK_VK_TO_VSC, us);
            uint mapped = MapVirtualKeyEx(scanCode, MAPVK_VSC_TO_VK, GetLayout());
            return mapped != 0 ? (int)mapped : virtualKey;
        }

        private static KeyLabels FindCustomLabels(byte virtualKey)
        {
            KeyLabels[] labels;
            CultureInfo culture = CurrentCulture;
            if (culture == null || !CustomKeyLabels.TryGetValue(culture, out labels) || labels == null)
                return null;
            foreach (KeyLabels label in labels)
                if (label != null && label.VirtualKey == virtualKey)
                    return label;
            return null;
        }

        private const string UsShiftedDigits = ")!@#$%^&*(";
        private const string UsPunctuationKeys = "\u00BA\u00BB\u00BC\u00BD\u00BE\u00BF\u00C0\u00DB\u00DC\u00DD\u00DE";
        private const string UsPunctuation = ";=,-./`[\\]'";
        private const string UsShiftedPunctuation = ":+<_>?~{|}\"";

        /// <summary>The texts of the US layout: letters, digits, punctuation, space and keypad.</summary>
        private static void UsLayoutTexts(byte vk, out string normal, out string shift, out string caps)
        {
            normal = shift = caps = null;
            if (vk >= 'A' && vk <= 'Z')
            {
                normal = ((char)(vk + 32)).ToString();
                shift = caps = ((char)vk).ToString();
            }
            else if (vk >= '0' && vk <= '9')
            {
                normal = caps = ((char)vk).ToString();
                shift = UsShiftedDigits[vk - '0'].ToString();
            }
            else if (UsPunctuationKeys.IndexOf((char)vk) >= 0)
            {
                int i = UsPunctuationKeys.IndexOf((char)vk);
                normal = caps = UsPunctuation[i].ToString();
                shift = UsShiftedPunctuation[i].ToString();
            }
            else if (vk == VK_SPACE)
            {
                normal = shift = caps = " ";
            }
            else if (vk >= 0x60 && vk <= 0x69)
            {
                normal = shift = caps = ((char)('0' + vk - 0x60)).ToString();
            }
            else if (vk >= 0x6A && vk <= 0x6F && vk != 0x6C)
            {
                normal = shift = caps = "*+ -./"[vk - 0x6A].ToString();
            }
        }

        /// <summary>What a key types in a Windows layout with the given modifiers, or null.</summary>
        private static string Translate(byte vk, IntPtr layout, bool shift, bool altGr, bool caps)
        {
            byte[] state = new byte[256];
            if (shift)
                state[VK_SHIFT] = 0x80;
            if (altGr)
                state[VK_CONTROL] = state[VK_MENU] = 0x80;
            if (caps)
                state[VK_CAPITAL] = 0x01;
            System.Text.StringBuilder text = new System.Text.StringBuilder(8);
            uint scanCode = MapVirtualKeyEx(vk, MAPVK_VK_TO_VSC, layout);
            int count = ToUnicodeEx(vk, scanCode, state, text, text.Capacity, 0, layout);
            if (count < 0)
            {
                // A dead key: it is translated once more to clear it from the layout's state.
                ToUnicodeEx(vk, scanCode, state, text, text.Capacity, 0, layout);
                return text.Length > 0 ? text.ToString(0, 1) : null;
            }
            if (count == 0 || char.IsControl(text[0]))
                return null;
            return text.ToString(0, count);
        }

        #endregion

        #region Modifiers and locks

        /// <summary>Gets whether a modifier or lock key is down.</summary>
        public static bool IsKeyLocked(byte vk)
        {
            switch (vk)
            {
                case VK_SHIFT: case VK_LSHIFT: case VK_RSHIFT: return shiftLocked;
                case VK_CONTROL: case VK_LCONTROL: case VK_RCONTROL: return controlLocked;
                case VK_MENU: case VK_LMENU: return altLocked;
                case VK_RMENU: return altGrLocked;
                case VK_CAPITAL: return CapsLocked;
                case VK_NUMLOCK: return NumLocked;
                case VK_SCROLL: return ScrollLocked;
                default: return false;
            }
        }

        /// <summary>
        /// Sends a special key: a modifier (Shift, Ctrl, Alt, AltGr) is held down by the first
        /// press and let go by the next, a lock key (Caps, Num, Scroll) toggles, any other key is
        /// sent as a stroke with the held modifiers.
        /// </summary>
        public static void MapAndSendKey(byte vk)
        {
            switch (vk)
            {
                case VK_SHIFT: case VK_LSHIFT: case VK_RSHIFT:
                    shiftLocked = !shiftLocked;
                    SendKeyEvent(VK_SHIFT, !shiftLocked);
                    break;
                case VK_CONTROL: case VK_LCONTROL: case VK_RCONTROL:
                    controlLocked = !controlLocked;
                    SendKeyEvent(VK_CONTROL, !controlLocked);
                    break;
                case VK_MENU: case VK_LMENU:
                    altLocked = !altLocked;
                    SendKeyEvent(VK_MENU, !altLocked);
                    break;
                case VK_RMENU:
                    altGrLocked = !altGrLocked;
                    SendKeyEvent(VK_CONTROL, !altGrLocked);
                    SendKeyEvent(VK_RMENU, !altGrLocked);
                    break;
                case VK_CAPITAL:
                    capsLocked = !CapsLocked;
                    SendStroke(vk);
                    break;
                case VK_NUMLOCK:
                    numLocked = !NumLocked;
                    SendStroke(vk);
                    break;
                case VK_SCROLL:
                    scrollLocked = !ScrollLocked;
                    SendStroke(vk);
                    break;
                default:
                    SendStroke(vk);
                    return;
            }
            RequestUpdateKeys?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Lets go of the held modifiers (not the lock keys).</summary>
        public static void ReleaseModifiers()
        {
            bool changed = shiftLocked || controlLocked || altLocked || altGrLocked;
            if (shiftLocked)
                SendKeyEvent(VK_SHIFT, true);
            if (controlLocked || altGrLocked)
                SendKeyEvent(VK_CONTROL, true);
            if (altLocked)
                SendKeyEvent(VK_MENU, true);
            if (altGrLocked)
                SendKeyEvent(VK_RMENU, true);
            shiftLocked = controlLocked = altLocked = altGrLocked = false;
            if (changed)
                RequestUpdateKeys?.Invoke(null, EventArgs.Empty);
        }

        public static void ModKeyUp()
        {
            ReleaseModifiers();
        }


        /// <summary>Lets go of the held modifiers and turns Caps Lock off.</summary>
        public static void UnlockKeys()
        {
            if (CapsLocked)
            {
                capsLocked = false;
                SendStroke(VK_CAPITAL);
            }
            ReleaseModifiers();
            RequestUpdateKeys?.Invoke(null, EventArgs.Empty);
        }

        private static bool Toggled(int vk, bool state)
        {
            return isWindows ? (GetKeyState(vk) & 1) != 0 : state;
        }

        #endregion

        #region Sending

        /// <summary>Sends a key stroke with the held modifiers and the given extra ones.</summary>
        public static void MapAndSendInput(bool shift, bool control, bool alt, bool altGr, byte vk)
        {
            bool addShift = shift && !shiftLocked;
            bool addControl = (control || altGr) && !controlLocked && !altGrLocked;
            bool addAlt = alt && !altLocked;
            bool addAltGr = altGr && !altGrLocked;
            if (!isWindows)
            {
                bool wasShift = shiftLocked, wasAltGr = altGrLocked;
                shiftLocked |= shift;
                altGrLocked |= altGr;
                SendStroke(vk);
                shiftLocked = wasShift;
                altGrLocked = wasAltGr;
                return;
            }
            if (addShift) SendKeyEvent(VK_SHIFT, false);
            if (addControl) SendKeyEvent(VK_CONTROL, false);
            if (addAlt) SendKeyEvent(VK_MENU, false);
            if (addAltGr) SendKeyEvent(VK_RMENU, false);
            SendStroke(vk);
            if (addAltGr) SendKeyEvent(VK_RMENU, true);
            if (addAlt) SendKeyEvent(VK_MENU, true);
            if (addControl) SendKeyEvent(VK_CONTROL, true);
            if (addShift) SendKeyEvent(VK_SHIFT, true);
        }

        /// <summary>Sends the key-down of a key; MapAndSendInputDown sends its key-up.</summary>
        public static void MapAndSendInput(byte vk)
        {
            if (isWindows)
                SendKeyEvent(vk, false);
            else
                TypeKey(vk);
        }

        /// <summary>Sends the key-up that ends the stroke MapAndSendInput(byte) began.</summary>
        public static void MapAndSendInputDown(byte vk)
        {
            SendKeyEvent(vk, true);
        }

        /// <summary>Sends a whole stroke (down and up) of a key.</summary>
        public static void SimulateKeyDown(byte vk)
        {
            SendStroke(vk);
        }

        /// <summary>Selects all text of the target and deletes it.</summary>
        public static void Clear()
        {
            if (isWindows)
            {
                SendKeyEvent(VK_CONTROL, false);
                SendStroke((byte)'A');
                SendKeyEvent(VK_CONTROL, true);
                SendStroke(VK_DELETE);
                return;
            }
            TextBoxBase box = TargetControl() as TextBoxBase;
            if (box != null)
                box.Clear();
        }

        public static void SendString(string text)
        {
            SendUnicodeString(text);
        }

        public static void SendSkewedString(string text)
        {
            SendUnicodeString(text);
        }

        public static void SendUnicodeChar(char character)
        {
            SendUnicodeString(character.ToString());
        }

        public static void Send(char character)
        {
            SendUnicodeString(character.ToString());
        }


        /// <summary>Types a text into the target as characters, whatever the input language.</summary>
        public static void SendUnicodeString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            if (!isWindows)
            {
                TypeText(text);
                return;
            }
            List<INPUT> inputs = new List<INPUT>();
            foreach (char c in text)
            {
                inputs.Add(KeyboardInput(0, c, KEYEVENTF_UNICODE));
                inputs.Add(KeyboardInput(0, c, KEYEVENTF_UNICODE | KEYEVENTF_KEYUP));
            }
            SendInput((uint)inputs.Count, inputs.ToArray(), Marshal.SizeOf(typeof(INPUT)));
        }

        private static void SendStroke(byte vk)
        {
            if (!isWindows)
            {
                TypeKey(vk);
                return;
            }
            SendKeyEvent(vk, false);
            SendKeyEvent(vk, true);
        }

        private static void SendKeyEvent(byte vk, bool up)
        {
            if (!isWindows)
                return;
            uint flags = up ? KEYEVENTF_KEYUP : 0;
            if (vk >= 0x21 && vk <= 0x2E || vk == VK_RMENU || vk == VK_RCONTROL || vk == 0x6F || vk == VK_NUMLOCK)
                flags |= KEYEVENTF_EXTENDEDKEY;
            INPUT[] input = { KeyboardInput(vk, '\0', flags) };
            SendInput(1, input, Marshal.SizeOf(typeof(INPUT)));
        }

        private static INPUT KeyboardInput(byte vk, char character, uint flags)
        {
            INPUT input = new INPUT();
            input.type = INPUT_KEYBOARD;
            input.ki.wVk = vk;
            input.ki.wScan = character;
            input.ki.dwFlags = flags;
            return input;
        }

        private static IntPtr TargetWindow()
        {
            return attachedWindow != IntPtr.Zero ? attachedWindow : GetForegroundWindow();
        }

        /// <summary>
        /// The control of this process that takes the input without user32: the focused control
        /// of the attached window, or of the active form.
        /// </summary>
        private static Control TargetControl()
        {
            Control control = attachedWindow != IntPtr.Zero ? Control.FromHandle(attachedWindow) : Form.ActiveForm;
            while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
                control = ((ContainerControl)control).ActiveControl;
            return control;
        }

        /// <summary>Types what a key gives with the held modifiers into the target text box.</summary>
        private static void TypeKey(byte vk)
        {
            TextBoxBase box = TargetControl() as TextBoxBase;
            if (box == null)
                return;
            int start = box.SelectionStart;
            switch (vk)
            {
                case VK_BACK:
                    if (box.SelectionLength == 0 && start > 0)
                        box.Select(start - 1, 1);
                    box.SelectedText = "";
                    return;
                case VK_DELETE:
                    if (box.SelectionLength == 0 && start < box.TextLength)
                        box.Select(start, 1);
                    box.SelectedText = "";
                    return;
                case VK_RETURN:
                    if (box.Multiline)
                        box.SelectedText = Environment.NewLine;
                    return;
                case VK_TAB:
                    if (box.AcceptsTab)
                        box.SelectedText = "\t";
                    return;
                case VK_LEFT:
                    box.Select(Math.Max(0, start - 1), 0);
                    return;
                case VK_RIGHT:
                    box.Select(Math.Min(box.TextLength, start + box.SelectionLength + 1), 0);
                    return;
                case VK_HOME:
                    box.Select(0, 0);
                    return;
                case VK_END:
                    box.Select(box.TextLength, 0);
                    return;
            }
            if (controlLocked || altLocked)
                return;
            string text = GetKeyStates(vk).Cases;
            if (text != null)
                box.SelectedText = text;
        }

        private static void TypeText(string text)
        {
            TextBoxBase box = TargetControl() as TextBoxBase;
            if (box != null)
                box.SelectedText = text;
        }

        #endregion

        #region user32

        private const int WM_INPUTLANGCHANGEREQUEST = 0x0050;
        private const int WM_INPUTLANGCHANGE = 0x0051;
        private const int WM_KEYUP = 0x0101;
        private const int HKL_NEXT = 1;
        private const uint KLF_ACTIVATE = 1;
        private const uint MAPVK_VK_TO_VSC = 0;
        private const uint MAPVK_VSC_TO_VK = 1;
        private const uint INPUT_KEYBOARD = 1;
        private const uint KEYEVENTF_EXTENDEDKEY = 0x0001;
        private const uint KEYEVENTF_KEYUP = 0x0002;
        private const uint KEYEVENTF_UNICODE = 0x0004;

        private const byte VK_BACK = 0x08;
        private const byte VK_TAB = 0x09;
        private const byte VK_RETURN = 0x0D;
        private const byte VK_SHIFT = 0x10;
        private const byte VK_CONTROL = 0x11;
        private const byte VK_MENU = 0x12;
        private const byte VK_CAPITAL = 0x14;
        private const byte VK_SPACE = 0x20;
        private const byte VK_END = 0x23;
        private const byte VK_HOME = 0x24;
        private const byte VK_LEFT = 0x25;
        private const byte VK_RIGHT = 0x27;
        private const byte VK_DELETE = 0x2E;
        private const byte VK_NUMLOCK = 0x90;
        private const byte VK_SCROLL = 0x91;
        private const byte VK_LSHIFT = 0xA0;
        private const byte VK_RSHIFT = 0xA1;
        private const byte VK_LCONTROL = 0xA2;
        private const byte VK_RCONTROL = 0xA3;
        private const byte VK_LMENU = 0xA4;
        private const byte VK_RMENU = 0xA5;

        [StructLayout(LayoutKind.Sequential)]
        private struct KEYBDINPUT
        {
            public ushort wVk;
            public ushort wScan;
            public uint dwFlags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        /// <summary>An INPUT of the keyboard kind, padded to the size of the mouse kind.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct INPUT
        {
            public uint type;
            public KEYBDINPUT ki;
            public long padding;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint count, INPUT[] inputs, int size);

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int virtualKey);

        [DllImport("user32.dll")]
        private static extern IntPtr GetKeyboardLayout(uint threadId);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr window, out uint processId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadKeyboardLayout(string layoutId, uint flags);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKeyEx(uint code, uint mapType, IntPtr layout);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int ToUnicodeEx(uint virtualKey, uint scanCode, byte[] keyState,
            System.Text.StringBuilder text, int size, uint flags, IntPtr layout);

        #endregion
    }
}
