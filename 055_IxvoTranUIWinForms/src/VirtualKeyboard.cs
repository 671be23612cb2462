/*
 * Draws an on-screen keyboard, maps mouse clicks onto its keys and sends each clicked key through
 * the NativeMethods layer, which also tracks modifier and lock state, the input language and the
 * attached target window. The layout comes from the Mode setting: a built-in layout, a template
 * layout, or a per-language file. UpdateLayout rebuilds it whenever the mode, template, AutoFill
 * flag or system layout changes. When the input locale has an IME table, a composition strip with
 * candidate keys is drawn above the layout, and keys are buffered in m_temporaryChar until a
 * candidate, Space or a Unicode key commits them. OnPaint computes the scale and offset fields
 * that the mouse handlers reuse to turn client coordinates into layout coordinates. A repeat timer
 * resends the hovered key while the button is held down.
 */
using IxvoTran.Drawing;
using IxvoTran.Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Timer = System.Windows.Forms.Timer;
using LicenseManager = IxvoTran.Licensing.LicenseManager;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;

namespace IxvoTran.UI.WinForms
{

    /// <summary>
    /// Displays or hosts a virtual keyboard.
    /// </summary>
    public class VirtualKeyboard : Control, KeyboardState
    {
        /// <summary>
        /// Creates a new VirtualKeyboard.
        /// </summary>
        public VirtualKeyboard()
        {
            // Creates the components container first, because Dispose releases it.
            this.InitializeComponent();

            // The control is never selectable or a tab stop, so clicking a key does not move
            // keyboard focus away from the control that should receive the synthesized input.
            base.TabStop = false;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.SupportsTransparentBackColor, true);

            // Builds the initial layout before any theme or template is set. Mode is still Default
            // here, so this loads the built-in default layout and refreshes the key states.
            UpdateLayout();

            KeyTemplate = new KeyTemplate();
            this.AutoReleaseModifierKeys = true;
            this.AutoRepeat = true;
            this.RepeatDelay = 500;
            this.RepeatRate = 20;

            // Loads the embedded default theme. This also fills m_skin, which later KeyTemplate
            // assignments read their styles from.
            ApplyTheme(typeof(VirtualKeyboard).Assembly.GetManifestResourceStream("IxvoTran.UI.WinForms.OfficeBlue.xml"));

            // Created last, but before any handle exists, so it is ready before OnHandleCreated
            // can start the culture handler that calls the InputLocale setter.
            m_cultureHandlers = new Dictionary<CultureInfo, HangulDictionary>();
        }

        #region Overrides

        /// <summary>
        /// Registers the native hooks only once per control and never in the designer.
        /// m_handleCreated stops a recreated handle from adding a second timer, message filter or
        /// culture handler.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Handles the case where IsStandAlone was set before the control had a parent form.
            HookParentFormLoad();

