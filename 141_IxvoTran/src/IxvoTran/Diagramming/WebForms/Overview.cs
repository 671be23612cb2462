using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using App.DiagramWeb;
using IxvoTran.Diagramming.WebForms.Design;


namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Provides information about DiagramView.
	/// </summary>
	[Designer(typeof(OverviewDesigner))]
	[ToolboxData("<{0}:Overview runat=server style=\"background-color: silver; width: 160px; height: 160px;\"></{0}:Overview>")]
	public class Overview : WebControl
	{
		private Size sizeImage;
		private Size sizeDiv;
		private DiagramView diagramView;
		
		private string diagramViewId;
		private string loadedScript;
		private float scaleConstant;
		private ScaleMode scalemode;
		private Color dimColor;
		private bool allowZoom;
		private bool showScrollbars;
		private float autoScrollAmount;
		private float minVisibleFontSize;

		/// <summary>
		/// Creates new instance of the Overview control.
		/// </summary>
		public Overview()
			: base(HtmlTextWriterTag.Div)
		{
			loadedScript = "";
			diagramViewId = "";

			scaleConstant = 30;
			scalemode = ScaleMode.FitAll;
			allowZoom = false;
			autoScrollAmount = 0;
			showScrollbars = false;
			minVisibleFontSize = 0;

			// external resources
			Attributes.Add(ResourceStrings.GetString(25783), ResourceStrings.GetString(25010));
			Attributes.Add(ResourceStrings.GetString(25796), ResourceStrings.GetString(24997));
			Attributes.Add(ResourceStrings.GetString(25807), ResourceStrings.GetString(2812));

			BackColor = Color.Silver;
			dimColor = Color.FromArgb(80, 100, 100, 120);
		}


		/// <summary>
		/// Gets or sets the DiagramView this Overview control is associated with.
		/// </summary>
		[Browsable(false)]
		public DiagramView DiagramView
		{
			get
			{
				return this.diagramView;
			}
			set
			{
				this.diagramView = value;
			}
		}


		/// <summary>
		/// Scales width and height by the same ratio, the smaller of the two fit ratios, so the
		/// result keeps the aspect ratio and fits inside maxWidth by maxHeight. Example: 800x400
		/// into 160x160 gives ratios 0.2 and 0.4, so 0.2 is used and the result is 160x80. A zero
		/// width or height makes the float division yield infinity or NaN rather than throw.
		/// </summary>
		private Size CalcScaledSize(int width, int height, int maxWidth, int maxHeight)
		{
			float wr = maxWidth / (float)width;
			float hr = maxHeight / (float)height;
			float ratio = (hr < wr ? hr : wr);
			// Floor rather than round, so the scaled size never exceeds the maximum.
			int nScaledWidth = (int)Math.Floor(width * ratio);
			int nScaledHeight = (int)Math.Floor(height * ratio);

			return new Size(nScaledWidth, nScaledHeight);
		}


		/// <summary>
		/// Computes the thumbnail image size and the viewport tracker size; both stay unchanged
		/// when no DiagramView is linked.
		/// </summary>
		void CalculateSizes()
		{
			if (diagramView == null)
				return;

			// Diagram bounds in client units
			Size szDiagram = diagramView.DocToClient(diagramView.Diagram.Bounds).Size;
			// DiagramView bounds in client units
			Rectangle rcView = new Rectangle(0, 0, (int)diagramView.Width.Value, (int)diagramView.Height.Value);
			Size szView = rcView.Size;
			
			int width = (int)this.Width.Value;
			int height = (int)this.Height.Value;

			// An unset Width or Height reads as zero, so 160 pixels is used instead, matching the
			// toolbox default size.
			Size szClient = new Size(width == 0 ? 160 : width, height == 0 ? 160 : height);

			sizeImage = CalcScaledSize(szDiagram.Width, szDiagram.Height, szClient.Width, szClient.Height);
			
			// aspect ratio
			float wr = sizeImage.Width / (float)szDiagram.Width;
			float hr = sizeImage.Height / (float)szDiagram.Height;
			
			// The tracker shows the view's visible area at thumbnail scale. Example: a 400x300
			// view with factor 0.2 gives an 80x60 tracker.
			sizeDiv = new Size((int)Math.Floor(szView.Width * wr), (int)Math.Floor(szView.Height * hr));
		}


		/// <summary>
		/// Gets the size of the DIV element used to represent the control.
		/// </summary>
		public Size DivSize
		{
			get
			{
				return sizeDiv;
			}
		}


		internal Size ImageSize
		{
			get
			{
				return sizeImage;
			}
		}


		/// <summary>
		/// Gets or sets the client side script to execute when the control has been loaded
		/// </summary>
		[Description("Raised when the control is loaded.")]
		[DefaultValue("")]
		[Category("Client side events")]
		public string ControlLoadedScript
		{
			get
			{
				return this.loadedScript;
			}
			set
			{
				this.loadedScript = value;
			}
		}


		/// <summary>
		/// Gets or sets the ID of the DiagramView whose content should be displayed in this control.
		/// </summary>
		[Description("The ID of the DiagramView whose content should be displayed in this control.")]
		[Category("Data")]
		[DefaultValue("")]
		public string DiagramViewID
		{
			get
			{
				return diagramViewId;
			}
			set
			{
				diagramViewId = value;
				// Before the control is added to a page there is nothing to search, so the lookup
				// is retried in OnInit, Render and RenderContents while the view is still null.
				if (Page != null)
					this.diagramView = ControlHelper.FindControlRecursive(Page, diagramViewId) as DiagramView;
			}
		}


		/// <summary>
		/// Gets or sets the scale factor.
		/// </summary>
		[Description("A fixed scale factor to be used when FitAll is disabled.")]
		[DefaultValue(30.0f)]
		[Category("Appearance")]
		public float ScaleFactor
		{
			get
			{
				return scaleConstant;
			}
			set
			{
				scaleConstant = value;
			}
		}


		/// <summary>
		/// Gets or sets the scaling mode.
		/// </summary>
		[Description("Specifies whether to fit the whole diagram inside the overview window.")]
		[DefaultValue(ScaleMode.FitAll)]
		[Category("Behavior")]
		public ScaleMode ScaleMode
		{
			get
			{
				return scalemode;
			}
			set
			{
				scalemode = value;
			}
		}


		/// <summary>
		/// Gets or sets whether the user is allowed to zoom the view by resizing the viewport tracker rectangle.
		/// </summary>
		[Description("Specifies whether users are allowed to zoom the diagram by resizing the overview's viewport tracker rectangle.")]
		[DefaultValue(false)]
		[Category("Behavior")]
		public bool AllowZoom
		{
			get
			{
				return allowZoom;
			}
			set
			{
				allowZoom = value;
			}
		}


		/// <summary>
		/// Gets or sets the amount by which to auto-scroll the view while drawing.
		/// </summary>
		[Description("Specifies the amount by which to auto-scroll the view when the mouse leaves the view boundaries while drawing.")]
		[DefaultValue(0.0f)]
		[Category("Behavior")]
		public float AutoScrollAmount
		{
			get
			{
				return autoScrollAmount;
			}
			set
			{
				autoScrollAmount = value;
			}
		}


		/// <summary>
		/// Gets or sets the visible font threshold.
		/// </summary>
		[Description("Gets or sets a threshold value that hides text if scaled font sizes become smaller.")]
		[DefaultValue(0.0f)]
		[Category("Behavior")]
		public float MinVisibleFontSize
		{
			get
			{
				return minVisibleFontSize;
			}
			set
			{
				minVisibleFontSize = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether to show the scrollbars.
		/// </summary>
		[Description("Shows or hides the scrollbars of the overview control.")]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool ShowScrollbars
		{
			get
			{
				return showScrollbars;
			}
			set
			{
				showScrollbars = value;
			}
		}


		/// <summary>
		/// Gets or sets the background color of the Overview control.
		/// </summary>
		[Description("Gets or sets the background color of the overview control.")]
		[DefaultValue(typeof(Color), "Silver")]
		[Category("Appearance")]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}


		/// <summary>
		/// Gets or sets the dim color.
		/// </summary>
		[Description("A color used to blend with the part of the diagram that is not visible in the DiagramView's client rectangle.")]
		[DefaultValue(typeof(Color), "80, 100, 100, 120")]
		[Category("Appearance")]
		public Color DimColor
		{
			get
			{
				return dimColor;
			}
			set
			{
				dimColor = value;
			}
		}


		#region Renderer

		/// <summary>
		/// Renders the Overview.
		/// </summary>
		/// <param name="writer">
		/// An <see cref="HtmlTextWriter"/> that receives markup during control rendering.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Sizes are recomputed on every render so that changes to the view or diagram made
			// after OnInit are reflected.
			if (diagramView == null)
				diagramView = ControlHelper.FindControlRecursive(Page, diagramViewId) as DiagramView;

			CalculateSizes();
			base.Render(writer);
		}


		/// <summary>
		/// Inits the Overview.
		/// </summary>
        /// <param name="e">
        /// An EventArgs that contains no event data.</param>
		protected override void OnInit(EventArgs e)
		{
			// The base OnInit raises the Init event of this control.
			base.OnInit(e);
			if (diagramView == null)
				diagramView = ControlHelper.FindControlRecursive(Page, diagramViewId) as DiagramView;

			CalculateSizes();
		}
		
		
		/// <summary>
		/// Overrides the OnPreRender method - lets the current mode register the client scripts when it handles this control.
		/// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> that contains no event data.
        /// </param>
		protected override void OnPreRender(EventArgs e)
		{
			if (this.diagramView != null)
			{
				// When the current mode handles this control type itself, it registers the scripts
				// and the base PreRender step, including the PreRender event, is skipped.
				if (!diagramView.CurrentMode.ShouldUseAdapter(this.GetType()))
				{
                    diagramView.CurrentMode.RegisterScripts(this);
					return;
				}
			}
			base.OnPreRender(e);
		}
		

		/// <summary>
		/// Renders the opening tag of this control.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter to render on.</param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			if (this.diagramView != null)
			{
				// A mode that does not support this control type writes its own header instead of
				// the standard div tag.
				if (!diagramView.CurrentMode.SupportsControlType(this.GetType()))
				{
					diagramView.CurrentMode.RenderHeader(this, writer);
					return;
				}
			}
			base.RenderBeginTag(writer);
		}


		/// <summary>
		/// Renders the overview control.
		/// </summary>
        /// <param name="output">
        /// An <see cref="HtmlTextWriter"/> that receives markup during control rendering.
        /// </param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			// The view is looked up again because DiagramViewID may have been set before the
			// control was on a page.
			if(diagramView == null)
				diagramView = ControlHelper.FindControlRecursive(Page, diagramViewId) as DiagramView;

			// With no view linked, a fixed resource text is written in place of the overview.
			if(diagramView == null)
			{
				output.Write(ResourceStrings.GetString(25724));
				return;
			}

			diagramView.CurrentMode.Render(this, output);
		}

		#endregion
	}
}
