/*
 * Wraps a native Win32 tooltip window that shows text at a given point over a parent control. The
 * nullable properties hold optional settings, and a null value leaves the native default in place.
 * Show first tears down any earlier window, then creates a new tooltip and registers one tracking
 * tool for the parent's client area. It then applies the optional margin, width, colors, font and
 * delays, converts the point to screen coordinates and activates tracking. HideTooltip undoes this
 * and is reused by Dispose, so ParentControl must be set before Show reads its Handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
    internal class CellAnnotationToolTip : IDisposable
    {
        #region Private variables

        private Color? backColor;
        private Color? textColor;

        private string text;
        private int? maxSize;
        private Font font;
        private Control parentControl;

        private bool? useAnimation;
        private bool? useFading;

        private int? margin;
        private int? automaticDelay;
        private int? autoPopDelay;
        private int? initialDelay;
        private int? reshowDelay;

        /// <summary>
        /// Native wrapper whose handle is created in each Show and destroyed in HideTooltip.
        /// </summary>
        private ToolTipWindow window;
        /// <summary>
        /// Kept between calls so HideTooltip can deactivate the same tool that Show registered.
        /// </summary>
        private Interop.TOOLINFO toolInfo;
        private bool disposed;
        /// <summary>
        /// GDI font created in Show and held here so HideTooltip can delete it; IntPtr.Zero means
        /// no font is outstanding.
        /// </summary>
        private IntPtr fontHandle;

        private const int TOOLTIP_DEFAULT_MARGIN = 2;

        #endregion
        
        #region Constructors

        public CellAnnotationToolTip()
        {
            this.window = new ToolTipWindow();
        }
        
        #endregion

        #region Properties

        public Color? BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public Color? TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int? MaxSize
        {
            get { return maxSize; }
            set { maxSize = value; }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public Control ParentControl
        {
            get { return parentControl; }
            set { parentControl = value; }
        }

        public bool? UseAnimation
        {
            get { return useAnimation; }
            set { useAnimation = value; }
        }

        public bool? UseFading
        {
            get { return useFading; }
            set { useFading = value; }
        }

        public int? Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        public int? AutomaticDelay
        {
            get { return automaticDelay; }
            set { automaticDelay = value; }
        }

        public int? AutoPopDelay
        {
            get { return autoPopDelay; }
            set { autoPopDelay = value; }
        }

        public int? InitialDelay
        {
            get { return initialDelay; }
            set { initialDelay = value; }
        }

        public int? ReshowDelay
        {
            get { return reshowDelay; }
            set { reshowDelay = value; }
        }

        #endregion

        #region Public methods

        public void Show(Point location)
        {
            // Each call starts from a fresh native window, so settings changed since the last Show
            // take effect.
            HideTooltip();
            
            var pars = new CreateParams();
            pars.ClassName = Constants.TOOLTIPS_CLASS;
            // TTS_USEVISUALSTYLE | TTS_NOPREFIX
            pars.Style = 0x0100 | 0x0002;

            // The no-animate style is added only for an explicit false; null or true keeps the
            // system animation.
            if (useAnimation.HasValue)
            {
                if (!useAnimation.Value)
                    pars.Style |= Constants.TTS_NOANIMATE;
            }

            if (useFading.HasValue)
            {
                if (!useFading.Value)
                    pars.Style |= Constants.TTS_NOFADE;
            }
            
            window.CreateHandle(pars);
            IntPtr tooltipHandle = window.Handle;
            // Empty theme names switch off visual-style theming for this window, so the custom
            // back and text colors sent below can show.
            Interop.SetWindowTheme(tooltipHandle, "", "");

            // Configure tool info
            this.toolInfo = new Interop.TOOLINFO();
            // The common controls read cbSize to learn which TOOLINFO layout they were given, so
            // it must match the marshalled struct size.
            this.toolInfo.cbSize = Marshal.SizeOf(toolInfo);
            // TTF_PARSELINKS | TTF_TRANSPARENT | TTF_ABSOLUTE | TTF_TRACK | TTF_SUBCLASS
            this.toolInfo.uFlags = 0x1000 | 0x0100 | 0x0080 | 0x0020 | 0x0010;
            // The tooltip's own handle doubles as the tool ID, and the parent control is the
            // owning window.
            this.toolInfo.uId = tooltipHandle;
            this.toolInfo.lpszText = Text;
            this.toolInfo.hwnd = parentControl.Handle;

            // The tool rectangle is the parent's whole client area, taken in client coordinates
            // and then moved into screen coordinates.
            Interop.GetClientRect(parentControl.Handle, ref toolInfo.rect);
            Interop.ClientToScreen(parentControl.Handle, ref toolInfo.rect);

            // Register the tool with the tooltip (TTM_ADDTOOLW)
            Interop.SendMessage(tooltipHandle, 1074, 0, toolInfo);

            // Configure tooltip
            if (maxSize.HasValue)
                Interop.SendMessage(tooltipHandle, Constants.TTM_SETMAXTIPWIDTH, 0, maxSize.Value);

            // Always sent. With Margin null, GetMargin yields RECT(2,2,2,2).
            Interop.SendMessage(tooltipHandle, Constants.TTM_SETMARGIN, 0, GetMargin());

            if (backColor.HasValue)
                Interop.SendMessage(tooltipHandle, Constants.TTM_SETTIPBKCOLOR, Interop.ToRgb(backColor.Value), 0);

            if (textColor.HasValue)
                Interop.SendMessage(tooltipHandle, Constants.TTM_SETTIPTEXTCOLOR, Interop.ToRgb(textColor.Value), 0);

            // The HFONT from ToHfont is sent to the tooltip and released when the window is destroyed.
            if (font != null)
            {
                // ToHfont creates a new GDI object on every Show, which is why the previous one is
                // deleted in HideTooltip.
                fontHandle = font.ToHfont();
                Interop.SendMessage(tooltipHandle, Constants.WM_SETFONT, fontHandle, IntPtr.Zero);
            }

            // Configure tooltip delay times
            Interop.SendMessage(tooltipHandle, Constants.TTM_SETDELAYTIME, Constants.TTDT_INITIAL, 0);

            // TTDT_AUTOMATIC derives the autopop, initial and reshow times from the one value, so
            // the separate autopop and reshow settings apply only when AutomaticDelay is null.
            if (automaticDelay.HasValue)
            {
                Interop.SendMessage(tooltipHandle, Constants.TTM_SETDELAYTIME, Constants.TTDT_AUTOMATIC, automaticDelay.Value);
            }
            else
            {
                if (autoPopDelay.HasValue)
                    Interop.SendMessage(tooltipHandle, Constants.TTM_SETDELAYTIME, Constants.TTDT_AUTOPOP, autoPopDelay.Value);

                if (reshowDelay.HasValue)
                    Interop.SendMessage(tooltipHandle, Constants.TTM_SETDELAYTIME, Constants.TTDT_RESHOW, reshowDelay.Value);
            }

            // Move and show tooltip
            Interop.POINT clientLocation = new Interop.POINT(location.X, location.Y);
            Interop.ClientToScreen(parentControl.Handle, ref clientLocation);
            // MAKELONG packs X into the low word and Y into the high word. For example, a screen
            // point (100, 50) becomes 0x00320064.
            Interop.SendMessage(tooltipHandle, Constants.TTM_TRACKPOSITION, 0, Interop.MAKELONG(clientLocation.X, clientLocation.Y));
            // A nonzero wParam activates tracking. With TTF_TRACK and TTF_ABSOLUTE, the tip
            // appears at the position just set instead of following the mouse.
            Interop.SendMessage(tooltipHandle, Constants.TTM_TRACKACTIVATE, -1, toolInfo);
        }
        
        
        #endregion

        #region Private methods
        
        private Interop.RECT GetMargin()
        {
            // The single margin value is used for all four sides.
            int margin = this.margin.HasValue ? this.margin.Value : TOOLTIP_DEFAULT_MARGIN;
            return new Interop.RECT(margin, margin, margin, margin);
        }

        private void HideTooltip()
        {
            // wParam 0 deactivates tracking before the window is destroyed.
            Interop.SendMessage(window.Handle, Constants.TTM_TRACKACTIVATE, 0, toolInfo);
            window.DestroyHandle();
            if (fontHandle != IntPtr.Zero)
            {
                Interop.DeleteObject(fontHandle);
                fontHandle = IntPtr.Zero;
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The font is disposed only on an explicit Dispose, while the native tooltip and GDI font
        /// are released on either path. The disposed flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.font != null)
                        this.font.Dispose();
                }

                this.HideTooltip();
            }

            this.disposed = true;
        }
        
        #endregion

        /// <summary>
        /// A plain NativeWindow subclass, used only for CreateHandle and DestroyHandle. It
        /// overrides nothing, so the tooltip's messages get default handling.
        /// </summary>
        private class ToolTipWindow : NativeWindow
        {
            public ToolTipWindow()
            {
            }
        }
    }
}
