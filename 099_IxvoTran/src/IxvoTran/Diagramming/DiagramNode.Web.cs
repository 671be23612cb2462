using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Drawing;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// The node members the web views call (141's converters, NodeListView and ShapeListBox, the
	// WebForms ControlNode, which derives from DiagramNode without drawing itself): a copy
	// constructor, per-node effects and labels, the expanded flag set without repainting, and
	// the release of the font a node made. Written from those callers after the WPF copy in 025
	// (DiagramNode(DiagramNode), SetExpandedFlag, Labels).
	public abstract partial class DiagramNode
	{
		/// <summary>
		/// Initializes a new node with the settings of a prototype node; the copy is not part of
		/// any diagram until it is added to one.
		/// </summary>
		protected DiagramNode(DiagramNode prototype)
			: this()
		{
			if (prototype == null)
				return;
			if (prototype.GetType().IsInstanceOfType(this))
			{
				DiagramItemProperties props = prototype.CreateProperties();
				prototype.SaveProperties(props);
				RestoreProperties(props);
			}
			else
				Bounds = prototype.Bounds;
			if (prototype.effects != null)
				effects = new List<NodeEffect>(prototype.effects);
			eck(prototype.Parent);
		}

		/// <summary>
		/// Draws the node as a rectangle filled with its brush and framed with its pen; node
		/// classes that look otherwise override it.
		/// </summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF rect = Bounds;
			if (options.EnableInterior && EffectiveBrush != null)
				using (GdiBrush brush = EffectiveBrush.CreateGdiBrush(rect))
					graphics.FillRectangle(brush, rect);
			using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
				graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Draws the shadow of the node's bounds.
		/// </summary>
		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			DrawBoundsShadow(graphics, options);
		}

		/// <summary>
		/// The class id of nodes that don't have one of their own: the control nodes of the
		/// views (24, as the WinForms ControlNode's).
		/// </summary>
		internal override int GetClassId()
		{
			return 24;
		}

		/// <summary>
		/// Gets the effects drawn over this node, after those of the diagram and of the node's
		/// style; null entries are skipped.
		/// </summary>
		public IList<NodeEffect> Effects
		{
			get
			{
				if (effects == null)
					effects = new List<NodeEffect>();
				return effects;
			}
		}

		/// <summary>
		/// Gets the labels of the node, or null while it has none.
		/// </summary>
		public List<NodeLabel> Labels
		{
			get { return labels; }
		}

		/// <summary>
		/// Adds a label to the node.
		/// </summary>
		public void AddLabel(NodeLabel label)
		{
			if (labels == null)
				labels = new List<NodeLabel>();
			label.Node = this;
			labels.Add(label);
			Repaint();
		}

		/// <summary>
		/// Draws the node's labels.
		/// </summary>
		internal void DrawLabels(IGraphics graphics)
		{
			if (labels != null)
				foreach (NodeLabel label in labels)
					label.Draw(graphics);
		}

		/// <summary>
		/// Sets whether the node is expanded without showing or hiding its subtree and without
		/// repainting (025's copy; the web converters restore the client's flag this way).
		/// </summary>
		internal void SetExpandedFlag(bool value)
		{
			expanded = value;
		}

		/// <summary>
		/// Releases the font the node made from its style settings; the web controls that draw a
		/// temporary node into an icon call it when done.
		/// </summary>
		public virtual void Dispose()
		{
			ReleaseEffectiveFont();
		}

		private List<NodeEffect> effects;
		private List<NodeLabel> labels;
	}
}
