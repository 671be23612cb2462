/*
 * Renders one SVG drawing inside a WPF control, scaled to fit the control's size while keeping its
 * aspect ratio, and centered along the axis with spare room. Setting FileName, either directly or
 * through Load(string), fires the change callback. That callback calls Load(), which builds and
 * parses a fresh SvgContent and then requests a redraw. OnRender draws that content into the
 * rectangle computed by GetTargetRect. While the license check fails, OnRender also paints a red
 * notice on a white box in the top-left corner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using System.Xml.Serialization;

using System.ComponentModel;
using IxvoTran.Svg;

using System.Reflection;
using IxvoTran.Licensing;
using LicenseManager = IxvoTran.Licensing.LicenseManager;

namespace IxvoTran.UI.Wpf
{
    public class SvgViewer :
        System.Windows.Controls.Control
    {
        string _licenseKey;
        /// <summary>
        /// Read once from the executing assembly by IsLicensed; because it is static, every viewer
        /// instance shares it.
        /// </summary>
        static ReleaseDateAttribute s_releaseDate;

        /// <summary>
        /// Becomes true after the first successful check, so later renders skip IsLicensed; while
        /// it is false, every render checks again.
        /// </summary>
        bool _licensed;
        /// <summary>
        /// Construction time; OnRender draws the notice only when some time has passed since this
        /// moment.
        /// </summary>
        DateTime _timeStamp = DateTime.Now;

        public SvgViewer()
        {
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Nothing is drawn, not even the license notice, until Load has assigned a content
            // object.
            if (this.Content != null)
            {
                Rect viewSpace = new Rect(0.0, 0.0, ActualWidth, ActualHeight);
                System.Windows.Rect bounds = this.Content.GetBounds();
                // The drawing's own size from its bounds is fitted into the full control area, so
                // the content fills one dimension and is centered in the other.
                System.Windows.Rect r = GetTargetRect(viewSpace, bounds.Size);
                this.Content.Draw(drawingContext, r, null);

                // licensing
                if (!_licensed)
                    _licensed = IsLicensed;
                if (!_licensed)
                {
                    double elapsedSeconds = (DateTime.Now - _timeStamp).TotalSeconds;
                    if (elapsedSeconds > 0)
                    {
                        // The notice is drawn after the content, so it sits on top of the drawing.
                        FormattedText text = new FormattedText(
                            "Please use a valid IxvoTran.UI license key.",
                            System.Globalization.CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Arial"),
                            12, Brushes.Red);

                        // draw background to prevent overlapping text
                        drawingContext.DrawRectangle(
                            Brushes.White, null,
                            new Rect(0, 0, text.Width + 2, text.Height + 2));

                        drawingContext.DrawText(text, new Point(1, 1));
                    }
                }
            }
        }

        /// <summary>
        /// Fits a content size into viewSpace without distortion by comparing width/height ratios:
        /// the content fills whichever dimension is relatively tighter and is centered in the
        /// other.
        /// </summary>
        private static Rect GetTargetRect(Rect viewSpace, Size size)
        {
            double x = 0.0;
            double y = 0.0;
            double width = size.Width;
            double height = size.Height;

            double width2 = viewSpace.Right - viewSpace.Left;
            double height2 = viewSpace.Bottom - viewSpace.Top;
            // A zero-height view has no aspect ratio, so the content's natural size is returned at
            // the origin.
            if (height2 == 0)
                return new Rect(x, y, width, height);

            double ar1 = width2 / height2;

            double ar2 = width / height;

            // The view is relatively wider than the content, so the height is filled and the
            // content is centered horizontally. Example: view 200x100 and content 50x50 give ar1=2
            // and ar2=1, so height=100, width=100, y=0 and x=(200-100)/2=50.
            if (ar1 > ar2)
            {
                height = height2;
                width = ar2 * height;

                y = viewSpace.Top;
                x = (viewSpace.Right + viewSpace.Left - width) / 2.0;
            }
            else
            {
                width = width2;
                // Content with zero width has ratio 0; returning here avoids dividing by it and
                // yields the full view width with the content's own height at the origin.
                if (ar2 == 0)
                    return new Rect(x, y, width, height);

                height = width / ar2;

                x = viewSpace.Left;
                y = (viewSpace.Bottom + viewSpace.Top - height) / 2.0;
            }

            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Always replaces Content with a new SvgContent, so an empty FileName leaves an unparsed
        /// object rather than null. Assigning Content does not redraw the control by itself, which
        /// is why InvalidateVisual is called here.
        /// </summary>
        public void Load()
        {
            this.Content = new SvgContent();
            if (!String.IsNullOrEmpty(this.FileName))
            {
                this.Content.Parse(this.FileName);
            }
            InvalidateVisual();
        }

        /// <summary>
        /// Only assigns FileName; the property-changed callback does the loading. Assigning the
        /// name that is already set raises no change, so the file is not parsed again.
        /// </summary>
        public void Load(string filename)
        {
            this.FileName = filename;
        }

        #region CLR properties and events

        /// <summary>
        /// Defaults to the empty string; AffectsRender also marks the control for redraw whenever
        /// the value changes.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(SvgViewer),
                new FrameworkPropertyMetadata("",
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(FileNamePropertyChanged)));

        [DescriptionAttribute("The location of the SVG drawing rendered in this control.")]
        [DefaultValueAttribute("")]
        public string FileName
        {
            get { return (String)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        private static void FileNamePropertyChanged
            (DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            SvgViewer ctrl = (SvgViewer)d;
            ctrl.Load();
        }

        /// <summary>
        /// A plain field rather than a dependency property, so setting Content from outside does
        /// not trigger a redraw.
        /// </summary>
        private SvgContent _svgContent;

        [BrowsableAttribute(false)]
        public SvgContent Content
        {
            get { return this._svgContent; }
            set { this._svgContent = value; }
        }

        public string LicenseKey
        {
            get
            {
                return _licenseKey;
            }
            set
            {
                // Assigning the current key again returns early, so LicenseManager.AddLicense is
                // called only when the key actually changes.
                if (_licenseKey == value)
                    return;
                _licenseKey = value;
                LicenseManager.AddLicense(value);
            }
        }

        #endregion CLR properties and events

        #region Methods

        /// <summary>
        /// Static, so every viewer gets the same answer; it passes the assembly's release date to
        /// the license check and counts only KeyValidity.Valid as licensed.
        /// </summary>
        static bool IsLicensed
        {
            get
            {
                if (s_releaseDate == null)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    Attribute[] attrs = Attribute.GetCustomAttributes(assembly, typeof(ReleaseDateAttribute), false);
                    s_releaseDate = (ReleaseDateAttribute)attrs[0];
                }

                return LicenseManager.CheckLicense(s_releaseDate.ToDateTime(), "SvgWpfTrial") == KeyValidity.Valid;
            }
        }

        #endregion
    }
}