            // A handle can be recreated, for example after some property changes, so this flag
            // makes the block below run once for the control's lifetime.
            if (!m_handleCreated)
            {
                if (!DesignMode)
                {
                    m_handleCreated = true;

                    m_repeatTimer = new Timer();
                    m_repeatTimer.Tick += new EventHandler(OnRepeatTimer);
                    NativeMethods.SetVirtualKeyboardHandle(Handle);
                    NativeMethods.LayoutChanged += new EventHandler(OnLayoutChanged);
                    NativeMethods.RequestUpdateKeys += new EventHandler(OnRequestUpdateKeys);

                    // Each registration adds a new filter object to the application's message
                    // loop, which is another reason the m_handleCreated guard matters.
                    Application.AddMessageFilter(new NativeMethods());

                    // The culture handler gets this window handle and calls OnLanguageChanged on
                    // each input-language change, which goes through the InputLocale setter.
                    CultureHandler.Handle = Handle;
                    CultureHandler.Handler = new Action<CultureInfo>(OnLanguageChanged);
                    CultureHandler.Start();
                }
            }
        }

        /// <summary>
        /// m_disposed makes repeated calls do nothing, so the static event unsubscription and the
        /// topmost reset happen only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_disposed) return;

            m_disposed = true;

            // Undoes the topmost state that IsStandAlone put on the parent form, so the form does
            // not stay above other windows after the keyboard is gone.
            if (IsStandAlone)
            {
                Form topForm = FindParentForm();
                if (topForm != null)
                    NativeMethods.SetTopMost(false, topForm.Handle);
            }

            // NativeMethods events are reached through the type, so they are static. Without this
            // unsubscription, the static delegate lists would keep this control reachable and keep
            // calling into it.
            NativeMethods.LayoutChanged -= new EventHandler(OnLayoutChanged);
            NativeMethods.RequestUpdateKeys -= new EventHandler(OnRequestUpdateKeys);

            // Managed resources, the container and the key template, are released only on an
            // explicit Dispose and not from a finalizer.
            if (disposing)
            {
                components?.Dispose();
                KeyTemplate?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override Size DefaultSize => new Size(720, 300);


        /// <summary>
        /// Gets or sets the location of per-language layout files.
        /// </summary>
        [Category("Layout")]
        [DefaultValue("Layouts")]
        [Description("Specifies location of per-language layout files.")]
        public string LayoutsFolder
        {
            get { return m_layoutsFolder; }
            set { m_layoutsFolder = value; }
        }

        /// <summary>
        /// Gets or sets whether keyboard layout should be generated automatically depending on the language (e.g. qwerty, azerty, etc layouts).
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether keyboard layout should be generated automatically depending on the language (e.g. qwerty, azerty, etc layouts).")]
        public bool AutoFill
        {
            get => m_autoFill;
            // Changing AutoFill rebuilds the layout at once, because ApplyLayout reads the flag
            // only while a layout is being built.
            set
            {
                m_autoFill = value;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Gets or sets the keyboard theme.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Theme), "OfficeBlue")]
        [Description("Specifies the keyboard theme.")]
        public Theme Theme
        {
            get { return m_theme; }
            // Theme.None drops every themed resource, so painting falls back to BackColor with no
            // border and a fresh, unstyled key template.
            set
            {
                m_theme = value;
                if (m_theme == Theme.None)
                {
                    m_skin = null;
                    KeyTemplate = new KeyTemplate();
                    m_keyboardBackground = null;
                    m_border = null;
                    Invalidate();
                }
                else
                {
                    // Any other value loads the embedded XML resource named after the enum value,
                    // for example OfficeBlue, which gives the same resource name the constructor
                    // uses.
                    using (Stream themeStream = typeof(VirtualKeyboard).Assembly.GetManifestResourceStream(string.Format("IxvoTran.UI.WinForms.{0}.xml", m_theme)))
                        ApplyTheme(themeStream);
                }
            }
        }


        /// <summary>
        /// Gets or sets the keyboard's key template.
        /// </summary>
        [Browsable(false)]
        public KeyTemplate KeyTemplate
        {
            get { return m_keyTemplate; }
            // A new template picks up the styles of the theme currently held in m_skin, so
            // swapping templates keeps the active theme. When no theme document is loaded, the
            // template stays unstyled.
            set
            {
                m_keyTemplate = value;
                if (m_keyTemplate != null)
                {
                    if (m_skin != null)
                        this.KeyTemplate.Read(m_skin);
                }

                Invalidate();
            }
        }

        
        /// <summary>
        /// Gets or sets whether pressing a regular key automatically releases modifier keys such as shift, alt, control etc. (except CapsLock).
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether pressing a regular key automatically releases modifier keys such as shift, alt, control etc. (except CapsLock).")]
        public bool AutoReleaseModifierKeys
        {
            get => m_autoReleaseModifierKeys;
            set => m_autoReleaseModifierKeys = value;
        }

        /// <summary>
        /// Gets or sets whether the component should synthesize keyboard events repeatedly while a key is pressed down, until the key is released.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether the component should synthesize keyboard events repeatedly when a virtual key is pressed down, until the key is released.")]
        public bool AutoRepeat
        {
            get => m_autoRepeat;
            set => m_autoRepeat = value;
        }

        /// <summary>
        /// Gets or sets the initial delay in milliseconds before the component starts repeating key-down events when AutoRepeat is enabled.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(500)]
        [Description("Specifies the initial delay in milliseconds before the component starts repeating key-down events when AutoRepeat is enabled.")]
        public int RepeatDelay
        {
            get => m_repeatDelay;
            set => m_repeatDelay = value;
        }

        /// <summary>
        /// Gets or sets the delay in milliseconds between consecutive key-down events synthesized in AutoRepeat mode.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(20)]
        [Description("Specifies the delay in milliseconds between consecutive key-down events synthesized in AutoRepeat mode.")]
        public int RepeatRate
        {
            get => m_repeatRate;
            set => m_repeatRate = value;
        }
        /// <summary>
        /// Gets or sets whether pressing a key sends only a key down event, with the key up event sent when the mouse is released.
        /// </summary>
        public bool RepeatDownOnly { get => m_repeatDownOnly;set => m_repeatDownOnly = value; }

        /// <summary>
        /// Gets or sets whether the component should change the UI thread's CurrentCulture whenever the input locale changes.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether the component should change the UI thread's CurrentCulture whenever the input locale changes.")]
        public bool AutoUpdateCulture
        {
            get => m_autoUpdateCulture;
            set => m_autoUpdateCulture = value;
        }

        /// <summary>
        /// Gets or sets whether password mode is enabled. In password mode keys are not highlighted when hovered by mouse pointer or pressed.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether password mode is enabled. In password mode keys are not highlighted when hovered by mouse pointer or pressed.")]
        public bool PasswordMode
        {
            get => m_passwordMode;
            set => m_passwordMode = value;
        }

        private KeyboardLayout m_defaultLayout;
        [Obsolete("This property is obsolete; use property TemplateLayout")]
        [Category("Layout")]
        [Description("Default layout")]
        [Browsable(false)]
        public KeyboardLayout DefaultLayout
        {
            get => m_defaultLayout;
            set
            {
                // Setting DefaultLayout fills the template only when none has been set. Mode is
                // still switched to Custom for a non-null value, or back to Default for null.
                if (m_defaultLayout != value)
                {
                    m_defaultLayout = value;
                    if (m_layout == null)
                        TemplateLayout = m_defaultLayout;
                    Mode = (value != null) ? KeyboardMode.Custom : KeyboardMode.Default;
                }
            }
        }

        private bool ShouldSerializeDefaultLayout()
        {
            return m_defaultLayout != null;
        }

        private void ResetDefaultLayout()
        {
            m_defaultLayout = null;
        }

        private KeyboardLayout m_layout;
        [Category("Layout")]
        [Description("The keyboard's layout template.")]
        [Browsable(false)]
        public KeyboardLayout TemplateLayout
        {
            get => m_layout;
            set
            {
                // The equality check avoids a needless layout rebuild. Assigning a non-null
                // template switches Mode to Custom, and the Mode setter rebuilds the current
                // layout from it. Null returns to the built-in default layout.
                if (m_layout != value)
                {
                    m_layout = value;
                    Mode = (value != null) ? KeyboardMode.Custom : KeyboardMode.Default;
                }
            }
        }

        private KeyboardLayout m_currentLayout;
        [Category("Layout")]
        [Description("The keyboard's current layout.")]
        [Browsable(false)]
        public KeyboardLayout CurrentLayout => m_currentLayout;

        private KeyboardMode m_layoutMode = KeyboardMode.Default;
        [Category("Layout")]
        [DefaultValue(KeyboardMode.Default)]
        [Description("Specifies the the layout mode.")]
        public KeyboardMode Mode
        {
            get => m_layoutMode;
            set
            {
                // Every assignment rebuilds the layout, even when the value is unchanged. The
                // DefaultLayout and TemplateLayout setters rely on this to apply a new template.
                m_layoutMode = value;
                UpdateLayout();
            }
        }

        private bool m_preventActivation = false;
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether to prevent activation of parent window when users click on a keyboard's key.")]
        public bool PreventActivation
        {
            get => m_preventActivation;
            set => m_preventActivation = value;
        }

        private Stretch m_stretch = Stretch.Uniform;
        [Category("Layout")]
        [DefaultValue(Stretch.Uniform)]
        [Description("A stretch mode that determines how the keyboard fits into the available space.")]
        public Stretch Stretch
        {
            get => m_stretch;
            set
            {
                // Changing the stretch mode needs only a repaint, because OnPaint recomputes the
                // scale and offsets on every paint.
                if (m_stretch != value)
                {
                    m_stretch = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Window Procedure

        /// <summary>
        /// When PreventActivation is on, clicks on the keyboard do not activate its window, so the
        /// window that should receive the keys keeps the foreground.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m_preventActivation)
            {
                switch (m.Msg)
                {
                    // Win32 asks a window what to do when a mouse click would activate it.
                    // Answering MA_NOACTIVATE handles the click without activating the window, and
                    // returning here skips the default handling that would activate it.
                    case WM_MOUSEACTIVATE: 
                        m.Result = (IntPtr)MA_NOACTIVATE;
                        return;
                }
            }

            base.WndProc(ref m);
        }

        #endregion

        #region Properties

        /// <summary>
        /// StandAlone makes the parent form topmost. When no parent form exists yet, the request is
        /// recorded in m_parentLoaded and finished later by HookParentFormLoad.
        /// </summary>
        [DefaultValue(false)]
        public bool IsStandAlone
        {
            get => m_isStandAlone;
            set
            {
                m_isStandAlone = value;
                // No native window calls are made in the designer.
                if (!DesignMode)
                {
                    Form parent = FindParentForm();
                    if (parent != null)
                        NativeMethods.SetTopMost(m_isStandAlone, parent.Handle);
                    else
                        m_parentLoaded = true;
                }
            }
        }

        /// <summary>
        /// Reparenting may make a parent form available, so a pending stand-alone request is
        /// retried here.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            HookParentFormLoad();
        }

        /// <summary>
        /// Attaches OnParentFormLoad to the parent form while IsStandAlone waits for one. Applies
        /// once: the flag is cleared when the handler is attached.
        /// </summary>
        private void HookParentFormLoad()
        {
            if (m_parentLoaded)
            {
                Form parent = FindParentForm();
                if (parent != null)
                {
                    m_parentLoaded = false;
                    parent.Load += new EventHandler(OnParentFormLoad);
                }
            }
        }

        /// <summary>
        /// Runs once per hook: the handler detaches itself after applying the topmost state, so
        /// later Load events on the same form do nothing.
        /// </summary>
        private void OnParentFormLoad(object sender, EventArgs e)
        {
            Form form = sender as Form;
            if (form != null)
            {
                NativeMethods.SetTopMost(m_isStandAlone, form.Handle);
                form.Load -= new EventHandler(OnParentFormLoad);
            }
        }

        /// <summary>
        /// Walks up the parent chain to the nearest Form, so the keyboard can sit inside nested
        /// containers. Returns null when the control is not yet on a form.
        /// </summary>
        private Form FindParentForm()
        {
            Control parent = Parent;
            while (parent != null && !(parent is Form))
            {
                parent = parent.Parent;
            }
            return parent as Form;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IntPtr AttachedWindow
        {
            get => m_attachedWindow;
            set
            {
                // The handle is passed straight to the native layer, which uses it as the window
                // the keyboard targets.
                m_attachedWindow = value;
                NativeMethods.SetAttachedWindow(m_attachedWindow);
            }
        }

        /// <summary>
        /// Setting the locale updates the native layer, optionally the thread cultures and the
        /// active language, then decides whether IME composition mode is on. Null is passed to the
        /// native layer but skips everything else, so the IME state stays as it was.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo InputLocale
        {
            get => m_rawInputLocale;
            set
            {
                m_rawInputLocale = value;

                // The native layer receives the locale before the null check, so assigning null
                // clears it there too.
                NativeMethods.RawInputLocale = m_rawInputLocale;

                if (m_rawInputLocale != null)
                {
                    // Sets both CurrentCulture and CurrentUICulture, so formatting and resource
                    // lookup on the UI thread follow the input language.
                    if (AutoUpdateCulture)
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = m_rawInputLocale;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_rawInputLocale;
                    }

                    // Multiplying the LCID by 0x00010001 copies it into both 16-bit halves. For
                    // example, 0x0409 becomes 0x04090409, the usual form of a Windows layout
                    // handle whose layout id equals its language id.
                    NativeMethods.ChangeLanguage((value != null ? value.LCID * 0x0001_0001 : 0), value != null ? value.Name : "");

                    // A table loaded through LoadImeTable takes priority, so a custom table also
                    // applies to ja-JP.
                    if (m_cultureHandlers.ContainsKey(m_rawInputLocale))
                    {
                        m_isImeTableSet = true;
                        m_imeTable = m_cultureHandlers[m_rawInputLocale];
                    }
                    else if (m_rawInputLocale.Equals(new CultureInfo("ja-JP")))
                    {
                        // For ja-JP without a loaded table, IME mode is still turned on, with a
                        // newly constructed table into which this class loads nothing.
                        m_isImeTableSet = true;
                        m_imeTable = new HangulDictionary();
                    }
                    else
                    {
                        // Any other locale leaves IME mode, which hides the composition strip and
                        // sends keys directly.
                        m_isImeTableSet = false;
                        m_imeTable = null;
                    }
                }
            }
        }

        #endregion

        #region Keyboard Methods

        /// <summary>
        /// Clears the latched modifier keys in the native layer. The Hangul path also calls this
        /// after producing an upper-case jamo.
        /// </summary>
        public void UnlockKeys() => NativeMethods.UnlockKeys();

        #endregion Keyboard Methods

        #region Graphics

        /// <summary>
        /// Repaints on a font change, because key labels in the layout are drawn with this font.
        /// </summary>
        public override Font Font { get => base.Font; set { base.Font = value; Invalidate(); } }

        /// <summary>
        /// Applies the keyboard design defined in an XML stream
        /// </summary>
        public void ApplyTheme(Stream stream)
        {
            // m_skin is replaced before loading, so the KeyTemplate setter later reads whatever
            // this document holds. Errors are shown in a message box instead of being thrown to
            // the caller.
            m_skin = new XmlDocument();
            try
            {
                if (stream != null)
                {
                    m_skin.Load(stream);
                    ApplyTheme(m_skin);
                }
                else
                {
                    MessageBox.Show("Keyboard: unknown theme", "Error", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Applies the keyboard design defined in an XML file
        /// </summary>
        public void ApplyTheme(string fileName)
        {
            // Same as the stream overload, but loads from a file path. A load or parse error is
            // reported in a message box, and the theme is left as it was.
            m_skin = new XmlDocument();
            try
            {
                m_skin.Load(fileName);
                ApplyTheme(m_skin);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error applying skin", MessageBoxButtons.OK);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Computes the layout-to-client transform into m_scaleX, m_scaleY, m_offsetX and
        /// m_offsetY, which the mouse handlers reuse. It then paints the background, the optional
        /// IME strip and the keys, and finally the license notice and the border in untransformed
        /// client coordinates.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            float outWidth = (m_currentLayout != null) ? m_currentLayout.Width : Width;
            // In IME mode the drawn height includes the candidate strip of m_topKeyHeight (40)
            // above the layout, so the whole keyboard is scaled to fit.
            float outHeight = (m_currentLayout != null) ? m_currentLayout.Height + (m_isImeTableSet ? this.m_topKeyHeight : 0) : Height;

            if (m_currentLayout != null)
            {
                // Example: a 720×300 control with a 600×200 layout and no IME strip gives scaleX =
                // 1.2 and scaleY = 1.5.
                float scaleX = Width / outWidth;
                float scaleY = Height / outHeight;

                m_offsetX = 0.0f;
                m_offsetY = 0.0f;

                switch (m_stretch)
                {
                    // None keeps the natural size and centers it. The offsets are negative when
                    // the layout is larger than the control.
                    case Stretch.None:
                        m_scaleX = 1.0f;
                        m_scaleY = 1.0f;
                        m_offsetX = (Width - outWidth) / 2.0f;
                        m_offsetY = (Height - outHeight) / 2.0f;
                        break;
                    case Stretch.Fill:
                        m_scaleX = scaleX;
                        m_scaleY = scaleY;
                        break;
                    case Stretch.Uniform:
                        // Uniform uses the smaller factor, so everything fits. With the numbers
                        // above the scale is 1.2: the width 600×1.2 = 720 gives offsetX 0, and the
                        // height 200×1.2 = 240 gives offsetY (300−240)/2 = 30.
                        m_scaleX = m_scaleY = Math.Min(scaleX, scaleY);
                        m_offsetX = (Width - outWidth * m_scaleX) / 2.0f;
                        m_offsetY = (Height - outHeight * m_scaleY) / 2.0f;
                        break;
                    case Stretch.UniformToFill:
                        // UniformToFill uses the larger factor, so the layout covers the control
                        // and parts outside it are clipped. With the same numbers the scale is
                        // 1.5, which gives offsetX (720−900)/2 = −90.
                        m_scaleX = m_scaleY = Math.Max(scaleX, scaleY);
                        m_offsetX = (Width - outWidth * m_scaleX) / 2.0f;
                        m_offsetY = (Height - outHeight * m_scaleY) / 2.0f;
                        break;
                }
            }
            else
            {
                // With no layout, the identity transform keeps the mouse mapping valid.
                m_scaleX = 1.0f;
                m_scaleY = 1.0f;
                m_offsetX = 0f;
                m_offsetY = 0f;
            }

            GdiGraphics graphics = new GdiGraphics(e.Graphics);

            Rectangle area = ClientRectangle;
            // draw the background
            if (m_keyboardBackground != null)
            {
                // The brush is built for the current client area, so gradients span the whole
                // control. It is disposed right after use because a new one is created on every
                // paint.
                Brush background = m_keyboardBackground.CreateBrush(area);
                if (background != null)
                {
                    graphics.FillRectangle(background, area);
                    background.Dispose();
                }
            }
            else
            {
                // Without a themed background, the standard BackColor is used.
                using (SolidBrush backBrush = new SolidBrush(BackColor))
                    graphics.FillRectangle(backBrush, area);
            }
            // Saves the untransformed state, so the license notice and the border drawn after
            // Restore are not scaled or offset.
            GraphicsState savedState = graphics.Save();

            // set the keyboard transformation
            graphics.TranslateTransform(m_offsetX, m_offsetY);
            // The translation is applied first and the scale second, so a layout point p lands at
            // offset + p × scale on screen. The mouse handlers invert this as (e − offset) /
            // scale.
            graphics.ScaleTransform(m_scaleX, m_scaleY);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The IME strip uses fixed layout coordinates: a 200-wide composition box, then
            // candidate keys from x = 205. Everything after it is shifted down by m_topKeyHeight.
            if (m_isImeTableSet)
            {
                // draw the additional key
                Font smallFont = new Font("David", 12.0f);
                Font font = new Font("David", 14.0f);
                // The box sits 5 units below the strip's top and is 10 units shorter than the
                // strip, so it is vertically centered in a strip 40 high.
                Rectangle rect = new Rectangle(0, 5, (int)((double)200), m_topKeyHeight - 10);
                graphics.FillRectangle(Brushes.White, rect);
                Region oldClip = graphics.Clip;
                Region newClip = new Region(rect);
                graphics.Clip = newClip;
                // The composed text is clipped to the box, so a long composition cannot spill over
                // the candidate keys. The translation is undone right after drawing it.
                graphics.TranslateTransform(1, 15);
                graphics.DrawString(m_temporaryChar, smallFont, Brushes.Black, new PointF((float)(0), (float)(0)));

                graphics.TranslateTransform(-1, -15);

                graphics.Clip = oldClip;

                /* calculate and draw the keys */
                int keyLeft = 205;
                // Candidate positions are recomputed on each paint from the measured text, so each
                // key gets at least 40 units of width and a 5-unit gap. OnMouseDown and
                // OnMouseMove hit-test against these values.
                foreach (Key key in m_temporaryKeys)
                {
                    key.Left = keyLeft;
                    SizeF size = graphics.MeasureString((string)key.Content, font);
                    // The 40-unit minimum keeps single-character candidates large enough to click.
                    key.Width = Math.Max(size.Width, 40.0f);
                    m_keyTemplate.Draw(graphics, key, key.Equals(m_hoverKey) ? m_keyMode : KeyTemplate.Mode.Normal, font);

                    keyLeft += (int)(key.Width) + 5;
                }

                // finish the additional key
                graphics.DrawRectangle(Pens.Black, rect);
                // Moves the layout keys below the strip. InRect adds the same 40 to their tops to
                // match.
                graphics.TranslateTransform(0, (float)(m_topKeyHeight));

                newClip.Dispose();
                font.Dispose();
                smallFont.Dispose();
            }

            // Only the key under the mouse is drawn in the current hover or pressed mode. Every
            // other key is drawn in the normal mode.
            if (m_currentLayout != null)
            {
                foreach (Key key in m_currentLayout.Keys)
                {
                    m_keyTemplate.Draw(graphics, key, key.Equals(m_hoverKey) ? m_keyMode : KeyTemplate.Mode.Normal, Font);
                }
            }

            // From here on, drawing uses raw client coordinates.
            graphics.Restore(savedState);

            // The license check runs on every paint. When it fails, a notice is written in the
            // lower-left corner over the keys.
            if (!IsLicensed)
            {
                DrawRedMessage(graphics, "Unlicensed copy of IxvoTran.VirtualKeyboard.Net (see help: Licensing)");
            }

            // The border pen comes from the theme and is drawn last, so nothing covers it.
            if (m_border != null)
            {
                graphics.DrawRectangle(m_border, area);
            }
        }

        /// <summary>
        /// Draws the text bottom-left aligned inside the client area, inset by 5 pixels on each
        /// side.
        /// </summary>
        private void DrawRedMessage(IGraphics gr, string text)
        {
            using (Font font = new Font("Tahoma", 8.0f, FontStyle.Bold, GraphicsUnit.Point))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Far;

                Rectangle bounds = ClientRectangle;
                bounds.Inflate(-5, -5);

                gr.DrawString(text, font, Brushes.Red, bounds, format);
            }
        }

        /// <summary>
        /// Hit-tests the click against the layout keys and, in IME mode, the candidate keys. The
        /// first hit key is sent, marked as hovered and pressed, and the repeat timer is started
        /// for it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Does nothing until a layout with a key list exists.
            if ((m_currentLayout == null) || (m_currentLayout != null && m_currentLayout.Keys == null))
                return;

            // A new list is built on each click, so the layout's own key collection is never
            // changed by adding the candidates.
            List<Key> keys = new List<Key>();

            keys.AddRange(m_currentLayout.Keys);
            if (m_isImeTableSet)
                keys.AddRange(m_temporaryKeys);

            foreach (Key key in keys)
            {
                bool isTemp = false;

                // Candidate keys are drawn before the 40-unit shift, but InRect adds 40 in IME
                // mode. Subtracting 40 here first makes the net test use the key's own top, for
                // example Top 0 is tested against 0 to Height. Each path below adds the 40 back.
                if (m_temporaryKeys.Contains(key))
                {
                    key.Top -= 40;
                    isTemp = true;
                }
                // The mouse point is mapped back into layout coordinates with the transform from
                // the last paint. With scale 1.2 and offsetY 30, a click at y = 150 maps to
                // (150−30)/1.2 = 100.
                if (InRect(key.Left, key.Top, key.Width, key.Height, (int)((e.X - m_offsetX) / m_scaleX), (int)((e.Y - m_offsetY) / m_scaleY)))
                {
                    if (!PasswordMode)
                        m_keyMode = KeyTemplate.Mode.Pressed;
                    Invalidate();
                    m_hoverKey = key;
                    m_pressedKey = key;
                    SendKey(key);

                    // The first tick waits RepeatDelay. OnRepeatTimer then switches the interval
                    // to RepeatRate, so with the defaults a held key repeats after 500 ms and then
                    // every 20 ms.
                    m_repeatTimer.Interval = RepeatDelay;

                    // Lock keys never auto-repeat, so holding one down does not toggle its state
                    // over and over.
                    if (m_autoRepeat &&
                        !key.Equals(Key.CapsLock) && 
                        !key.Equals(Key.ScrollLock) && 
                        !key.Equals(Key.NumLock)
                       )
                        m_repeatTimer.Start();

                    // Restores the candidate key's top before leaving the loop, because the break
                    // skips the restore at the bottom of the loop.
                    if (isTemp)
                    {
                        key.Top += 40;
                    }
                    break;
                }
                            
                // Restores the shifted top for candidate keys that were not hit.
                if (isTemp)
                {
                    key.Top += 40;
                }
            }
        }

        /// <summary>
        /// Ends a press: the hovered key returns to hover styling, the down-only release is sent
        /// and repeating stops.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Password mode never sets the hover or pressed styles.
            if (!PasswordMode)
                m_keyMode = KeyTemplate.Mode.Hover;

            // In down-only mode the release is sent here, for the key that was pressed.
            if (m_pressedKey != null && m_repeatDownOnly)
            {
                m_pressedKey.ReleaseKey();
            }
            // Cleared in every mode, so a later mouse-up cannot release the same key twice.
            m_pressedKey = null;
            
            Invalidate();

            m_repeatTimer.Stop();
        }

        /// <summary>
        /// Tracks which key is under the pointer, using the same candidate-key adjustment as
        /// OnMouseDown. A change of hovered key stops repeating, so dragging off a held key ends
        /// its auto-repeat.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if ((m_currentLayout == null) || (m_currentLayout != null && m_currentLayout.Keys == null))
                return;

            List<Key> keys = new List<Key>();

            keys.AddRange(m_currentLayout.Keys);
            if (m_isImeTableSet)
                keys.AddRange(m_temporaryKeys);

            // Set when the pointer lies over any key. When no key is hit, hover is cleared after
            // the loop.
            bool inside = false;

            foreach (Key key in keys)
            {
                bool isTemp = false;

                if (m_temporaryKeys.Contains(key))
                {
                    key.Top -= 40;
                    isTemp = true;
                }
                if (InRect(key.Left, key.Top, key.Width, key.Height, (int)((e.X - m_offsetX) / m_scaleX), (int)((e.Y - m_offsetY) / m_scaleY)))
                {
                    inside = true;

                    // Only a change of key triggers a repaint and stops the timer. Moving within
                    // the same key keeps the repeat going.
                    if (!key.Equals(m_hoverKey))
                    {
                        m_hoverKey = key;
                        if (!PasswordMode)
                            m_keyMode = KeyTemplate.Mode.Hover;
                        m_repeatTimer.Stop();

                        Invalidate();
                    }
                }

                if (isTemp)
                {
                    key.Top += 40;
                }
            }
            // The pointer is over a gap between keys: hover, styling and repeating are reset.
            if (!inside)
            {
                m_hoverKey = null;
                m_keyMode = KeyTemplate.Mode.Normal;
                m_repeatTimer.Stop();
                Invalidate();
            }
        }

        /// <summary>
        /// Resets the styling and stops repeating. m_hoverKey is kept, but the stopped timer means
        /// nothing is resent.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            
            m_keyMode = KeyTemplate.Mode.Normal;
            m_repeatTimer.Stop();
            Invalidate();
        }

        /// <summary>
        /// Inclusive rectangle test in layout coordinates. In IME mode every top is shifted down by
        /// 40 to match the strip drawn above the layout, so a key at Top 10 with Height 50 covers y
        /// from 50 to 100.
        /// </summary>
        private bool InRect(double left, double top, double width, double height, int x, int y)
        {
            // if temporary adjustment
            if (m_isImeTableSet)
                top += 40;

            // The edges are inclusive, so a point exactly on a boundary shared by two keys matches
            // whichever key comes first in the list.
            return left <= (double)(x) && (double)(x) <= left + width && top <= (double)(y) && (double)(y) <= top + height;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Reads the background brush and border pen from the theme document. Either may come back
        /// null, and OnPaint then skips it or falls back to BackColor. The key styles are loaded
        /// into the current template.
        /// </summary>
        private void ApplyTheme(XmlDocument theme)
        {
            m_keyboardBackground = XmlStyleParser.ReadGradientBrush("Background", theme);
            m_border = XmlStyleParser.ReadPen("BorderLine", theme);

            // Creates a template first when there is none, because the one set in the constructor
            // may have been replaced with null.
            if (KeyTemplate == null)
                KeyTemplate = new KeyTemplate();

            KeyTemplate.Read(theme);
            Invalidate();
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        #region Handlers

        /// <summary>
        /// The first tick fires after RepeatDelay. Every later tick uses RepeatRate. The hovered
        /// key is resent, which is the pressed key unless the pointer has moved; with no hovered
        /// key, the timer stops itself.
        /// </summary>
        private void OnRepeatTimer(object sender, EventArgs e)
        {
            m_repeatTimer.Interval = RepeatRate;
            if (m_hoverKey != null)
                m_hoverKey.Send(AutoReleaseModifierKeys);
            else
                m_repeatTimer.Stop();
        }

        /// <summary>
        /// The native layer raises this when the system keyboard layout changes, so the current
        /// layout is rebuilt for the new language.
        /// </summary>
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            UpdateLayout();
        }

        /// <summary>
        /// The native layer raises this when the key states may be stale, for example after a
        /// modifier changes outside this control.
        /// </summary>
        private void OnRequestUpdateKeys(object sender, EventArgs e)
        {
            UpdateKeyStates();
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Raised after every key that SendKey handles, except a LayoutRingKey, which returns
        /// early.
        /// </summary>
        internal void RaiseKeyPressed(Key key)
        {
            KeyPressed?.Invoke(this, new VirtualKeyEventArgs(key));
        }

        /// <summary>
        /// Sends one key. A LayoutRingKey switches the layout, Lang switches the language, and
        /// Clear discards the pending IME text and then sends itself. Other keys go straight to the
        /// native layer, or into IME composition when an IME table is active. Afterwards the key
        /// visuals are refreshed if a modifier or lock may have changed, and KeyPressed is raised.
        /// </summary>
        public virtual void SendKey(Key objKey)
        {
            if (objKey == null) return;
            // The ring index wraps around: with 3 layouts, index 2 goes to 0. Assigning
            // TemplateLayout rebuilds the layout. An empty or null ring leaves everything
            // unchanged.
            if (objKey is LayoutRingKey)
            {
                if (LayoutRing != null && LayoutRing.Count > 0)
                {
                    LayoutRingIndex = (LayoutRingIndex + 1) % LayoutRing.Count;
                    TemplateLayout = LayoutRing[LayoutRingIndex];
                }
                return;
            }
            else if (objKey.Equals(Key.Lang))
            {
                // Lang continues to the state refresh and the KeyPressed event like any other key.
                NativeMethods.NextLanguage();
            }
            else if (objKey is ClearKey)
            {
                // Clear always drops the pending composition and candidates before sending, so no
                // half-composed text remains.
                if (m_isImeTableSet)
                {
                    m_temporaryChar = "";
                    m_temporaryKeys.Clear();
                    Invalidate();
                }

                // In down-only mode only the press is sent here. OnMouseUp sends the release.
                if (m_repeatDownOnly)
                {
                    objKey.PressKey(AutoReleaseModifierKeys);
                }
                else
                    objKey.Send(AutoReleaseModifierKeys);
            }
            else if (!m_isImeTableSet || objKey is SpecialKey && !objKey.Equals(Key.Backspace) && !objKey.Equals(Key.Space))
            {
                if (m_repeatDownOnly)
                {
                    objKey.PressKey(AutoReleaseModifierKeys);
                }
                else
                    objKey.Send(AutoReleaseModifierKeys);
            }
            else
            {
                SendImeKey(objKey);
            }

            // && binds tighter than ||, so modifiers refresh the key states only when a layout
            // exists, while lock keys always refresh them. UpdateKeyStates checks for a null
            // layout itself.
            if (m_currentLayout != null && (
                    objKey.Equals(Key.Shift) ||
                    objKey.Equals(Key.Ctrl) ||
                    objKey.Equals(Key.Alt) ||
                    objKey.Equals(Key.AltGr)
                ) || (
                    objKey.Equals(Key.CapsLock) ||
                    objKey.Equals(Key.ScrollLock) ||
                    objKey.Equals(Key.NumLock)
                ))
            {
                UpdateKeyStates();
            }

            // Raised for every path that does not return early, including the IME paths that only
            // change the buffered text.
            RaiseKeyPressed(objKey);
        }

        /// <summary>
        /// Updates the IME composition for one key. Space commits the first candidate or the
        /// buffered text, a UnicodeKey commits itself, and Backspace edits the buffer. Kana and
        /// Hangul keys add to the buffer and may combine characters. Each buffer change rebuilds
        /// the candidates.
        /// </summary>
        private void SendImeKey(Key objKey)
        {
            if (InputLocale == null)
                return;

            // Space commits: the first candidate if there is one, otherwise the raw buffered text.
            // An empty buffer sends an ordinary space.
            if (objKey.Equals(Key.Space))
            {
                if (m_temporaryKeys.Count > 0)
                {
                    m_temporaryKeys[0].Send(AutoReleaseModifierKeys);
                    m_temporaryKeys.Clear();
                }
                else
                {
                    if (m_temporaryChar == "")
                        objKey.Send(AutoReleaseModifierKeys);
                    else
                        NativeMethods.SendUnicodeString(m_temporaryChar);
                }
                m_temporaryChar = "";

                Invalidate();
            }
            else if (objKey is UnicodeKey)
            {
                // Candidate keys are UnicodeKeys, so clicking one sends its text and ends the
                // composition.
                objKey.Send(AutoReleaseModifierKeys);

                m_temporaryKeys.Clear();
                m_temporaryChar = "";

                Invalidate();
            }
            else if (objKey.Equals(Key.Backspace))
            {
                // Backspace deletes from the composition while there is one. Only an empty buffer
                // sends a real backspace.
                if (m_temporaryChar == "")
                    objKey.Send(true);
                else
                {
                    // Removes the last buffered character: "abc" becomes "ab", and the candidates
                    // are looked up again.
                    m_temporaryChar = m_temporaryChar.Substring(0, m_temporaryChar.Length - 1);

                    UpdateTemporaryKeys();
                }
            }
            else if (objKey is KanaKey)
            {
                KanaKey kanaKey = objKey as KanaKey;
                // The dakuten and handakuten keys are recognized by their bracketed label, not by
                // their type. With an empty buffer they do nothing.
                if ((string)(kanaKey).Content == "[" + "dakuten" + "]")
                {
                    if (m_temporaryChar.Length == 0) return;
                    char lastChar = m_temporaryChar[m_temporaryChar.Length - 1];

                    bool doesExist = false;
                    // The mark is applied only when the current layout has a KanaKey for the last
                    // buffered character flagged for that mark.
                    foreach (Key key in m_currentLayout.Keys)
                    {
                        if (key is KanaKey)
                        {
                            doesExist = (key as KanaKey).Character == lastChar && (key as KanaKey).IsDakuten;
                            if (true == doesExist)
                                break;
                        }
                    }

                    if (doesExist)
                    {
                        // In the Unicode kana blocks a voiced kana is the code point right after
                        // its base, so one step converts it, for example U+304B to U+304C.
                        lastChar++;

                        m_temporaryChar = m_temporaryChar.Substring(0, m_temporaryChar.Length - 1) + lastChar;
                    }
                }
                else if ((string)(kanaKey).Content == "[" + "handakuten" + "]")
                {
                    if (m_temporaryChar.Length == 0) return;
                    char lastChar = m_temporaryChar[m_temporaryChar.Length - 1];

                    bool doesExist = false;
                    foreach (Key key in m_currentLayout.Keys)
                    {
                        if (key is KanaKey)
                        {
                            doesExist = (key as KanaKey).Character == lastChar && (key as KanaKey).IsHandakuten;
                            if (true == doesExist)
                                break;
                        }
                    }

                    if (doesExist)
                    {
                        // A semi-voiced kana is two code points after its base, for example U+306F
                        // to U+3071.
                        lastChar = (char)(lastChar + 2);

                        m_temporaryChar = m_temporaryChar.Substring(0, m_temporaryChar.Length - 1) + lastChar;
                    }
                }
                else
                {
                    // Any other kana key appends its character to the buffer.
                    m_temporaryChar = m_temporaryChar + kanaKey.Character;
                }

                UpdateTemporaryKeys();
            }
            else if (objKey is HangulKey)
            {
                HangulKey hangulKey = objKey as HangulKey;
                // Shift or Caps chooses the upper-case jamo. The keys are then unlocked, so the
                // shift applies to one character only.
                if ((ShiftLocked == false) && (CapsLocked == false))
                {
                    m_temporaryChar = m_temporaryChar + hangulKey.LowerCase;
                }
                else
                {
                    m_temporaryChar = m_temporaryChar + hangulKey.UpperCase;
                    NativeMethods.UnlockKeys();
                }

                // Once the buffer has three or more characters, the last two are replaced by their
                // combined form when the table maps them. For "abc", the pair "bc" is looked up. A
                // two-character buffer is never combined here.
                if (m_temporaryChar.Length > 2)
                {
                    int len = m_temporaryChar.Length;
                    string toConvert = "" + m_temporaryChar[len - 2] + m_temporaryChar[len - 1];

                    if (m_imeTable.HasKeyMapping(toConvert))
                    {
                        m_temporaryChar = m_temporaryChar.Substring(0, len - 2);
                        m_temporaryChar += m_imeTable.LookupKeyMap(toConvert);
                    }
                }

                UpdateTemporaryKeys();
            }
            else
            {
                // Keys of any other type add their lower-case form. Keys that are not RegularKeys
                // are ignored.
                RegularKey regularKey = objKey as RegularKey;
                if (regularKey == null)
                    return;

                m_temporaryChar += regularKey.LowerCase;

                UpdateTemporaryKeys();
            }
        }

        /// <summary>
        /// Rebuilds the candidate keys from the table lookup for the whole buffer. Keys start at x
        /// = 205, right of the 200-wide composition box, and at most 12 are made, because the loop
        /// stops once count passes 11.
        /// </summary>
        private void UpdateTemporaryKeys()
        {
            m_temporaryKeys.Clear();

            // m_imeTable is set whenever m_isImeTableSet is true, which is the only case in which
            // SendImeKey is reached.
            List<string> matchingSegments = m_imeTable.LookupCandidates(m_temporaryChar);

            // These positions are provisional. OnPaint sets each key's Left and Width again from
            // its measured text.
            int keyLeft = 205;
            int count = 0;
            foreach (string result in matchingSegments)
            {
                if (count > 11)
                    return;
                UnicodeKey key = new UnicodeKey();
                key.Content = result;
                key.Left = keyLeft;
                key.Top = 0;

                m_temporaryKeys.Add(key);

                keyLeft += (int)(key.Width) + 5;
                count++;
            }
        }
        
        /// <summary>
        /// Gets or sets the layout ring, a list of layouts which the keyboard cycles through when 
        /// when a LayoutRingKey is pressed.
        /// </summary>
        public List<KeyboardLayout> LayoutRing
        {
            get { return m_layoutRing; }
            set { m_layoutRing = value; }
        }

        /// <summary>
        /// Gets or sets the index of the currently visible layout in the layout ring.
        /// </summary>
        public int LayoutRingIndex
        {
            get { return m_layoutRingIndex; }
            set { m_layoutRingIndex = value; }
        }

        /// <summary>
        /// The lock and modifier states are static and come from the shared native layer, so every
        /// keyboard instance reports the same values.
        /// </summary>
        public static bool ShiftLocked
        {
            get { return NativeMethods.ShiftLocked; }
        }

        public static bool ControlLocked
        {
            get { return NativeMethods.ControlLocked; }
        }

        public static bool AltLocked
        {
            get { return NativeMethods.AltLocked; }
        }

        public static bool AltGrLocked
        {
            get { return NativeMethods.AltGrLocked; }
        }

        public static bool NumLocked
        {
            get { return NativeMethods.NumLocked; }
        }

        public static bool ScrollLocked
        {
            get { return NativeMethods.ScrollLocked; }
        }

        public static bool CapsLocked
        {
            get { return NativeMethods.CapsLocked; }
        }

        /// <summary>
        /// Lets each layout key update its own appearance from this keyboard's state, for example
        /// shifted labels, then repaints.
        /// </summary>
        private void UpdateKeyStates()
        {
            if (m_currentLayout != null)
                foreach (Key key in m_currentLayout.Keys)
                    key.UpdateKey(this);

            Invalidate();
        }

        /// <summary>
        /// Update LayoutRingKey so that its appearance reflects the next kayout in the ring
        /// </summary>
        public void UpdateLayoutRingKeyAppearance(LayoutRingKey layoutRingKey)
        {
            // Shows the layout that the next press will switch to, using the same wraparound as
            // SendKey. Its image takes priority over its label, and ":)" is used when it has
            // neither.
            if (layoutRingKey == null || LayoutRing == null || LayoutRing.Count == 0)
                return;

            int nextId = (LayoutRingIndex + 1) % LayoutRing.Count;
            KeyboardLayout nextLayout = LayoutRing[nextId];

            if (!string.IsNullOrEmpty(nextLayout.Image))
            {
                layoutRingKey.Image = nextLayout.Image;
                layoutRingKey.Content = null;
            }
            else
            {
                if (!string.IsNullOrEmpty(nextLayout.Label))
                {
                    layoutRingKey.Content = nextLayout.Label;
                    layoutRingKey.Image = null;
                }
                else
                {
                    layoutRingKey.Content = ":)";
                    layoutRingKey.Image = null;
                }
            }
        }
        /// <summary>
        /// Returns the first file in LayoutsFolder whose path contains the decimal form of the
        /// layout handle, for example "67699721" for 0x04090409. Files are checked in the order
        /// Directory.GetFiles returns them, and a relative folder resolves against the current
        /// directory. Returns null when nothing matches.
        /// </summary>
        private KeyboardLayout GetLayout(long hklHandle)
        {
            if (!string.IsNullOrEmpty(LayoutsFolder))
            {
                if (Directory.Exists(LayoutsFolder))
                {
                    // Only the top directory is searched. Subfolders are not scanned.
                    string[] files = Directory.GetFiles(LayoutsFolder);
                    foreach (string file in files)
                    {
                        if (file.Contains(hklHandle.ToString()) && !string.IsNullOrEmpty(file))
                        {
                            return KeyboardLayout.Create(file);
                        }
                    }
                }
            }
            return null;
        }

        private void SetLayout(long hklHandle)
        {
            SetupLayout(hklHandle);
        }

        /// <summary>
        /// Builds m_currentLayout from Mode. The built-in modes ignore the layout handle. Custom
        /// uses the template, combined with AutoFill, or else the language's file from
        /// LayoutsFolder, or else the default layout.
        /// </summary>
        private void SetupLayout(long hklHandle)
        {
            switch (this.Mode)
            {
                case KeyboardMode.Default: m_currentLayout = KeyboardLayout.DefaultLayout(); break;
                case KeyboardMode.Extended: m_currentLayout = KeyboardLayout.ExtendedLayout(); break;
                case KeyboardMode.Compact: m_currentLayout = KeyboardLayout.CompactLayout(); break;
                case KeyboardMode.Numeric3x4: m_currentLayout = KeyboardLayout.Numeric3x4Layout(); break;
                case KeyboardMode.Numeric4x4: m_currentLayout = KeyboardLayout.Numeric4x4Layout(); break;
                case KeyboardMode.Custom:
                    if (m_layout != null)
                        m_currentLayout = KeyboardLayout.ApplyLayout(m_layout, m_autoFill);
                    else
                        m_currentLayout = GetLayout(hklHandle) ?? KeyboardLayout.DefaultLayout();
                    break;
            }
            // New key objects need their states refreshed so that modifier and lock visuals are
            // right straight away.
            UpdateKeyStates();
        }

        /// <summary>
        /// Reads the current system layout handle from the native layer and rebuilds from it. The
        /// constructor, the Mode and AutoFill setters and the layout-change event all come through
        /// here.
        /// </summary>
        private void UpdateLayout()
        {
            SetLayout(NativeMethods.GetLayout().ToInt64());
            Invalidate();
        }

        /// <summary>
        /// Forces keyboard update of current layout if a new language keyboard was installed
        /// </summary>
        public void ForceUpdateLayout()
        {
            UpdateLayout();
        }
        #endregion

        #region Events

        public event EventHandler<VirtualKeyEventArgs> KeyPressed;

        #endregion

        #region LicenseManager

        string _LicenseKey = "";
        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
            get => _LicenseKey;
            set {
                // Skipping an unchanged value keeps the same key from being added to the license
                // manager more than once.
                if (_LicenseKey == value)
                    return;

                _LicenseKey = value;
                LicenseManager.AddLicense(value);
            }
        }

        /// <summary>
        /// Evaluated on every paint. It reads the ReleaseDateAttribute on this assembly and asks
        /// the license manager to validate against it. Any result other than Valid draws the
        /// notice.
        /// </summary>
        private bool IsLicensed => LicenseManager.CheckLicense(((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime(), new string[] {
                "1917103d-50c7-4160-9caa-d8489b1449ac",
                "b664f057-024c-45c4-813c-444802278c9c" }) == KeyValidity.Valid;

        #endregion LicenseManager

        #region KeyLabels

        /// <summary>
        /// Stores the labels per culture in the native layer's shared dictionary, replacing any
        /// earlier entry for that culture, and refreshes the key captions.
        /// </summary>
        public void SetKeyLabels(CultureInfo culture, KeyLabels[] labels)
        {
            NativeMethods.CustomKeyLabels[culture] = labels;
            UpdateKeyStates();
        }

        #endregion

        #region ImeHandling

        /// <summary>
        /// IME tables loaded per culture. When a locale is selected, an entry here takes priority
        /// over the built-in ja-JP fallback.
        /// </summary>
        private Dictionary<CultureInfo, HangulDictionary> m_cultureHandlers;

        /// <summary>
        /// Loads a table from every file the dictionary loader reads in the folder, and registers
        /// it for the locale.
        /// </summary>
        public void LoadImeTable(CultureInfo locale, DirectoryInfo dictionaryPath)
        {
            HangulDictionary imeTable = new HangulDictionary();
            imeTable.LoadDirectory(dictionaryPath.FullName);
            m_cultureHandlers[locale] = imeTable;
            // Assigning the property to itself re-runs the setter, so a table loaded for the
            // current locale takes effect at once. When the current locale is null, nothing
            // changes.
            InputLocale = InputLocale;
        }

        /// <summary>
        /// Same as the folder overload, but loads a single file.
        /// </summary>
        public void LoadImeTable(CultureInfo locale, string filePath)
        {
            HangulDictionary imeTable = new HangulDictionary();
            imeTable.LoadFile(filePath);
            m_cultureHandlers[locale] = imeTable;
            InputLocale = InputLocale;
        }

        /// <summary>
        /// Changes the keyboard's input language.
        /// </summary>
        /// <param name="culture">Culture whose language shall be selected.</param>
        public void ChangeLanguage(CultureInfo culture)
        {
            // Asks the native layer to activate the culture. The resulting language change reaches
            // InputLocale through the culture handler, not through this call.
            NativeMethods.ActivateCulture(culture);
        }

        /// <summary>
        /// Changes the keyboard's input language.
        /// </summary>
        /// <param name="inputLocaleId">Windows InputLocaleID of the language to be selected.</param>
        public void ChangeLanguage(uint inputLocaleId)
        {
            NativeMethods.ActivateInputLocale(inputLocaleId);
        }

        /// <summary>
        /// Changes the keyboard's input language.
        /// </summary>
        /// <param name="cultureName">Culture name of the language shall be selected, e.g. "en-US".</param>
        public void ChangeLanguage(string cultureName)
        {
            NativeMethods.ActivateInputLocale(cultureName);
        }

        #endregion

        /// <summary>
        /// Jumps straight to a ring entry. An index outside the ring, or a null ring, is ignored.
        /// Assigning TemplateLayout rebuilds the layout.
        /// </summary>
        public void SelectLayout(int index)
        {
            if (LayoutRing != null)
            {
                if (index >= 0 && index < LayoutRing.Count)
                {
                    LayoutRingIndex = index;
                    TemplateLayout = LayoutRing[LayoutRingIndex];
                }
            }
        }

        /// <summary>
        /// Callback from the culture handler, registered in OnHandleCreated.
        /// </summary>
        private void OnLanguageChanged(CultureInfo culture)
        {
            InputLocale = culture;
        }

        #region Fields

        /// <summary>
        /// Win32 message and reply values used by WndProc to stop the window from being activated
        /// on click.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 33;
        private const int MA_NOACTIVATE = 3;

        private bool m_handleCreated;
        private bool m_disposed;
        private bool m_autoReleaseModifierKeys;
        private bool m_autoRepeat;
        private int m_repeatDelay;
        private int m_repeatRate;
        private bool m_repeatDownOnly;
        private bool m_autoUpdateCulture;
        private bool m_passwordMode;
        private bool m_isStandAlone;
        private bool m_parentLoaded;
        private IntPtr m_attachedWindow;
        private List<KeyboardLayout> m_layoutRing = new List<KeyboardLayout>();
        private int m_layoutRingIndex;
        /// <summary>
        /// True while an IME table is active. It turns on the composition strip, the 40-unit
        /// hit-test shift and routing through SendImeKey.
        /// </summary>
        private bool m_isImeTableSet;
        private HangulDictionary m_imeTable;
        /// <summary>
        /// Candidate keys for the current composition, refilled by UpdateTemporaryKeys and drawn in
        /// the strip above the layout.
        /// </summary>
        private List<Key> m_temporaryKeys = new List<Key>();
        /// <summary>
        /// The uncommitted composition text. The empty string means no composition is in progress.
        /// </summary>
        private string m_temporaryChar = "";
        /// <summary>
        /// Height of the IME strip. The hit-test code uses a literal 40 for the same offset, so
        /// both must change together.
        /// </summary>
        private int m_topKeyHeight = 40;
        /// <summary>
        /// Created only when the first handle is made outside the designer.
        /// </summary>
        private Timer m_repeatTimer;
        /// <summary>
        /// The key under the pointer, drawn in m_keyMode and resent by the repeat timer.
        /// </summary>
        private Key m_hoverKey;
        /// <summary>
        /// The key pressed with the mouse, kept until mouse-up so down-only mode can release it.
        /// </summary>
        private Key m_pressedKey;
        private KeyTemplate.Mode m_keyMode;
        private XmlDocument m_skin;
        private GradientBrush m_keyboardBackground;
        private Pen m_border;
        private Theme m_theme;
        private string m_layoutsFolder = StringLookup.GetString(22858);
        private bool m_autoFill = true;
        private CultureInfo m_rawInputLocale;
        private KeyTemplate m_keyTemplate;
        /// <summary>
        /// The scale and offsets from the last paint, reused by the mouse handlers to map client
        /// points into layout coordinates.
        /// </summary>
        private float m_scaleX = 1f;
        private float m_scaleY = 1f;
        private float m_offsetX;
        private float m_offsetY;
        private IContainer components;

        #endregion
    }
}
