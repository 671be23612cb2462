using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Represents basic information about DockItem
    /// </summary>
    public class DockItem
    {
        /// <summary>
        /// Creates a new DockItem.
        /// </summary>
        public DockItem()
        {
            // Defaults are a placeholder header, 8-pixel padding, a 14-pixel icon, docking Right,
            // and an empty Size. Each item also gets a new GUID string as its Id.
            this.Header = "new dock item";
            this.HeaderPadding = new Size(8, 8);
            this.IconSize = 14;
            this.Size = Size.Empty;
            this.DockStyle = DockStyle.Right;
            this.WindowMode = DockWindowMode.DockWindow;

            this.Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Gets or sets the item's header text.
        /// </summary>
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        /// <summary>
        /// Gets or sets the control, contained in the DockItem.
        /// </summary>
        public Control Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon used in the item's header.
        /// </summary>
        public Image Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the item's icon.
        /// Effective when an icon is used.
        /// </summary>
        public int IconSize
        {
            get
            {
                return iconSize;
            }
            set
            {
                iconSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the DockItem's header padding.
        /// </summary>
        public Size HeaderPadding
        {
            get
            {
                return headerPadding;
            }
            set
            {
                headerPadding = value;
            }
        }

        /// <summary>
        /// Gets or sets the item's dock style.
        /// </summary>
        public DockStyle DockStyle
        {
            get
            {
                return dockStyle;
            }
            set
            {
                dockStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the item's size.
        /// </summary>
        public Size Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        /// <summary>
        /// Gets or sets the item's content Id.
        /// </summary>
        public string ContentId
        {
            get
            {
                return contentId;
            }
            set
            {
                contentId = value;
            }
        }

        /// <summary>
        /// Gets or sets the DockItem identifier.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Gets or sets the DockItem's parent item.
        /// </summary>
        public DockItem DockParent
        {
            get
            {
                return dockParent;
            }
            set
            {
                dockParent = value;
            }
        }

        /// <summary>
        /// Gets or sets the DockWindow container.
        /// </summary>
        public DockWindow DockWindow
        {
            get
            {
                return dockWindow;
            }
            set
            {
                dockWindow = value;
            }
        }

        internal DockControl DockControl
        {
            get
            {
                return dockControl;
            }
            set
            {
                dockControl = value;
            }
        }

        internal DockWindowMode WindowMode
        {
            get
            {
                return windowMode;
            }
            set
            {
                windowMode = value;
            }
        }

        internal DockStyle OldDockStyle
        {
            get
            {
                return oldDockStyle;
            }
            set
            {
                oldDockStyle = value;
            }
        }

        internal Form OldForm
        {
            get
            {
                return oldForm;
            }
            set
            {
                oldForm = value;
            }
        }

        internal DockStyle OldRootDockStyle
        {
            get
            {
                return oldRootDockStyle;
            }
            set
            {
                oldRootDockStyle = value;
            }
        }

        internal DockPanel OldDockParent
        {
            get
            {
                return oldDockParent;
            }
            set
            {
                oldDockParent = value;
            }
        }

        /// <summary>
        /// Gets or sets user data associated with the item.
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Measures the header text, then adds padding and the icon when present. For vertical tabs
        /// the width and height are swapped.
        /// </summary>
        internal Size MeasureTabSize(Font font, TabAlignment alignment, bool showIcons)
        {
            TextFormatFlags flags = TextFormatFlags.NoPadding;
            // A max-sized bound with NoPadding measures the text on one unwrapped line with no
            // extra margin.
            Size proposed = new Size(Int32.MaxValue, Int32.MaxValue);
            // An empty header is measured as "X", so an untitled tab still gets a text-height
            // size. A null header is passed on as it is.
            string txt = Header == string.Empty ? "X" : Header;
            Size size = TextRenderer.MeasureText(txt, font, proposed, flags);
            size.Width = size.Width + HeaderPadding.Width;
            size.Height = size.Height + HeaderPadding.Height;

            if (Icon != null && showIcons)
            {
                size.Width += IconSize;
                // The icon adds to the width and can raise the height, but the height is only
                // max(text height plus padding, icon size). With a 15-pixel text height, padding 8
                // and icon 14, the height is 23.
                size.Height = Math.Max(size.Height, IconSize);
            }

            if (alignment == TabAlignment.Left || alignment == TabAlignment.Right)
            {
                // For side tabs the text runs vertically. A 60x23 measure becomes 23x60.
                size = new Size(size.Height, size.Width);
            }
            return size;
        }

        #region private properties

        private string header;
        private Control content;
        private Image icon;
        private int iconSize;
        private Size headerPadding;
        private DockStyle dockStyle;
        private Size size;
        private String contentId;
        private string id;
        private DockItem dockParent;
        private DockWindow dockWindow;
        private DockControl dockControl;
        private DockWindowMode windowMode;
        private DockStyle oldDockStyle;
        private Form oldForm;
        private DockStyle oldRootDockStyle;
        private DockPanel oldDockParent;
        private object tag;

        #endregion
    }
}
