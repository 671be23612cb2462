/*
 * Shows one diagram layer as a row in LayerListView, with a scaled preview of that layer, its
 * title, and three toggle buttons for active, visible and locked. The constructor builds the child
 * controls, then computes the preview scale, then copies the layer's state into the controls. It
 * subscribes to layer and diagram events so the row refreshes when the model changes, and Detach
 * must undo those subscriptions before the row is dropped. The buttons write their state back to
 * the layer or diagram, and a double-click opens an inline editor for the title.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;
using IxvoTran.Drawing;
using IxvoTran.Common;
using App.Controls;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Defines a graphical representation of a layer in an instance of the IxvoTran.Diagramming.WinForms.LayerListView class.
	/// </summary>
	public class LayerListViewItem : Control
	{
		/// <summary>
		/// Pixel gap between the preview, the title and the buttons, and around the row's edges.
		/// </summary>
		private const int spacing = 2;

		private LayerListView owner = null;
		private Diagram diagram = null;
		private Layer layer = null;
		
		/// <summary>
		/// Preview scale as a percentage, where 100 means one to one; UpdateMiniDiagramTransform
		/// caps it at 100, so the preview shrinks a diagram but never enlarges it.
		/// </summary>
		private float miniDiagramZoom;
		private float miniDiagramModelToView;

		private bool selected;
		private CheckBox visibleCheck;
		private CheckBox lockedCheck;
		private RadioButton activeRadio;
		private DoubleBufferedControl overview;
		private Label labelTitle;
		private TextBox textTitleEdit;
		/// <summary>
		/// True when the layer has a non-empty title; false while the label shows placeholder text
		/// in gray, so editing then starts from an empty box.
		/// </summary>
		private bool hasTitle;

		/// <summary>
		/// Initializes a new instance of the LayerListViewItem class.
		/// </summary>
		/// <param name="parent">A LayerListView to which the item will belong.</param>
		/// <param name="layer">Reference to the Layer object represented by this item.</param>
		public LayerListViewItem(LayerListView parent, Layer layer)
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);

			this.layer = layer;
			diagram = parent.Diagram;
			owner = parent;

			// Size is set before CreateController because the child layout is computed from
			// ClientSize.
			Size = new Size(parent.Width, parent.ItemHeight);
			Dock = DockStyle.Top;

			BackColor = parent.ItemColor;

			// Order matters: UpdateMiniDiagramTransform reads the overview's size, and InitContent
			// writes into the child controls, so both need the controls to exist.
			CreateController();
			UpdateMiniDiagramTransform();
			InitContent();

			Click += new EventHandler(ItemClick);
			DoubleClick += new EventHandler(ItemDoubleClick);
			Paint += new PaintEventHandler(ItemPaint);

			layer.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(layer_PropertyChanged);
			diagram.ActiveLayerChanged += new EventHandler(diagram_ActiveLayerChanged);
			diagram.BoundsChanged += new EventHandler(diagram_BoundaryChanged);
			diagram.Repaint += new EventHandler<RepaintEventArgs>(diagram_Repaint);
		}

		internal void Detach()
		{
			// Delegates compare by target and method, so these fresh instances remove the handlers
			// added in the constructor; without this the diagram keeps the item alive and keeps
			// firing its handlers.
			layer.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(layer_PropertyChanged);
			diagram.ActiveLayerChanged -= new EventHandler(diagram_ActiveLayerChanged);
			diagram.BoundsChanged -= new EventHandler(diagram_BoundaryChanged);
			diagram.Repaint -= new EventHandler<RepaintEventArgs>(diagram_Repaint);
		}
		private void CreateController()
		{
			overview = new DoubleBufferedControl();

			// Preview is ItemHeight - 5 tall at top 2, which leaves a 3 pixel bottom margin, the
			// same one the buttons keep below.
			overview.Size = new Size(owner.OverviewWidth, owner.ItemHeight - (spacing + 3));
			overview.Left = spacing;
			overview.Top = spacing;
			overview.BackColor = owner.BackColor;
			overview.Paint += new PaintEventHandler(overview_Paint);
			overview.Click += new EventHandler(ItemClick);

			Controls.Add(overview);

			labelTitle = new Label();
			labelTitle.Left = overview.Right + spacing;
			labelTitle.Top = spacing;
			labelTitle.Width = this.ClientSize.Width
				- (overview.Left + overview.Size.Width + 2 * spacing);
			labelTitle.AutoSize = false;
			labelTitle.Font = owner.Font;

			Graphics g = CreateGraphics();
			try
			{
                float height = labelTitle.Font.GetHeight(g);
                // Label height is capped at ClientSize.Height - 21 so the title stays above the
                // button row; for a 40 pixel row the cap is 19.
                labelTitle.Height = Math.Min((int)Math.Ceiling(height), this.ClientSize.Height - 21);
			}
			finally
			{
				g.Dispose();
			}

			labelTitle.BackColor = Color.Transparent;
			labelTitle.AutoEllipsis = true;
			labelTitle.Click += new EventHandler(ItemClick);
			labelTitle.DoubleClick += new EventHandler(ItemDoubleClick);

			Controls.Add(labelTitle);

			textTitleEdit = new TextBox();
			// The editor sits 2 pixels to the right of the label and 2 pixels narrower, so the
			// text sits where the label's text was.
			textTitleEdit.Bounds = new Rectangle(
				labelTitle.Bounds.X + 2, labelTitle.Bounds.Y,
				labelTitle.Bounds.Width - 2, labelTitle.Bounds.Height);
			textTitleEdit.Font = labelTitle.Font;
			textTitleEdit.BorderStyle = BorderStyle.None;
			textTitleEdit.Visible = false;
			textTitleEdit.LostFocus += new EventHandler(textTitleEdit_LostFocus);
			Controls.Add(textTitleEdit);
			textTitleEdit.BringToFront();

			activeRadio = new RadioButton();
			activeRadio.Size = owner.CheckBoxSize;
			activeRadio.Left = overview.Right + spacing;
			// Buttons are bottom-aligned in one row, left to right: active, visible, locked.
			activeRadio.Top = this.ClientSize.Height - (owner.CheckBoxSize.Height + spacing + 1);
			activeRadio.Appearance = Appearance.Button;
			activeRadio.BackColor = Color.Transparent;
			activeRadio.Paint += new PaintEventHandler(activeRadio_Paint);
			activeRadio.CheckedChanged += new EventHandler(activeRadio_CheckedChanged);
			activeRadio.Click += new EventHandler(ItemClick);
			Controls.Add(activeRadio);

			visibleCheck = new CheckBox();
			visibleCheck.Size = owner.CheckBoxSize;
			visibleCheck.Left = activeRadio.Right + spacing;
			visibleCheck.Top = this.ClientSize.Height - (owner.CheckBoxSize.Height + spacing + 1);
			visibleCheck.Appearance = Appearance.Button;
			visibleCheck.BackColor = Color.Transparent;
			visibleCheck.Paint += new PaintEventHandler(visibleCheck_Paint);
			visibleCheck.CheckedChanged += new EventHandler(visibleCheck_CheckedChanged);
			visibleCheck.Click += new EventHandler(ItemClick);
			Controls.Add(visibleCheck);

			lockedCheck = new CheckBox();
			lockedCheck.Size = owner.CheckBoxSize;
			lockedCheck.Left = visibleCheck.Right + spacing;
			lockedCheck.Top = this.ClientSize.Height - (owner.CheckBoxSize.Height + spacing + 1);
			lockedCheck.Appearance = Appearance.Button;
			lockedCheck.BackColor = Color.Transparent;
			lockedCheck.Paint += new PaintEventHandler(lockedCheck_Paint);
			lockedCheck.CheckedChanged += new EventHandler(lockedCheck_CheckedChanged);
			lockedCheck.Click += new EventHandler(ItemClick);
			Controls.Add(lockedCheck);
		}

		internal void UpdateTooltips(ToolTip toolTips)
		{
			if (owner.ShowTooltips)
			{
				toolTips.SetToolTip(activeRadio, owner.ActiveButtonTooltip);
				toolTips.SetToolTip(visibleCheck, owner.VisibleButtonTooltip);
				toolTips.SetToolTip(lockedCheck, owner.LockedButtonTooltip);
			}
			else
			{
				// An empty string removes any tooltip set earlier on these controls.
				toolTips.SetToolTip(activeRadio, "");
				toolTips.SetToolTip(visibleCheck, "");
				toolTips.SetToolTip(lockedCheck, "");
			}
		}

		/// <summary>
		///  Aligns the controls on the layer list view item.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// SizeChanged already fires while the constructor sets Size, before CreateController
			// runs, so the children may still be null here.
			if (labelTitle != null && textTitleEdit != null)
			{
				labelTitle.Width = this.ClientSize.Width 
					- (overview.Left + overview.Size.Width + 2 * spacing);
				textTitleEdit.Width = labelTitle.Width - 2;
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (textTitleEdit.Visible)
			{
				// commit or cancel the editing
				Keys key = (keyData & Keys.KeyCode);
				if (key == Keys.Enter)
				{
					CommitTitleEdit();
					return true;
				}
				else if (key == Keys.Escape)
				{
					CancelTitleEdit();
					return true;
				}
			}

			return base.ProcessDialogKey(keyData);
		}

		private void InitContent()
		{
			visibleCheck.Checked = layer.Visible;
			lockedCheck.Checked = layer.Locked;
			// A negative or out-of-range ActiveLayer leaves the radio unchecked instead of
			// throwing on the indexer.
			activeRadio.Checked = diagram.ActiveLayer >= 0 
				&& diagram.ActiveLayer < diagram.Layers.Count
				? diagram.Layers[diagram.ActiveLayer] == layer : false;

			if (!string.IsNullOrEmpty(layer.Title))
			{
				labelTitle.Text = layer.Title;
				// Color.Empty lets the label inherit the row's text color.
				labelTitle.ForeColor = selected ? SystemColors.HighlightText : Color.Empty;
				hasTitle = true;
			}
			else
			{
				labelTitle.Text = StringPool.ReadPackedString(1);
				labelTitle.ForeColor = selected
					? SystemColors.HighlightText : SystemColors.GrayText;
				hasTitle = false;
			}
		}

		private void UpdateMiniDiagramTransform()
		{
			// One pixel is taken off each side to match the border rectangle that overview_Paint
			// draws.
			Rectangle mini = overview.ClientRectangle;
			mini.Width = mini.Width - 1;
			mini.Height = mini.Height - 1;

			if (mini.Width <= 0 || mini.Height <= 0)
				return;

			// Zoom is set to 100 first so ModelToView maps the diagram bounds at unscaled size.
			miniDiagramZoom = 100;
			RectangleF world = ModelToView(diagram.Bounds);

			float zoomx = (float)world.Width / mini.Width;
			float zoomy = (float)world.Height / mini.Height;
			// The larger ratio wins so the whole diagram fits; for an 80x60 area and 800x300
			// bounds, the ratios are 10 and 5, the scale is 10 and the zoom becomes 10 percent.
			// For 40x30 bounds both ratios are 0.5, and 100 / 0.5 = 200 is capped at 100.
			miniDiagramModelToView = Math.Max(zoomx, zoomy);

			miniDiagramZoom = Math.Min(100, 100 / miniDiagramModelToView);
		}

		private Rectangle ModelToView(RectangleF r)
		{
			// Uses the owner's Graphics only to get its device resolution for the transform; it is
			// disposed before returning.
			IGraphics g = new GdiGraphics(owner.CreateGraphics());
			ConfigurePreview(g);

			PointF[] p = { new PointF(r.Left, r.Top), new PointF(r.Right, r.Bottom) };
			g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, p);
			g.Dispose();

			// Truncating to int can lose up to one pixel on each edge.
			return Rectangle.FromLTRB((int)p[0].X, (int)p[0].Y, (int)p[1].X, (int)p[1].Y);
		}

		private void ConfigurePreview(IGraphics g)
		{
			// Transforms apply in order: the measure unit, then the zoom, then a shift so the
			// diagram's top-left corner maps to the preview origin.
			g.ResetTransform();
			diagram.MeasureUnit.ApplyTo(g);

			float zoom = 1f * miniDiagramZoom / 100;
			g.ScaleTransform(zoom, zoom);
			g.TranslateTransform(-diagram.Bounds.X, -diagram.Bounds.Y);
		}

		private void DrawCheckGlyph(Graphics g, int glyphIndex)
		{
			Rectangle r = new Rectangle(0, 0,
				owner.CheckBoxSize.Width, owner.CheckBoxSize.Height);
			g.FillRectangle(owner.whiteBrush, r);
			g.DrawRectangle(owner.borderPen, r);

			Image i = owner.Images.Images[glyphIndex];
			// Integer centering: for a 16 pixel box and an 11 pixel image, the offset is 8 - 5 =
			// 3.
			g.DrawImageUnscaled(i,
				owner.CheckBoxSize.Width / 2 - i.Width / 2,
				owner.CheckBoxSize.Height / 2 - i.Height / 2);
		}

		private void lockedCheck_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The checked state picks one of two image indexes in owner.Images.
			DrawCheckGlyph(g, ((CheckBox)sender).Checked ? 0 : 5);
		}

		private void visibleCheck_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawCheckGlyph(g, ((CheckBox)sender).Checked ? 1 : 6);
		}

		private void activeRadio_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawCheckGlyph(g, ((RadioButton)sender).Checked ? 2 : 7);
		}

		private void overview_Paint(object sender, PaintEventArgs e)
		{
			if (diagram != null)
			{
				// Saving and restoring the state makes the border below draw in plain pixel
				// coordinates, not the preview transform.
				GraphicsState state = e.Graphics.Save();

				IGraphics g = new GdiGraphics(e.Graphics);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.SystemDefault;
				
				ConfigurePreview(g);

				RectangleF viewport = diagram.Bounds;

				RectangleF world = new RectangleF(viewport.X, diagram.Bounds.Y,
					overview.Bounds.Width * miniDiagramModelToView,
					overview.Bounds.Height * miniDiagramModelToView);

				// Index is -1 once the layer has left the diagram's Layers list.
				diagram.DrawLayer(g, world, Index, owner.renderOptions);

				e.Graphics.Restore(state);
			}

			// A zero-width pen always draws a single pixel line, whatever transform is set.
			Pen border = new Pen(Color.Gray, 0);
			try
			{
				Rectangle r = overview.ClientRectangle;
				r.Width = r.Width - 1;
				r.Height -= 1;
				e.Graphics.DrawRectangle(border, r);
			}
			finally
			{
				border.Dispose();
			}
		}

		private void visibleCheck_CheckedChanged(object sender, EventArgs e)
		{
			layer.Visible = ((CheckBox)sender).Checked;
		}

		private void lockedCheck_CheckedChanged(object sender, EventArgs e)
		{
			layer.Locked = ((CheckBox)sender).Checked;
		}

		private void activeRadio_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked)
			{
				// Only the change to checked is handled; unchecking happens when another row
				// becomes active. The index comparison avoids a redundant assignment.
				if (diagram.ActiveLayer != diagram.Layers.IndexOf(layer))
					diagram.ActiveLayer = diagram.Layers.IndexOf(layer);
			}
		}

		private void diagram_ActiveLayerChanged(object sender, EventArgs e)
		{
			activeRadio.Checked = diagram.ActiveLayer >= 0
				&& diagram.ActiveLayer < diagram.Layers.Count
				? diagram.Layers[diagram.ActiveLayer] == layer : false;
		}

		private void diagram_BoundaryChanged(object sender, EventArgs e)
		{
			// The scale depends on the diagram bounds, so it is recomputed before the repaint.
			UpdateMiniDiagramTransform();
			overview.Invalidate();
		}
		
		private void diagram_Repaint(object sender, RepaintEventArgs e)
		{
			overview.Invalidate();
		}

		private void layer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Title")
			{
				// A title change makes the owner lay out all rows again; every other property only
				// refreshes this row's controls.
				owner.ArrangeItems();
			}
			InitContent();
		}
		
		#region Editing title
		private void ItemClick(object sender, EventArgs e)
		{
			// The preview, title and buttons also route their clicks here, so clicking any part of
			// the row selects it and moves focus to the owner's panel.
			owner.SelectedItem = this;
			bool focused = owner.layerPanel.Focus();
		}

		private void ItemDoubleClick(object sender, EventArgs e)
		{
			if (owner.AllowTitleEdit)
			{
				// When the label shows placeholder text, the editor starts empty so the
				// placeholder is not saved as the title.
				textTitleEdit.Text = hasTitle ? labelTitle.Text : "";
				textTitleEdit.SelectAll();
				textTitleEdit.Visible = true;
				bool focused = textTitleEdit.Focus();
			}
		}

		/// <summary>
		/// Leaving the edit box commits the text, so clicking elsewhere keeps the change. Escape
		/// hides the box with this handler detached, so it is not committed.
		/// </summary>
		private void textTitleEdit_LostFocus(object sender, EventArgs e)
		{
			CommitTitleEdit();
		}

		internal void CommitTitleEdit()
		{
			// Null or empty text is stored as "", which InitContent then shows as the placeholder.
			if (string.IsNullOrEmpty(textTitleEdit.Text))
				layer.Title = "";
			else
				layer.Title = textTitleEdit.Text;

			textTitleEdit.Visible = false;
		}

		internal void CancelTitleEdit()
		{
			// The handler is removed while hiding so the focus loss does not commit, then added
			// back for the next edit.
			textTitleEdit.LostFocus -= new EventHandler(textTitleEdit_LostFocus);
			textTitleEdit.Visible = false;
			textTitleEdit.LostFocus += new EventHandler(textTitleEdit_LostFocus);
		}
		#endregion

		private void ItemPaint(object sender, PaintEventArgs e)
		{
			if (selected)
			{
				// The brush and pen are created by the owner on each call and disposed here after
				// use.
				using (Brush b = owner.ItemSelectColor())
					e.Graphics.FillRectangle(b, ClientRectangle);
				using (Pen p = owner.ItemSelectBorderColor())
				{
					Rectangle r = ClientRectangle;
					// DrawRectangle draws width+1 by height+1 pixels, so 1 is taken off to keep
					// the border inside the row.
					r.Width -= 1;
					r.Height -= 1;
					e.Graphics.DrawRectangle(p, r);
				}
			}
			else
			{
				// draw separator line
				e.Graphics.DrawLine(owner.borderPen, 
					new Point(ClientRectangle.Left, ClientRectangle.Bottom - 1), 
					new Point(ClientRectangle.Right, ClientRectangle.Bottom - 1));
			}
		}

		/// <summary>
		/// Gets the index of this item's layer.
		/// </summary>
		public int Index
		{
			// IndexOf searches the list on every call, so the value follows reordering and is -1
			// after removal.
			get { return diagram.Layers.IndexOf(layer); }
		}

		/// <summary>
		/// Gets reference to the layer this item represents.
		/// </summary>
		public Layer Layer
		{
			get { return layer; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected.
        /// </summary>
        internal bool Selected
		{
			get { return selected; }
			set
			{
				// Only a real change updates the title color and calls Refresh, which repaints at
				// once so ItemPaint draws or clears the highlight.
				if (selected != value)
				{
					selected = value;
					labelTitle.ForeColor = (selected) ?
						SystemColors.HighlightText : hasTitle ? Color.Empty : SystemColors.GrayText;	
					Refresh();
				}
			}
		}
	}
}
