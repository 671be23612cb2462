using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.UI.WinForms {
	/// <summary>
	/// The <b>DockPanel</b> class lets you position and size dock items at run time. DockPanel represents
	/// base panel class for <b>DockItem</b> and <b>DockControl</b> classes.
	/// </summary>
	public class DockPanel: Control {

		/// <summary>
		/// These hold a panel's earlier form, dock side, sizes and location, plus temporary sizes.
		/// </summary>
		private Form m_oldForm;
		private DockStyle m_oldDockStyle;
		private DockStyle m_oldRootDockStyle;
		private SizeF m_oldDockSize;
		private SizeF m_tempDockSize;
		private SizeF m_tempMeasureSize;
		private Size m_measureSize;
		private Point m_measureLocation;

		private DockPanel m_oldDockParent = null;
		
		/// <summary>
		/// Defines a default constructor for <b>DockPanel</b> class.
		/// </summary>
		public DockPanel() { }

		internal DockControl dockControl = null;

		/// <summary>
		/// Defines a constructor for <b>DockPanel</b> class.
		/// </summary>
		/// <param name="dockCtrl"></param>
		public DockPanel(DockControl dockCtrl)
		{
			dockControl = dockCtrl;
			
			// OptimizedDoubleBuffer with UserPaint and AllPaintingInWmPaint paints through an
			// off-screen buffer during WM_PAINT only, which avoids flicker.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		
			// SupportsTransparentBackColor must be set before BackColor becomes Transparent,
			// because Windows Forms rejects a transparent back color otherwise.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			SetStyle(ControlStyles.ContainerControl, true);
			// Resizing does not repaint the whole control by itself.
			SetStyle(ControlStyles.ResizeRedraw, false);
		}

		DockControlPosition m_ctrlPos;

		/// <summary>
		/// Gets a control position.
		/// </summary>
		internal DockControlPosition ControlPosition
		{
			get
			{
				return m_ctrlPos;
			}
			set
			{
				if (m_ctrlPos == value)
					return;
				m_ctrlPos = value;
			}
		}

		private SizeF m_dockSize = new SizeF();

		/// <summary>
		/// Gets or sets the size of <b>DockPanel</b>.
		/// </summary>
		public SizeF DockSize
		{
			get
			{
				return m_dockSize;
			}
			set
			{
				if (m_dockSize == value)
					return;
				m_dockSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the parent <b>DockControl</b> for <b>DockPanel</b>.
		/// </summary>
		public DockControl DockControl
		{
			get
			{
				return dockControl;
			}
			set
			{
				if (dockControl == value)
					return;
				dockControl = value;
				// Runs only when the dock control actually changes, so reassigning the same one
				// does not walk the panel tree.
				RefreshChildPanels();
			}
		}

        private DockStyle m_DockStyle;

		/// <summary>
		/// Indicates the dock style for the dock item.
		/// </summary>
		public DockStyle DockStyle
		{
			get
			{
				return m_DockStyle;
			}
			set
			{
				if (m_DockStyle == value)
					return;
				m_DockStyle = value;

				// A dock window passes its new style to every item. Assigning the style it already
				// has returns early and leaves the items unchanged.
				if (this is DockWindow)
				{
					DockWindow dockWin = this as DockWindow;

					foreach (DockItem dockItem in dockWin.Items)
					{
						dockItem.DockStyle = dockWin.DockStyle;
					}
				}
			}
		}



		/// <summary>
		/// Go down recursively in the tree of the docked items, beginning from the current <b>DockPanel</b>
		/// and find all nested dock items.
		/// </summary>
		internal virtual void RefreshChildPanels()
		{
			// Only direct children that are DockPanel are followed, so a panel nested inside any
			// other kind of control is not reached.
			foreach (Control c in Controls)
			{
				if (c is DockPanel)
				{
					(c as DockPanel).RefreshChildPanels();
				}
			}
		}

		/// <summary>
		/// Calculates the size and the location of the dock panels beginning from the current dock panel
        /// and proceeding in the depth of current hierarchy.
		/// </summary>
		internal virtual void PropagateMeasureBounds()
		{
			// Location is in screen coordinates, so panels hosted by different forms can be
			// compared. Each child first receives this panel's bounds, then its own call replaces
			// them with its own screen position and size.
			MeasureLocation = PointToScreen(new Point(0, 0));
			MeasureSize = Size;

			foreach (Control c in Controls)
			{
				if (c is DockPanel)
				{
					(c as DockPanel).MeasureLocation = MeasureLocation;									
					(c as DockPanel).MeasureSize = MeasureSize;													
					(c as DockPanel).PropagateMeasureBounds();
				}								
			}
		}

		/// <summary>
		/// Lays out the panel tree from this panel down. A split panel sizes its two halves and a
		/// dock window its tabs and content; this base passes the call to the child panels.
		/// </summary>
		internal virtual void RecalculateLayout()
		{
			foreach (Control c in Controls)
				if (c is DockPanel)
					(c as DockPanel).RecalculateLayout();
		}

		/// <summary>
		/// Redoes the docking of the panels from this panel down.
		/// </summary>
		internal virtual void InvalidateLayout()
		{
			foreach (Control c in Controls)
				if (c is DockPanel)
					(c as DockPanel).InvalidateLayout();
		}

		/// <summary>
		/// Recomputes the measure bounds of the panels from this panel down.
		/// </summary>
		internal virtual void RefreshMeasures()
		{
			foreach (Control c in Controls)
				if (c is DockPanel)
					(c as DockPanel).RefreshMeasures();
		}

		/// <summary>
		/// Called when the panel's host has given it new bounds; lays the panel out again.
		/// </summary>
		internal virtual void OnLayoutRefresh()
		{
			RecalculateLayout();
		}

		/// <summary>
		/// Called when the display settings change.
		/// </summary>
		internal virtual void OnDisplayReset()
		{
			foreach (Control c in Controls)
				if (c is DockPanel)
					(c as DockPanel).OnDisplayReset();
		}

		/// <summary>
		/// Gets or sets the size to measurate for <b>DockPanel</b>.
		/// </summary>
		public Size MeasureSize
		{
			get
			{
				return m_measureSize;
			}
			set
			{
				if (m_measureSize == value)
					return;
				m_measureSize = value;
			}
		}

        /// <summary>
        /// Gets or sets the location to measurate for <b>DockPanel</b>.
        /// </summary>
		public Point MeasureLocation
		{
			get
			{
				return m_measureLocation;
			}
			set
			{
				if (m_measureLocation == value)
					return;
				m_measureLocation = value;
			}
		}

        /// <summary>
        /// Gets a bounding rectangle to calculate for <b>DockPanel</b>.
        /// </summary>
		public Rectangle MeasureBounds
		{
			get
			{
				// For example, location (100, 50) and size (200, 300) give a rectangle from x 100
				// to 300 and y 50 to 350.
				return new Rectangle(MeasureLocation, MeasureSize);
			}
		}

        /// <summary>
        /// Gets or sets the dock parent to <b>DockPanel</b>.
        /// </summary>
		public DockPanel OldDockParent
		{
			get
			{
				return m_oldDockParent;
			}
			set
			{
				m_oldDockParent = value;
			}
		}
        /// <summary>
        /// Gets or sets the old root dock style for <b>DockPanel</b>.
        /// </summary>
		public DockStyle OldRootDockStyle
		{
			get
			{
				return m_oldRootDockStyle;
			}
			set
			{
				m_oldRootDockStyle = value;
			}
		}
        /// <summary>
        /// Gets or sets the old dock style for <b>DockPanel</b>.
        /// </summary>
		public DockStyle OldDockStyle
		{
			get
			{
				return m_oldDockStyle;
			}
			set
			{
				m_oldDockStyle = value;
			}
		}
        /// <summary>
        /// Gets or sets the old size of the dock item.
        /// </summary>
		public SizeF OldDockSize
		{
			get
			{
				return m_oldDockSize;
			}
			set
			{
				m_oldDockSize = value;
			}
		}
        /// <summary>
        /// Gets or sets the old form to the dock item.
        /// </summary>
		public Form OldForm
		{
			get
			{
				return m_oldForm;
			}
			set
			{
				m_oldForm = value;
			}
		}
        /// <summary>
        /// Gets or sets the dock size for the temp form.
        /// </summary>
		public SizeF TempSize
		{
			get
			{
				return m_tempDockSize;
			}
			set
			{
				m_tempDockSize = value;
			}
		}
        /// <summary>
        /// Gets or sets the size for the dock item.
        /// </summary>
		public SizeF TempMeasureSize
		{
			get
			{
				return m_tempMeasureSize;
			}
			set
			{
				m_tempMeasureSize = value;
			}
		}

		internal Point oldLocation = new Point();

		public Point OldLocation
		{
			get
			{
				return oldLocation;
			}
			set
			{
				oldLocation = value;
			}
		}        

        internal TitleBarButton closeButton;
        internal TitleBarButton pinButton;
    }
}
