using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	using Brush = System.Drawing.Brush;
	using Pen = System.Drawing.Pen;

	/// <summary>
	/// Represents a control that shows information about a layer and
	/// provides buttons for altering the layer's properties.
	/// </summary>
	public class LayerListViewItem : Control
	{
		const int Margin = 2;

		#region Members

		/// <summary>
		/// Owning list view; supplies sizes, colors, images, tooltips and selection for this item.
		/// </summary>
		LayerListView owner;
		Diagram diagram;

		Layer layer;

		float thumbZoom;
		float thumbScale;

		bool selected;
		CheckBox showLayer;
		CheckBox lockLayer;
		RadioButton isActive;
		OverviewPanel layerOverview;
		Label title;
		TextBox titleEdit;
		bool hasTitle;

		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// Instantiates the control.
		/// </summary>
		/// <param name="parent">the control that owns the item</param>
		/// <param name="layer">the layer represented by the item</param>
		public LayerListViewItem(LayerListView parent, Layer layer)
			: base()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);

			this.layer = layer;
			diagram = parent.Diagram;
			owner = parent;

			Size = new Size(parent.Width, parent.ItemHeight);
			Dock = DockStyle.Top;
			BackColor = parent.ItemColor;

			InitializeComponent();
			UpdateZoomAndScale();
			UpdateData();

			Click += OnItemClicked;
			DoubleClick += OnItemDoubleClicked;
			Paint += OnPaint;

			// These four subscriptions must be undone by DetachLayerHandlers, or the diagram and
			// layer keep this item alive and keep calling into it after removal.
			layer.PropertyChanged += OnLayerChanged;
			diagram.ActiveLayerChanged += OnActiveLayerChanged;
			diagram.BoundsChanged += OnBoundsChanged;
			diagram.Repaint += OnRepaint;
		}

		/// <summary>
		/// Call when the item is removed from the list; it must mirror the subscriptions made in
		/// the constructor.
		/// </summary>
		internal void DetachLayerHandlers()
		{
			layer.PropertyChanged -= OnLayerChanged;
			diagram.ActiveLayerChanged -= OnActiveLayerChanged;
			diagram.BoundsChanged -= OnBoundsChanged;
			diagram.Repaint -= OnRepaint;
		}

		/// <summary>
		/// Creates the child controls.
		/// </summary>
		void InitializeComponent()
		{
			layerOverview = new OverviewPanel();
			layerOverview.Size = new Size(owner.OverviewWidth, owner.ItemHeight - 5);
			layerOverview.Left = Margin;
			layerOverview.Top = Margin;
			layerOverview.BackColor = owner.BackColor;
			layerOverview.Paint += OnOverviewPaint;
			layerOverview.Click += OnItemClicked;
			Controls.Add(layerOverview);

			title = new Label();
			title.Left = layerOverview.Right + Margin;
			title.Top = Margin;
			title.Width = ClientSize.Width - (layerOverview.Left + layerOverview.Size.Width + 4);
			title.AutoSize = false;
			title.Font = owner.Font;
			using (Graphics gfx = CreateGraphics())
			{
				float emHeight = title.Font.GetHeight(gfx);
				title.Height = Math.Min((int)Math.Ceiling(
					emHeight), ClientSize.Height - 21);
			}
			title.BackColor = Color.Transparent;
			title.AutoEllipsis = true;
			title.Click += OnItemClicked;
			title.DoubleClick += OnItemDoubleClicked;
			Controls.Add(title);

			titleEdit = new TextBox();
			titleEdit.Bounds = new Rectangle(
				title.Bounds.X + 2, title.Bounds.Y,
				title.Bounds.Width - 2, title.Bounds.Height);
			titleEdit.Font = title.Font;
			titleEdit.BorderStyle = BorderStyle.None;
			titleEdit.Visible = false;
			titleEdit.LostFocus += OnTitleEditLostFocus;
			Controls.Add(titleEdit);
			titleEdit.BringToFront();

			isActive = new RadioButton();
			isActive.Left = layerOverview.Right + Margin;
			isActive.Top = ClientSize.Height - (owner.CheckBoxSize.Height + Margin + 1);
			isActive.Size = owner.CheckBoxSize;
			isActive.Appearance = Appearance.Button;
			isActive.BackColor = Color.Transparent;
			isActive.Paint += OnIsActivePaint;
			isActive.CheckedChanged += OnIsActiveChanged;
			isActive.Click += OnItemClicked;
			Controls.Add(isActive);

			showLayer = new CheckBox();
			showLayer.Size = owner.CheckBoxSize;
			showLayer.Left = isActive.Right + Margin;
			showLayer.Top = ClientSize.Height - (owner.CheckBoxSize.Height + Margin + 1);
			showLayer.Appearance = Appearance.Button;
			showLayer.BackColor = Color.Transparent;
			showLayer.Paint += OnShowLayerPaint;
			showLayer.CheckedChanged += OnShowLayerChanged;
			showLayer.Click += OnItemClicked;
			Controls.Add(showLayer);

			lockLayer = new CheckBox();
			lockLayer.Size = owner.CheckBoxSize;
			lockLayer.Left = showLayer.Right + Margin;
			lockLayer.Top = ClientSize.Height - (owner.CheckBoxSize.Height + Margin + 1);
			lockLayer.Appearance = Appearance.Button;
			lockLayer.BackColor = Color.Transparent;
			lockLayer.Paint += OnLockLayerPaint;
			lockLayer.CheckedChanged += OnLockLayerChanged;
			lockLayer.Click += OnItemClicked;
			Controls.Add(lockLayer);
		}

		/// <summary>
		/// Passing an empty string clears a tooltip, so turning ShowTooltips off removes the
		/// existing tips rather than leaving them in place.
		/// </summary>
		internal void UpdateToolTips(ToolTip tooltips)
		{
			if (owner.ShowTooltips)
			{
				tooltips.SetToolTip(isActive, owner.ActiveButtonTooltip);
				tooltips.SetToolTip(showLayer, owner.VisibleButtonTooltip);
				tooltips.SetToolTip(lockLayer, owner.LockedButtonTooltip);
			}
			else
			{
				tooltips.SetToolTip(isActive, "");
				tooltips.SetToolTip(showLayer, "");
				tooltips.SetToolTip(lockLayer, "");
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Resizes the child controls when the control's size changes.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (title != null)
			{
				if (titleEdit != null)
				{
					// Same width formula as in InitializeComponent; the edit box stays 2 pixels
					// narrower because it is offset 2 pixels to the right of the label.
					title.Width = ClientSize.Width - (layerOverview.Left + layerOverview.Size.Width + 4);
					titleEdit.Width = title.Width - 2;
				}
			}
		}

		/// <summary>
		/// Processes a command key.
		/// </summary>
		/// <param name="keyData">One of the Keys values that represents the key to process.</param>
		/// <returns>true if the character was processed by the control; otherwise, false.</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Enter and Escape are only claimed while the title editor is open; otherwise they
			// pass to the base handling.
			if (this.titleEdit.Visible)
			{
				Keys keyCode = keyData & Keys.KeyCode;
				if (keyCode == Keys.Enter)
				{
					CommitTitleEdit();
					return true;
				}
				else if (keyCode == Keys.Escape)
				{
					CancelTitleEdit();
					return true;
				}
			}

			return base.ProcessDialogKey(keyData);
		}

		#endregion

		#region Private stuff

		/// <summary>
		/// Ensures the data in the user interface is up to date.
		/// </summary>
		void UpdateData()
		{
			showLayer.Checked = layer.Visible;
			lockLayer.Checked = layer.Locked;
			// The range check guards against an ActiveLayer index that is negative or past the
			// end, so an invalid index leaves no entry checked instead of throwing.
			isActive.Checked = (diagram.ActiveLayer >= 0 && diagram.ActiveLayer < diagram.Layers.Count &&
				diagram.Layers[diagram.ActiveLayer] == layer);
			if (!string.IsNullOrEmpty(layer.Title))
			{
				title.Text = layer.Title;
				// Color.Empty makes the label inherit its parent's fore color when not selected.
				title.ForeColor = selected ? SystemColors.HighlightText : Color.Empty;
				hasTitle = true;
			}
			else
			{
				// With no title a placeholder text is shown in gray, and hasTitle is false so the
				// placeholder is never copied into the editor.
				title.Text = StringResolver.ResolveString(14058);
				title.ForeColor = selected ? SystemColors.HighlightText : SystemColors.GrayText;
				hasTitle = false;
			}
		}

		/// <summary>
		/// Ensures that the thumbnail is up-to-date.
		/// </summary>
		void UpdateZoomAndScale()
		{
			Rectangle thumbRect = layerOverview.ClientRectangle;
			// The outline drawn in OnOverviewPaint uses the same one-pixel-smaller rectangle, so
			// the thumbnail is fitted inside that border.
			thumbRect.Width -= 1;
			thumbRect.Height -= 1;
			// A panel with no usable area would divide by zero below; the previous zoom and scale
			// are kept instead.
			if (thumbRect.Width <= 0 || thumbRect.Height <= 0)
				return;

			// Zoom is reset to 100 first because ClientRectFromDiagramBounds converts through
			// SetupTransformations, which uses the current thumbZoom; the bounds must be measured
			// at unscaled size.
			thumbZoom = 100;
			RectangleF diagramBounds = ClientRectFromDiagramBounds(diagram.Bounds);
			float scaleX = diagramBounds.Width / thumbRect.Width;
			float scaleY = diagramBounds.Height / thumbRect.Height;
			// The larger ratio fits both dimensions. Example: a 1000 by 500 pixel diagram in a 100
			// by 50 panel gives scale 10 and zoom 10; the zoom is capped at 100 so small diagrams
			// are never enlarged.
			thumbScale = Math.Max(scaleX, scaleY);
			thumbZoom = Math.Min(100, (100f / thumbScale));
		}

		Rectangle ClientRectFromDiagramBounds(RectangleF diagramBounds)
		{
			// A graphics object from the owner is used only to get device resolution for the unit
			// conversion and is disposed before returning.
			IGraphics gfx = new GdiGraphics(owner.CreateGraphics());
			SetupTransformations(gfx);

			PointF[] points = new[] {
				new PointF(diagramBounds.Left, diagramBounds.Top),
				new PointF(diagramBounds.Right, diagramBounds.Bottom)};

			gfx.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);
			gfx.Dispose();

			// Casting to int truncates the fractional part of the device coordinates.
			return Rectangle.FromLTRB((int)points[0].X, (int)points[0].Y, (int)points[1].X, (int)points[1].Y);
		}

		void SetupTransformations(IGraphics graphics)
		{
			// Transformations are applied in order: measure unit, then zoom, then a shift so the
			// diagram's top-left corner maps to the panel origin.
			graphics.ResetTransform();

			// Setup document coordinate space
			diagram.MeasureUnit.ApplyTo(graphics);

			// Setup zoom
			float scale = 1 * thumbZoom / 100;
			graphics.ScaleTransform(scale, scale);

			// Setup scroll
			graphics.TranslateTransform(-diagram.Bounds.X, -diagram.Bounds.Y);
		}

		/// <summary>
		/// Renders a layer button.
		/// </summary>
		/// <param name="g">An object that provides methods for drawing.</param>
		/// <param name="index">The index of the image to draw.</param>
		void DrawButton(Graphics g, int index)
		{
			Rectangle r = new Rectangle(0, 0, owner.CheckBoxSize.Width, owner.CheckBoxSize.Height);
			g.FillRectangle(owner.BackgroundBrush, r);
			g.DrawRectangle(owner.BorderPen, r);

			// Image indices follow a fixed layout: 0 to 2 for the checked visible, locked and
			// active buttons, 5 to 7 for their unchecked forms.
			Image image = owner.Images.Images[index];
			g.DrawImageUnscaled(image, owner.CheckBoxSize.Width / 2 - image.Width / 2,
				owner.CheckBoxSize.Height / 2 - image.Height / 2);
		}

		/// <summary>
		/// Processes the Paint event for the checkbox that toggles the visibility of the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		void OnShowLayerPaint(object sender, PaintEventArgs e)
		{
			DrawButton(e.Graphics, ((CheckBox)sender).Checked ? 0 : 5);
		}

		/// <summary>
		/// Processes the Paint event for the checkbox that toggles the locked state of the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		void OnLockLayerPaint(object sender, PaintEventArgs e)
		{
			DrawButton(e.Graphics, ((CheckBox)sender).Checked ? 1 : 6);
		}

		/// <summary>
		/// Processes the Paint event for the radio button that toggles the active state of the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		void OnIsActivePaint(object sender, PaintEventArgs e)
		{
			DrawButton(e.Graphics, ((RadioButton)sender).Checked ? 2 : 7);
		}

		/// <summary>
		/// Processes the Paint event for the thumbnail.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		void OnOverviewPaint(object sender, PaintEventArgs e)
		{
			if (diagram != null)
			{
				// The transform set for the thumbnail is undone with Restore so the border below
				// is drawn in plain pixel coordinates.
				GraphicsState old = e.Graphics.Save();
				IGraphics gfx = new GdiGraphics(e.Graphics);
				gfx.SmoothingMode = SmoothingMode.AntiAlias;
				gfx.TextRenderingHint = TextRenderingHint.SystemDefault;

				SetupTransformations(gfx);
				// The clip covers the panel area expressed in diagram units, starting at the
				// diagram's top-left corner.
				RectangleF clip = new RectangleF(
					diagram.Bounds.X, diagram.Bounds.Y,
					layerOverview.Bounds.Width * thumbScale, layerOverview.Bounds.Height * thumbScale);

				// Index is -1 once the layer has left the diagram's layer list.
				diagram.DrawLayer(gfx, clip, Index, owner.OverviewRenderOptions);
				e.Graphics.Restore(old);
			}

			using (Pen p = new Pen(Color.Gray, 0))
			{
				Rectangle clientRect = layerOverview.ClientRectangle;
				clientRect.Width -= 1;
				clientRect.Height -= 1;
				e.Graphics.DrawRectangle(p, clientRect);
			}
		}

		/// <summary>
		/// Updates the visibility of the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		void OnShowLayerChanged(object sender, EventArgs e)
		{
			layer.Visible = ((CheckBox)sender).Checked;
		}

		/// <summary>
		/// Updates the locked state of the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		void OnLockLayerChanged(object sender, EventArgs e)
		{
			layer.Locked = ((CheckBox)sender).Checked;
		}

		/// <summary>
		/// Updates the active state of the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		void OnIsActiveChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked)
			{
				// The check prevents setting ActiveLayer again, which would raise
				// ActiveLayerChanged and feed back into this handler.
				if (diagram.ActiveLayer != diagram.Layers.IndexOf(layer))
				{
					diagram.ActiveLayer = diagram.Layers.IndexOf(layer);
				}
			}
		}

		/// <summary>
		/// Processes the ActiveLayerChanged event of the diagram.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		void OnActiveLayerChanged(object sender, EventArgs e)
		{
			isActive.Checked = (diagram.ActiveLayer >= 0 && diagram.ActiveLayer < diagram.Layers.Count &&
				diagram.Layers[diagram.ActiveLayer] == layer);
		}

		void OnBoundsChanged(object sender, EventArgs e)
		{
			UpdateZoomAndScale();
			layerOverview.Invalidate();
		}

		void OnRepaint(object sender, RepaintEventArgs e)
		{
			layerOverview.Invalidate(); // object has been moved / resized / etc.
		}

		/// <summary>
		/// Processes PropertyChanged events for the layer.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
		void OnLayerChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only the property named by this resolved string changes the list order; every change
			// refreshes the displayed data.
			if (e.PropertyName == StringResolver.ResolveString(13487))
				owner.SortItems();
			UpdateData();
		}

		/// <summary>
		/// Processes the Clicked event for various child controls.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		void OnItemClicked(object sender, EventArgs e)
		{
			owner.SelectedItem = this;
			// Focus goes to the items panel so key input reaches the list and any open title
			// editor loses focus and commits.
			owner.ItemsPanel.Focus();
		}

		void OnItemDoubleClicked(object sender, EventArgs e)
		{
			if (owner.AllowTitleEdit)
			{
				// The placeholder text is not offered for editing; an untitled layer starts with
				// an empty editor.
				titleEdit.Text = hasTitle ? title.Text : "";
				titleEdit.SelectAll();
				titleEdit.Visible = true;
				titleEdit.Focus();
			}
		}

		void OnTitleEditLostFocus(object sender, EventArgs e)
		{
			// Leaving the editor saves the text, so only Escape discards an edit.
			CommitTitleEdit();
		}

		internal void CommitTitleEdit()
		{
			// A null or empty text is stored as an empty string, which brings back the placeholder
			// via OnLayerChanged.
			if (string.IsNullOrEmpty(titleEdit.Text))
				layer.Title = "";
			else
				layer.Title = titleEdit.Text;

			titleEdit.Visible = false;
		}

		internal void CancelTitleEdit()
		{
			titleEdit.LostFocus -= OnTitleEditLostFocus;
			titleEdit.Visible = false;
			titleEdit.LostFocus += OnTitleEditLostFocus;
		}

		void OnPaint(object sender, PaintEventArgs e)
		{
			if (selected)
			{
				using (Brush back = owner.CreateSelectedBrush())
					e.Graphics.FillRectangle(back, ClientRectangle);
				using (Pen p = owner.CreateDashedPen())
				{
					Rectangle r = ClientRectangle;
					r.Width -= 1;
					r.Height -= 1;
					e.Graphics.DrawRectangle(p, r);
				}
			}
			else
			{
				// Unselected items show only a bottom separator line; selected ones get a filled
				// background and a dashed outline.
				e.Graphics.DrawLine(owner.BorderPen,
					new Point(ClientRectangle.Left, ClientRectangle.Bottom - 1),
					new Point(ClientRectangle.Right, ClientRectangle.Bottom - 1));
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the zero-based index of the layer in the associated diagram.
		/// </summary>
		/// <value>
		/// -1 if the layer is not in the diagram
		/// (possibly because the layer has been deleted)
		/// </value>
		public int Index
		{
			get { return diagram.Layers.IndexOf(layer); }
		}

		/// <summary>
		/// Gets the layer that this list item represents.
		/// </summary>
		/// <value>The layer.</value>
		public Layer Layer
		{
			get { return layer; }
		}

		internal bool Selected
		{
			get { return selected; }
			set
			{
				if (selected != value)
				{
					selected = value;
					// Mirrors the colors chosen in UpdateData so selection changes do not need a
					// full data refresh.
					title.ForeColor = selected ? SystemColors.HighlightText : (hasTitle ? Color.Empty : SystemColors.GrayText);
					Refresh();
				}
			}
		}
		#endregion

	}
}
