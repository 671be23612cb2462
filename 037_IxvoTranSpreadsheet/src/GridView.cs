using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : Control
	{
		bool buj;
		Selection buk;
		int bul;
		bool bum;
		Brush bun;
		Brush buo;
		EventHandler bup;
		EventHandler buq;
		EventHandler<GenericMouseEventArgs<Cell>> bur;
		EventHandler<GenericMouseEventArgs<InteractiveObject>> bus;
		EventHandler<IndexMouseEventArgs> but;
		EventHandler<IndexMouseEventArgs> buu;
		EventHandler buv;
		EventHandler buw;
		EventHandler<InplaceEditValidationEventArgs> bux;
		EventHandler<InplaceEditEventArgs> buy;
		EventHandler<InplaceEditValidationEventArgs> buz;
		EventHandler<InplaceEditEventArgs> bva;
		EventHandler<RequestWorksheetEventArgs> bvb;
		EventHandler<ObjectInteractionValidationEventArgs> bvc;
		EventHandler<ObjectInteractionValidationEventArgs> bvd;
		EventHandler<ObjectInteractionEventArgs> bve;
		EventHandler<ObjectInteractionEventArgs> bvf;
		EventHandler<ObjectInteractionValidationEventArgs> bvg;
		EventHandler<ObjectEventArgs> bvh;
		EventHandler<ObjectEventArgs> bvi;
		EventHandler<ObjectValidationEventArgs> bvj;
		EventHandler<ObjectEventArgs> bvk;
		EventHandler<CellEventArgs> bvl;
		EventHandler<OutlineEventArgs> bvm;
		EventHandler<OutlineEventArgs> bvn;
		EventHandler<ColumnEventArgs> bvo;
		EventHandler<ColumnEventArgs> bvp;
		EventHandler<RowEventArgs> bvq;
		EventHandler<RowEventArgs> bvr;
		EventHandler<DrawColumnEventArgs> bvs;
		EventHandler<DrawRowEventArgs> bvt;
		EventHandler<ColumnRangeEventArgs> bvu;
		EventHandler<RowRangeEventArgs> bvv;
		EventHandler<ColumnRangeEventArgs> bvw;
		EventHandler<RowRangeEventArgs> bvx;
		EventHandler<ColumnRangeMovingEventArgs> bvy;
		EventHandler<RowRangeMovingEventArgs> bvz;
		EventHandler<ColumnRangeResizingEventArgs> bwa;
		EventHandler<RowRangeResizingEventArgs> bwb;
		Worksheet bwd;
		WorksheetMeasurer bwe;
		CultureInfo bwf;
		int bwg;
		int bwh;
		int? bwi;
		int? bwj;
		int? bwk;
		int? bwl;
		int? bwm;
		Cell bwn;
		bool bwo;
		bool bwp;
		bool bwq;
		IInplaceEditable bwr;
		Control bws;
		TextBoxBase bwt;
		Panel bwu;
		Cell bwv;
		CellRef bww;
		int bwx;
		int bwy;
		bool bwz;
		bool bxa;
		bool bxb;
		bool bxc;
		bool bxd;
		int bxe;
		int bxf;
		int? bxg;
		int? bxh;
		int? bxi;
		int? bxj;
		bool bxk;
		bool bxl;
		bool bxm;
		StateButton bxn;
		Region bxo;
		ListBox bxp;
		List<AutoFilterButton> bxq;
		bool bxr;
		ToolTip bxs;
		ToolTip bxt;
		ToolTip bxu;
		bool bxv;
		string bxw;
		string bxx;
		bool bxy;
		Interaction bxz;
		int bya;
		Point byb;
		Worksheet byc;
		Cursor byd;
		Cursor bye;
		Cursor byf;
		Cursor byg;
		Cursor byh;
		Cursor byi;
		Cursor byj;
		Cursor byk;
		Cursor byl;
		Cursor bym;
		Cursor byn;
		int byo;
		IxvoTran.Drawing.Brush byp;
		Color byr;
		int bys;
		int byt;
		Color byu;
		Color byv;
		Color byw;
		Scroller byx;
		bool byy;
		int byz;
		int bza;
		Timer bzb;
		CellAnnotation bzc;
		Point bzd;
		Timer bze;
		RepaintQueue bzf;
		DrawingLayerPainter drawingLayerPainter;
		bool bzh;
		bool bzi;
		Font bzj;
		List<VisibleOutline> bzk;
		bool bzl;
		bool bzm;
		string bzo;
		IContainer bzp;

		internal Color[] CellRangeColors = new Color[] {
			Color.DarkOrange,
			Color.MediumSlateBlue,
			Color.Olive,
			Color.Teal,
			Color.Crimson,
			Color.Sienna,
			Color.DarkSlateBlue,
			Color.MediumOrchid,
			Color.DarkGoldenrod,
			Color.ForestGreen
		};

		DateTime lastUpdateTime = DateTime.Now;

		/// <summary>
		/// The constructor creates the hidden helper controls, tooltips, cursors and drawing
		/// helpers. It then wires up the buk last, after everything its handlers may touch
		/// already exists.
		/// </summary>
		public GridView()
		{
			cfn();

			// The DesignMode property cannot be relied on inside a constructor because no site has
			// been assigned yet, so design time is detected through LicenseManager instead.
			bzl = (LicenseManager.UsageMode ==
				LicenseUsageMode.Designtime);

			DoubleBuffered = true;
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// Opaque skips the background erase. Every paint must therefore cover the whole client
			// area, or stale pixels remain visible.
			SetStyle(ControlStyles.Opaque, true);
			// Together with Opaque and double buffering, this keeps all drawing inside WM_PAINT so
			// that resizing and scrolling do not flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Selectable, true);

			BackColor = Color.White;

			// The state button and the auto-filter list are created once and kept hidden. They are
			// added as child controls so they can be shown and positioned on demand without being
			// rebuilt.
			bxn = new StateButton();
			bxn.Visible = false;
			bxn.StateChanged += cfo;
			Controls.Add(bxn);

			bxq = new List<AutoFilterButton>();
			bxp = new ListBox();
			bxp.Visible = false;
			// The filter list reacts to losing focus, mouse release and keys, which covers every
			// way a user can leave or pick from the drop-down.
			bxp.LostFocus += cfp;
			bxp.MouseUp += cfq;
			bxp.KeyDown += cfr;
			Controls.Add(bxp);

			bxr = true;
			bxs = new ToolTip();
			// Each tooltip's Active flag mirrors its show flag, so the stored setting and the
			// tooltip start out consistent.
			bxs.Active = bxr;

			bxv = true;
			bxt = new ToolTip();
			// Fading is turned off so validation messages appear and disappear immediately while
			// editing.
			bxt.UseFading = false;
			bxt.Active = bxv;

			// An alpha of 100 out of 255 gives roughly 39% opacity, so the cells stay visible
			// under the resize and move indicators.
			ResizeIndicatorBrush = new SolidBrush(Color.FromArgb(100, Color.Black));
			MoveIndicatorBrush = new SolidBrush(Color.FromArgb(100, Color.Black));

			bxu = new ToolTip();
			bxu.UseFading = false;

			this.bxw = "Double-click or hit Enter to edit the text.";
			// The {0} placeholder is filled in with the action word by string formatting before
			// display.
			this.bxx = "Double-click or hit Enter to {0} the range.";

			// apply default cursors

			this.byd = Cursors.Arrow;
			this.bye = Cursors.No;
			this.byf = Cursors.SizeAll;
			this.byg = Cursors.SizeWE;
			this.byh = Cursors.SizeNS;
			this.byi = Cursors.HSplit;
			this.byj = Cursors.VSplit;
			this.byk = Cursors.SizeNWSE;
			this.byl = Cursors.SizeNESW;
			this.bym = Cursors.Cross;
			this.byn = Cursors.Hand;

			// apply default appearance attributes

			this.byo = 7;
			this.byp = GridView.byq;
			this.byr = Color.Black;
			this.bys = 13;
			this.byt = 2;
			this.byu = Color.Black;
			this.byv = Color.Blue;
			this.byw = Color.Gray;

			this.bxc = true;
			this.bxd = true;
			this.bxe = 0;
			this.bxf = 0;
			this.bxk = true;
			this.bxl = true;
			this.bxm = true;
			this.bwo = true;
			this.bwp = true;
			this.bwq = true;

			this.byx = new Scroller(this);

			this.byy = true;
			this.ScrollZoneSize = 8;
			this.bzh = true;
			this.bzi = false;

			this.bzf = new RepaintQueue(this);
			this.bzf.Completed += cfs;
			this.drawingLayerPainter = new DrawingLayerPainter(this);

			// Assigning through the Selection property happens before the handlers are attached,
			// so creating the buk raises no Changed or Updating callbacks here.
			this.Selection = new Selection(this);
			Selection.Changed += cft;
			Selection.Updating += cfu;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (bzp != null)
				{
					bzp.Dispose();
					bzf.Dispose();
					bxt.Dispose();
					bxu.Dispose();
					bxs.Dispose();

					// The clip region may never have been created, so it is disposed only when
					// present and then nulled to prevent a second dispose.
					if (bxo != null)
					{
						bxo.Dispose();
						bxo = null;
					}

					// The header font is also optional. It is cleared after disposal for the same
					// reason.
					if (bzj != null)
					{
						bzj.Dispose();
						bzj = null;
					}
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The viewport must reflect the new size before the repaint, otherwise the bzf
			// renders with the previous bounds.
			UpdateViewport();
			bzf.RepaintFromScroll();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// The header font is disposed and cleared whenever Font changes, so nothing keeps
			// drawing with a font built from the old value.
			if (this.bzj != null)
			{
				this.bzj.Dispose();
				this.bzj = null;
			}
		}
	}
}
