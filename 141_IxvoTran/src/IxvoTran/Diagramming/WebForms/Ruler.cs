using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using App.DiagramWeb;


namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Represents the Ruler control on a web page.
	/// </summary>
	[ToolboxData("<{0}:Ruler runat=server></{0}:Ruler>")]
	public class Ruler : Panel, IPostBackDataHandler
	{
		/// <summary>
		/// Holds the per-axis settings for one ruler scale; the Ruler keeps one instance per
		/// orientation and writes shared settings to both.
		/// </summary>
		private sealed class Scale : Control
		{
			private Ruler parent;
			private Orientation orientation;

			/// <summary>
			/// Initializes a new instance of the Ruler.Scale class.
			/// </summary>
			public Scale(Ruler parent, Orientation orientation)
			{
				this.parent = parent;
				this.orientation = orientation;

				unit = MeasureUnit.Millimeter;
				projectionColor = Color.LightSteelBlue;
				enableGuides = true;
				guideColor = SystemColors.ControlText;
				textColor = SystemColors.ControlText;
				cursorColor = Color.Red;
			}

			private MeasureUnit unit;

			/// <summary>
			/// Gets or sets the measure unit used by the ruler.
			/// </summary>
			/// <remarks>
			/// Use this property to specify the measure unit that
			/// the ruler shows. The default is <b>Millimeter</b>.
			/// </remarks>
			public MeasureUnit Unit
			{
				get { return unit; }
				set
				{
					// An unchanged value returns early, and so do the color setters below.
					if (unit == value)
						return;

					unit = value;
				}
			}

			private bool enableGuides;

			/// <summary>
			/// Gets or sets whether alignment guides are active.
			/// </summary>
			/// <remarks>
			/// Use this property to enable dragging the
			/// alignment guides created by diagram nodes.
			/// </remarks>
			public bool EnableGuides
			{
				get { return enableGuides; }
				set { enableGuides = value; }
			}

			private Color projectionColor;

			/// <summary>
			/// Gets or sets the color used to paint the projection of the active node.
			/// </summary>
			public Color ProjectionColor
			{
				get { return projectionColor; }
				set
				{
					if (projectionColor.Equals(value))
						return;

					projectionColor = value;
				}
			}

			private Color guideColor;

			/// <summary>
			/// Gets or sets the color used to paint guides.
			/// </summary>
			public Color GuideColor
			{
				get { return guideColor; }
				set
				{
					if (guideColor.Equals(value))
						return;

					guideColor = value;
				}
			}

			private Color textColor;

			/// <summary>
			/// Gets or sets the color used to paint texts in the ruler.
			/// </summary>
			public Color TextColor
			{
				get { return textColor; }
				set
				{
					if (textColor.Equals(value))
						return;

					textColor = value;
				}
			}

			private Color cursorColor;

			/// <summary>
			/// Gets or sets the color used to paint cursor projections.
			/// </summary>
			public Color CursorColor
			{
				get { return cursorColor; }
				set
				{
					if (cursorColor.Equals(value))
						return;

					cursorColor = value;
				}
			}
		}


			#region Members
		private DiagramView diagramView;


		private string loadedScript;


		private Scale horizontalScale;
		private Scale verticalScale;

		private MeasureUnit unit;


		private Color projectionColor;
		private Color guideColor;
		private Color textColor;
		private Color pointerColor;
		private bool enableGuides;

		private bool horizontalScaleVisible;
		private bool verticalScaleVisible;

		private bool negatedX;
		private bool negatedY;
		private bool projectRotatedBounds;

		#endregion


		#region Constructors
		/// <summary>
		/// Initializes the Ruler.
		/// </summary>
		public Ruler()
		{
			loadedScript = "";

			horizontalScale = new Scale(this, Orientation.Horizontal);
			horizontalScaleVisible = true;
			verticalScale = new Scale(this, Orientation.Vertical);
			verticalScaleVisible = true;

			unit = MeasureUnit.Millimeter;

			BackColor = Color.Silver;
			ForeColor = Color.Black;
			projectionColor = Color.LightSteelBlue;
			enableGuides = true;
			guideColor = Color.Black;
			textColor = Color.Black;
			pointerColor = Color.Red;
			projectRotatedBounds = true;
		}

		#endregion


		#region methods

		/// <summary>
		/// Processes post data that has been sent from the server to the control.
		/// </summary>
		/// <returns>
		/// true if the a <see cref="T:System.Web.UI.Control.PostBack"/> event should be raised; otherwise, false.
		/// </returns>
		/// <param name="postDataKey">The key identifier for the control.</param>
		/// <param name="postCollection">The collection of all incoming name values.</param>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Posted data is handled by the shared callback handler, not by this control.
			return CurrentMode.LoadPostData(this, postDataKey, postCollection);
		}


		/// <summary>
		/// Signals the control to raise the changed event in response to a posted data.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}


		#endregion

		/// <summary>
		/// Only a direct child whose exact type is DiagramView matches; derived types and nested
		/// controls are not found.
		/// </summary>
		internal DiagramView FindDiagramView()
		{
			foreach (Control c in this.Controls)
			{
				if (c.GetType() == typeof(DiagramView))
					return (c as DiagramView);
			}

			return null;
		}

		#region events overrides


		/// <summary>
		/// Overrides the <see cref="M:System.Web.UI.Control.OnPreRender(System.EventArgs)"/> event and checks whether a post-back is required.
		/// </summary>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> object that contains the event data.
		/// </param>
		protected override void OnPreRender(EventArgs e)
		{
			// Registering for postback in every PreRender makes LoadPostData run on each postback,
			// even when the posted form has no field named after this control.
			base.OnPreRender(e);

            CurrentMode.RegisterScripts(this);
			this.Page.RegisterRequiresPostBack(this);
		}


		/// <summary>
		/// Renders the opening tag of this control.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter to render on.</param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// Both conditions hold only after a DiagramView has been found, which Render does
			// before calling this method.
			if (this.diagramView != null)
			{
				if (!diagramView.CurrentMode.SupportsControlType(this.GetType()))
				{
					diagramView.CurrentMode.RenderHeader(this, writer);
					return;
				}
			}
			base.RenderBeginTag(writer);
		}


		/// <summary>
		/// Renders the Ruler control.
		/// </summary>
		/// <param name="writer">An <see cref="HtmlTextWriter"/> that receives markup during control rendering.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (diagramView == null)
				diagramView = FindDiagramView();

			base.Render(writer);
		}


		/// <summary>
		/// Inits the Ruler.
		/// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> that contains no event data.
        /// </param>
		protected override void OnInit(EventArgs e)
		{
			if (diagramView == null)
				diagramView = FindDiagramView();

			base.OnInit(e);
		}


		/// <summary>
		/// Renders the contents.
		/// </summary>
		/// <param name="output">An <see cref="HtmlTextWriter"/> that receives markup during control rendering.</param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			if (diagramView == null)
				diagramView = FindDiagramView();

			// With no DiagramView child, a fixed resource text is written and the child controls
			// are not rendered.
			if (diagramView == null)
			{
				output.Write(ResourceStrings.GetString(25724));
				return;
			}

			this.RenderChildren(output);
		}

		#endregion


		#region properties

		/// <summary>
		/// Gets or sets the DiagramView whose contents will be displayed in the control
		/// </summary>
		[Browsable(false)]
		public DiagramView DiagramView
		{
			get { return this.diagramView; }
			set { this.diagramView = value; }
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
		/// Gets or sets the measure unit used by the ruler.
		/// </summary>
		/// <remarks>
		/// Use this property to specify the measure unit that
		/// the ruler shows. The default is <b>Millimeter</b>.
		/// </remarks>
		[Description("The measure unit used by the ruler.")]
		[Category("Appearance")]
		public MeasureUnit Unit
		{
			// Only the ruler's own field is set; the unit of the two scales keeps its default.
			get { return unit; }
			set
			{
				unit = value;
			}
		}


		/// <summary>
		/// Gets or sets the background color of the ruler.
		/// </summary>
		/// <remarks>
		/// Use this property to specify the background color of the ruler.
		/// </remarks>
		[Description("Gets or sets the background color of the ruler control.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Silver")]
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
		/// Gets or sets the foreground color of the ruler.
		/// </summary>
		[Description("The foreground color of the control.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "80, 100, 100, 120")]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}


		/// <summary>
		/// Gets or sets the color used to paint the projection of the active node.
		/// </summary>
		[Description("The color used to paint the projection of the active node.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "80, 100, 100, 120")]
		public Color ProjectionColor
		{
			// Reads from the horizontal scale only; the setter keeps both scales equal, so either
			// one gives the same value.
			get { return horizontalScale.ProjectionColor; }
			set
			{
				horizontalScale.ProjectionColor = value;
				verticalScale.ProjectionColor = value;
			}
		}


		/// <summary>
		/// Gets or sets the color used to paint guides.
		/// </summary>
		[Description("The color used to paint guides.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "80, 100, 100, 120")]
		public Color GuideColor
		{
			get { return horizontalScale.GuideColor; }
			set
			{
				horizontalScale.GuideColor = value;
				verticalScale.GuideColor = value;
			}
		}


		/// <summary>
		/// Gets or sets the color used to paint texts in the ruler.
		/// </summary>
		[Description("The color used to paint texts in the ruler.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "80, 100, 100, 120")]
		public Color TextColor
		{
			get { return horizontalScale.TextColor; }
			set
			{
				horizontalScale.TextColor = value;
				verticalScale.TextColor = value;
			}
		}


		/// <summary>
		/// Gets or sets the color used to paint cursor projections.
		/// </summary>
		[Description("The color used to paint cursor projections.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "80, 100, 100, 120")]
		public Color PointerColor
		{
			get { return horizontalScale.CursorColor; }
			set
			{
				horizontalScale.CursorColor = value;
				verticalScale.CursorColor = value;
			}
		}


		/// <summary>
		/// Gets or sets whether alignment guides are active.
		/// </summary>
		/// <remarks>
		/// Use this property to enable dragging the
		/// alignment guides created by diagram nodes.
		/// </remarks>
		[Description("Specifies whether alignment guides are active.")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool EnableGuides
		{
			get { return enableGuides; }
			set { enableGuides = value; }
		}


		/// <summary>
		/// If set to true show the scales of the ruler
		/// </summary>
		[Description("A value indicating whether the horizontal ruler scale is visible.")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool HorizontalScaleVisible
		{
			get { return horizontalScaleVisible; }
			set { horizontalScaleVisible = value; }
		}


		/// <summary>
		/// If set to true show the scales of the ruler
		/// </summary>
		[Description("A value indicating whether the vertical ruler scale is visible.")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool VerticalScaleVisible
		{
			get { return verticalScaleVisible; }
			set { verticalScaleVisible = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether NegatedX is enabled or not.
		/// </summary>
		/// <remarks>If NegatedX is set to false the X axis of the coordinate system grows to the right.</remarks>
		[Description("A value indicating whether the horizontal scale should show negated values, simulating that the coordinate system's X axis grows to the left.")]
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool NegatedX
		{
			get { return negatedX; }
			set { negatedX = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether NegatedY is enabled or not.
		/// </summary>
		/// <remarks>If NegatedY is set to false the Y axis of the coordinate system grows to the bottom.</remarks>
		[Description("A value indicating whether the vertical scale should show negated values, simulating that the coordinate system's Y axis grows to the top.")]
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool NegatedY
		{
			get { return negatedY; }
			set { negatedY = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the shape's projection on scale rotates or not.
		/// </summary>
		[Description("A value indicating whether the projection of nodes on ruler's scales rotates with them.")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool ProjectRotatedBounds
		{
			get { return projectRotatedBounds; }
			set { projectRotatedBounds = value; }
		}

		#endregion


		/// <summary>
		/// Always the shared callback handler instance, whatever the ruler's own settings are.
		/// </summary>
		internal DiagramViewAdapter CurrentMode
		{
			get
			{
				return DiagramCallbackHandler.GetInstance();
			}
		}


		internal string PostDataFieldId
		{
			get
			{
				// The hidden field id is derived from ClientID, so it stays unique when several
				// rulers are on one page.
				return this.ClientID + ResourceStrings.GetString(21775);
			}
		}
	}
}
