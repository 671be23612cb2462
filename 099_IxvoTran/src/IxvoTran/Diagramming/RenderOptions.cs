using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/RenderOptions.cs (the WPF copy),
	// ported to GDI+; MeasureUnit, VisibleRect, PaintControls and InternalMsg are written from the
	// WinForms callers (items, MapContent, the list views and DiagramView).
	/// <summary>
	/// Specifies which parts of a diagram are drawn, and where to.
	/// </summary>
	public class RenderOptions
	{
		DiagramNode autoAnchorsNode;
		bool enableShadows;
		bool enableImages;
		bool enableInterior;
		bool enableAnchors;
		bool enableBackground;
		bool enableBgImage;
		bool enableText;
		bool enableSpecialEffects;
		bool paintControls;
		RenderTarget renderTarget;
		object targetView;
		float scale;
		float scrollX;
		float scrollY;
		MeasureUnit measureUnit;
		RectangleF visibleRect;
		HyperLinkStyle hyperLinkStyle;
		bool enableGrid;

		/// <summary>
		/// A message the view draws over the diagram; set by the view.
		/// </summary>
		internal static string InternalMsg;

		public RenderOptions()
		{
			renderTarget = RenderTarget.Display;
			enableShadows = true;
			enableImages = true;
			enableInterior = true;
			enableAnchors = false;
			enableBackground = true;
			enableBgImage = true;
			enableText = true;
			enableSpecialEffects = true;
			scale = 1;
			scrollX = 0;
			scrollY = 0;
			targetView = null;
			measureUnit = MeasureUnit.Millimeter;
			visibleRect = RectangleF.Empty;
			enableGrid = true;
		}

		[DefaultValue(typeof(RenderTarget), "Display")]
		[Browsable(false)]
		public RenderTarget RenderTarget
		{
			get { return renderTarget; }
			set { renderTarget = value; }
		}

		/// <summary>
		/// Gets or sets the zoom factor of the target (1 draws the diagram at its size).
		/// </summary>
		[DefaultValue(typeof(float), "1")]
		public float Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		[DefaultValue(true)]
		public bool EnableShadows
		{
			get { return enableShadows; }
			set { enableShadows = value; }
		}

		[DefaultValue(true)]
		public bool EnableImages
		{
			get { return enableImages; }
			set { enableImages = value; }
		}

		[DefaultValue(true)]
		public bool EnableInterior
		{
			get { return enableInterior; }
			set { enableInterior = value; }
		}

		[DefaultValue(false)]
		public bool EnableAnchors
		{
			get { return enableAnchors; }
			set { enableAnchors = value; }
		}

		[DefaultValue(true)]
		public bool EnableBackground
		{
			get { return enableBackground; }
			set { enableBackground = value; }
		}

		[DefaultValue(true)]
		public bool EnableBackgroundImage
		{
			get { return enableBgImage; }
			set { enableBgImage = value; }
		}

		[DefaultValue(true)]
		public bool EnableText
		{
			get { return enableText; }
			set { enableText = value; }
		}

		[DefaultValue(true)]
		public bool EnableEffects
		{
			get { return enableSpecialEffects; }
			set { enableSpecialEffects = value; }
		}

		/// <summary>
		/// Gets or sets whether the Windows Forms controls of control nodes are drawn as images.
		/// </summary>
		[DefaultValue(false)]
		public bool PaintControls
		{
			get { return paintControls; }
			set { paintControls = value; }
		}

		public float ScrollX
		{
			get { return scrollX; }
			set { scrollX = value; }
		}

		public float ScrollY
		{
			get { return scrollY; }
			set { scrollY = value; }
		}

		/// <summary>
		/// Gets or sets the unit of measure of the drawing.
		/// </summary>
		public MeasureUnit MeasureUnit
		{
			get { return measureUnit; }
			set { measureUnit = value; }
		}

		/// <summary>
		/// Gets or sets the part of the diagram visible in the target, in diagram coordinates.
		/// </summary>
#if XAMARIN
		// The Xamarin.Forms platforms' renderers give it in the platform's rectangle.
		public Xamarin.Forms.Rectangle VisibleRect
		{
			get { return visibleRect.ToXamarin(); }
			set { visibleRect = value.ToRectF(); }
		}
#else
		public RectangleF VisibleRect
		{
			get { return visibleRect; }
			set { visibleRect = value; }
		}
#endif

		/// <summary>
		/// Gets or sets which part of an item activates its hyperlink in the target.
		/// </summary>
		[DefaultValue(typeof(HyperLinkStyle), "None")]
		public HyperLinkStyle HyperLinkStyle
		{
			get { return hyperLinkStyle; }
			set { hyperLinkStyle = value; }
		}

		/// <summary>
		/// Gets or sets whether the diagram's grid is drawn (when the diagram shows it).
		/// </summary>
		[DefaultValue(true)]
		public bool EnableGrid
		{
			get { return enableGrid; }
			set { enableGrid = value; }
		}

		internal object TargetView
		{
			get { return targetView; }
			set { targetView = value; }
		}

		internal DiagramNode AutoAnchorsNode
		{
			get { return autoAnchorsNode; }
			set { autoAnchorsNode = value; }
		}
	}
}
