/*
 * RadialMenu is a layout that places image buttons along half of an ellipse filling the bounds
 * given at construction. AddMenuButton finds the image, either as an embedded resource of this
 * assembly or as a file, and caches it in a dictionary shared by every menu. It then creates the
 * button through CalendarPlatformProvider and calls ReArrange to reposition all buttons. The
 * default size, brush and pen setters update only buttons still carrying the old default. HitTest
 * turns an outside point into menu-local coordinates and returns the button under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a menu with buttons arranged in circle.
    /// </summary>
    public class RadialMenu : AbsoluteLayout
    {
        #region Static Members

        /// <summary>
        /// Cache keyed by the exact name passed to AddMenuButton and shared across all RadialMenu
        /// instances; only non-null sources are stored, so a null result is looked up again on the
        /// next call.
        /// </summary>
        static Dictionary<string, ImageSource> imageSources = new Dictionary<string, ImageSource>();

        #endregion


        #region Private Members

        VisualizationPosition position;

        Item itemInvoker;
        Resource resourceInvoker;
        DateTime dateInvoker;

        readonly List<IMenuButton> buttons;
        /// <summary>
        /// Width and height give the ellipse radii used in ReArrange; X and Y give the offset that
        /// HitTest removes.
        /// </summary>
        Rectangle controlBounds;

        Size defaultSize;

        IxvoTran.Drawing.Brush defaultBrush;
        IxvoTran.Drawing.Pen defaultPen;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RadialMenu"/> class.
        /// </summary>
        internal RadialMenu(Rectangle bounds)
            : base()
        {
            controlBounds = bounds;

            BackgroundColor = Colors.Empty;
            buttons = new List<IMenuButton>();

            defaultSize = new Size(32, 32);
            defaultBrush = new IxvoTran.Drawing.SolidBrush(new Color(0, 0, 0, 0.2));
            defaultPen = new IxvoTran.Drawing.Pen(IxvoTran.Drawing.Colors.Black, 2);

            this.VerticalOptions = LayoutOptions.Start;
            this.HorizontalOptions = LayoutOptions.Start;

            this.Position = VisualizationPosition.Bottom;
        }

        /// <summary>
        /// Gets or sets the location of radial menu.
        /// </summary>
        public VisualizationPosition Position
        {
            get { return position; }
            // Setting this does not move existing buttons; the new arc is used on the next
            // ReArrange, such as the one run by AddMenuButton.
            set { position = value; }
        }

        /// <summary>
        /// Gets or sets the default size for all menu buttons.
        /// It will not affect the buttons, which size is already changed.
        /// </summary>
        public Size DefaultButtonSize
        {
            get
            {
                return defaultSize;
            }
            set
            {
                if (defaultSize == value)
                    return;

                // Only buttons whose size still equals the old default follow the change: going
                // from 32x32 to 40x40 resizes a 32x32 button but leaves a 24x24 one alone.
                // Positions are not recomputed here.
                foreach (var button in buttons)
                    if (button.ButtonSize == defaultSize)
                        button.ButtonSize = value;

                defaultSize = value;
            }
        }

        /// <summary>
        /// Gets or sets default brush for all buttons on the menu.
        /// It will not affect the buttons, which brush is already changed.
        /// </summary>
        public IxvoTran.Drawing.Brush DefaultFillBrush
        {
            get
            {
                return defaultBrush;
            }
            set
            {
                // A null value is ignored and the previous default stays.
                if ((object)value == null)
                    return;

                // Reference comparison, so assigning the same instance does nothing, while buttons
                // below are matched with Equals and so follow the default by value.
                if ((object)defaultBrush == (object)value)
                    return;

                foreach (var button in buttons)
                    if (button.FillBrush.Equals(defaultBrush))
                        button.FillBrush = value;

                defaultBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets default pen for all buttons on the menu.
        /// It will not affect the buttons, which pen is already changed.
        /// </summary>
        public IxvoTran.Drawing.Pen DefaultStroke
        {
            get
            {
                return defaultPen;
            }
            set
            {
                if ((object)value == null)
                    return;

                if ((object)defaultPen == (object)value)
                    return;

                // Same rule as the brush: buttons whose stroke equals the old default pen receive
                // the new one, others keep theirs.
                foreach (var button in buttons)
                    if (button.Stroke.Equals(defaultPen))
                        button.Stroke = value;

                defaultPen = value;
            }
        }

        internal Item Item
        {
            get
            {
                return itemInvoker;
            }
            set
            {
                itemInvoker = value;
            }
        }

        internal DateTime Date
        {
            get
            {
                return dateInvoker;
            }
            set
            {
                dateInvoker = value;
            }
        }

        internal Resource Resource
        {
            get
            {
                return resourceInvoker;
            }
            set
            {
                resourceInvoker = value;
            }
        }

        /// <summary>
        /// Adds new menu button.
        /// </summary>
        /// <param name="fileName">Full filename of image, which will be loaded and represented on the button.</param>
        /// <returns>New button instance.</returns>
        public IMenuButton AddMenuButton(string fileName)
        {
            System.Reflection.Assembly thisAssembly = typeof(RadialMenu).GetTypeInfo().Assembly;

            System.Reflection.Assembly sourceAssembly = thisAssembly;
            string[] assemblyImages = sourceAssembly.GetManifestResourceNames();
            bool isAssemblyResource = false;
            // The name must match a manifest resource name of this assembly exactly; if none
            // matches, the name is treated as a file path. This scan runs even when the image is
            // already cached.
            foreach (string imageFn in assemblyImages)
                if (imageFn.CompareTo(fileName) == 0)
                    isAssemblyResource = true;

            ImageSource source;
            if (!imageSources.ContainsKey(fileName))
            {
                // get image source
                source = isAssemblyResource ?
                    ImageSource.FromResource(fileName, sourceAssembly) :
                    ImageSource.FromFile(fileName);

                if (source != null)
                    imageSources.Add(fileName, source);
            }
            else
            {
                source = imageSources[fileName];
            }

            Size imageSize = PlatformProvider.GetImageSize(source);
            
            // create the button
            IMenuButton newButton = CalendarPlatformProvider.CreateMenuButton(
                source,
                imageSize,
                defaultSize, 
                defaultPen, 
                defaultBrush);

            // add it
            buttons.Add(newButton);
            // The button must also be a View, since it is added as a child and positioned with
            // SetLayoutBounds.
            Children.Add(newButton as View);

            // reorder all buttons
            ReArrange();

            return newButton;
        }

        /// <summary>
        /// Arranges buttons in circle
        /// </summary>
        internal void ReArrange()
        {
            if (buttons.Count < 1)
                return;

            // These values remain for any position other than the four handled below.
            double fromPos = 90;
            double toPos = 270;

            // Angles are in degrees, with Y growing downward, so positive sine lies below the
            // centre. Bottom sweeps right, bottom, left; Left sweeps bottom, left, top; Top sweeps
            // left, top, right; Right sweeps top, right, bottom.
            switch (position)
            {
                case VisualizationPosition.Left:
                    fromPos = 90;
                    toPos = 270;
                    break;
                case VisualizationPosition.Top:
                    fromPos = -180;
                    toPos = 0;
                    break;
                case VisualizationPosition.Right:
                    fromPos = -90;
                    toPos = 90;
                    break;
                case VisualizationPosition.Bottom:
                    fromPos = 0;
                    toPos = 180;
                    break;
                default:
                    break;
            }

            double x0 = controlBounds.Width / 2;
            double y0 = controlBounds.Height / 2;

            // The 180-degree span is split into Count-1 gaps so the first and last buttons sit at
            // the arc ends: three buttons give step 90 and angles 0, 90, 180. A single button gets
            // step 180 and sits at fromPos.
            double step = Math.Abs(fromPos - toPos) / (buttons.Count != 1 ? (buttons.Count - 1) : 1);
            int index = 0;
            // The loop ends on the index, so floating error in k cannot add or drop a button.
            for (double k = fromPos; index < buttons.Count; k += step)
            {
                double w = controlBounds.Width / 2;
                double h = controlBounds.Height / 2;
                Rectangle bounds = new Rectangle();
                // The point on the ellipse is shifted by half the button size so the button is
                // centred on it. For 200x100 bounds, k=90 and a 32x32 button: x = 100 + 0 - 16 =
                // 84, y = 50 + 50 - 16 = 84.
                bounds.X = x0 + w * Math.Cos(Utilities.Radians(k)) - buttons[index].ButtonSize.Width / 2;
                bounds.Y = y0 + h * Math.Sin(Utilities.Radians(k)) - buttons[index].ButtonSize.Height / 2;
                bounds.Width = buttons[index].ButtonSize.Width;
                bounds.Height = buttons[index].ButtonSize.Height;

                SetLayoutBounds(buttons[index] as View, bounds);

                index++;
            }
        }

        internal IMenuButton HitTest(Point loc)
        {
            // Removes the menu origin so the point can be compared with button bounds, which are
            // relative to the menu. Buttons are tested in the order they were added; the first hit
            // wins and null means none.
            Point adj = new Point(loc.X - controlBounds.X, loc.Y - controlBounds.Y);

            foreach (var menuButton in buttons)
            {
                if (menuButton.Bounds.Contains(adj))
                    return menuButton;
            }

            return null;
        }
    }
}
