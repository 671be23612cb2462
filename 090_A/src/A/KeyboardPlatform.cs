using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Interop;
using IxvoTran.UI.Wpf;


namespace A {
    /// <summary>
    /// Base platform layer. Every operation is a virtual no-op or a neutral default, and the
    /// subclass chosen in CurrentPlatform overrides what it supports.
    /// </summary>
    abstract class KeyboardPlatform {
        private static KeyboardPlatform currentPlatform;
        /// <summary>
        /// Modifier and lock-key state flags, read and written directly by platform code.
        /// </summary>
        internal bool ShiftPressed;
        internal bool ControlPressed;
        internal bool AltPressed;
        internal bool WindowsPressed;
        internal bool CapsLockOn;
        internal bool NumLockOn;
        internal bool ScrollLockOn;
        internal bool AltGrPressed;
        private EventHandler cultureChanged;
        private CultureInfo culture;
        private EventHandler layoutChanged;
        private EventHandler requestUpdateKeys;
        /// <summary>
        /// Key labels per culture, filled and read by callers; empty until then.
        /// </summary>
        public Dictionary<CultureInfo, KeyLabels[]> LayoutLabels = new Dictionary<CultureInfo, KeyLabels[]>();
        /// <summary>
        /// Captured once, when the instance is created.
        /// </summary>
        public CultureInfo StartupCulture = System.Globalization.CultureInfo.CurrentCulture;

        protected KeyboardPlatform() {
        }

        /// <summary>
        /// Created lazily on first access and then reused for the process. UXQ is used on Win32NT,
        /// GenericKeyboardPlatform on every other platform ID.
        /// </summary>
        public static KeyboardPlatform CurrentPlatform {
            get {
                if (currentPlatform == null) {
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT) // Windows NT or higher
                    {
                        currentPlatform = new UXQ();
                    } else {
                        currentPlatform = new GenericKeyboardPlatform();
                    }
                }

                return currentPlatform;
            }
        }

        /// <summary>
        /// Lock-free subscription: Delegate.Combine builds a new list, and CompareExchange installs
        /// it only if the field still holds the list that was read. Otherwise it retries with the
        /// newer list, so concurrent adds are not lost.
        /// </summary>
        public virtual event EventHandler CultureChanged {
            add {
                EventHandler current = cultureChanged;
                EventHandler original;
                do {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref cultureChanged, combined, original);
                } while (current != original);
            }

            // Same retry loop with Delegate.Remove. Removing a handler that is not subscribed
            // leaves the list unchanged.
            remove {
                EventHandler current = cultureChanged;
                EventHandler original;
                do {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref cultureChanged, combined, original);
                } while (current != original);
            }
        }

        protected virtual void OnCultureChanged(object sender, EventArgs e)
        {
            if (cultureChanged != null)
            cultureChanged(sender, e);
        }

        /// <summary>
        /// Plain storage only. Setting it neither raises CultureChanged nor calls SetCulture.
        /// </summary>
        public virtual CultureInfo Culture {
            get { return culture; }
            set { culture = value; }
        }

        internal virtual bool IsAvailable() {
            return true;
        }

        internal virtual void SetCulture(CultureInfo value) {
        }

        internal virtual IntPtr GetLayoutHandle() {
            return IntPtr.Zero;
        }

        internal virtual void LoadLayout(long layoutId, string layoutName) {
        }

        internal virtual void LoadLayout(CultureInfo layoutCulture) {
        }

        internal virtual void LoadLayout(uint layoutId) {
        }

        internal virtual void LoadLayout(string layoutName) {
        }

        internal virtual void SendKey(bool shift, bool control, bool alt, bool windows, byte virtualKey) {
        }

        internal virtual void PressKey(byte virtualKey) {
        }

        internal virtual void ReleaseKey(byte virtualKey) {
        }

        internal virtual void SendKey(byte virtualKey) {
        }

        internal virtual void SendKey(string key) {
        }

        public virtual void SendChar(char character) {
        }

        public virtual void SendText(string text) {
        }

        internal virtual void Initialize() {
        }

        internal virtual void Uninitialize() {
        }

        /// <summary>
        /// The default is an empty YXQ, not null.
        /// </summary>
        internal virtual YXQ GetKeyInfo(byte virtualKey) {
            return new YXQ();
        }

        internal virtual void SetHookEnabled(bool enabled) {
        }

        internal virtual void AttachWindow(HwndSource source) {
        }

        internal virtual bool IsKeyDown(byte virtualKey) {
            return false;
        }

        internal virtual void UpdateState() {
        }

        internal virtual void SetTargetWindow(IntPtr handle) {
        }

        internal virtual void ReleaseTargetWindow(IntPtr handle) {
        }

        /// <summary>
        /// The default is an empty string, not null.
        /// </summary>
        internal virtual string GetLayoutName() {
            return "";
        }

        internal virtual void StartListening() {
        }

        internal virtual void StopListening() {
        }

        internal virtual bool NoActivate(HwndSource source) {
            return false;
        }

        internal virtual void NoActivate(HwndSource source, bool value) {
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern as CultureChanged.
        /// </summary>
        public virtual event EventHandler LayoutChanged {
            add {
                EventHandler current = layoutChanged;
                EventHandler original;
                do {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref layoutChanged, combined, original);
                } while (current != original);
            }

            remove {
                EventHandler current = layoutChanged;
                EventHandler original;
                do {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref layoutChanged, combined, original);
                } while (current != original);
            }
        }

        /// <summary>
        /// The layout handle is passed as the event sender, so handlers must cast the sender to
        /// IntPtr. The args are always EventArgs.Empty.
        /// </summary>
        protected virtual void OnLayoutChanged(IntPtr layoutHandle) {
            if (layoutChanged != null) {
                layoutChanged(layoutHandle, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern as CultureChanged.
        /// </summary>
        public virtual event EventHandler RequestUpdateKeys {
            add {
                EventHandler current = requestUpdateKeys;
                EventHandler original;
                do {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref requestUpdateKeys, combined, original);
                } while (current != original);
            }

            remove {
                EventHandler current = requestUpdateKeys;
                EventHandler original;
                do {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref requestUpdateKeys, combined, original);
                } while (current != original);
            }
        }

        /// <summary>
        /// Raised with a null sender; handlers must not rely on the sender.
        /// </summary>
        protected virtual void OnRequestUpdateKeys() {
            if (requestUpdateKeys != null) {
                requestUpdateKeys(null, EventArgs.Empty);
            }
        }
    }
}
