using System;
using System.Drawing;
using IxvoTran.Drawing;
#if !MAUI
using IxvoTran.Svg;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides access to the icon renderers. Use the Renderers
    /// members to replace the item renderers, responsible
    /// for rendering icons like fold-expand, scroll buttons and page buttons.
    /// Below is an example of setting a fold item renderer.
    /// <code>
    /// Renderers.FoldIconRenderer = new CustomFoldIconRenderer();
    /// </code>
    /// </summary>
    public static class Renderers
	{
		static FoldIconRenderer foldIconRenderer;

		/// <summary>
		/// The container fold-unfold icon renderer. Set this
		/// member to provide custom rendering of the fold-unfold container
		/// icon.
		/// </summary>
		public static FoldIconRenderer FoldIconRenderer
		{
			get { return foldIconRenderer; }
			set { foldIconRenderer = value; }
		}

		static ExpandIconRenderer expandIconRenderer;

		/// <summary>
		/// The node expand-collapse
		/// icon renderer. Set this member to provide custom rendering
		/// of the expand-collapse icon.
		/// </summary>
		public static ExpandIconRenderer ExpandIconRenderer
		{
			get { return expandIconRenderer; }
			set { expandIconRenderer = value; }
		}

		static ScrollIconRenderer scrollIconRenderer;

		/// <summary>
		/// The table scroll icon renderer. Set this member
		/// to provide custom rendering of the table scroll icons.
		/// </summary>
		public static ScrollIconRenderer ScrollIconRenderer
		{
			get { return scrollIconRenderer; }
			set { scrollIconRenderer = value; }
		}

		static PageIconRenderer pageIconRenderer;
		
		/// <summary>
		/// The paged node icon renderer. Set this member
		/// to provide custom rendering of the container page buttons.
		/// </summary>
		public static PageIconRenderer PageIconRenderer
		{
			get { return pageIconRenderer; }
			set { pageIconRenderer = value; }
		}
	}

	/// <summary>
	/// An icon renderer intended to
	/// draw item folding icons.
	/// </summary>
	public class FoldIconRenderer
	{
		private RenderCallback<ContainerNode> renderCallback;
		private Image foldIconImage;
		private Image unfoldIconImage;
#if !MAUI
		private SvgContent foldIconSvg;
		private SvgContent unfoldIconSvg;
#endif

		/// <summary>
		/// Initializes a new flexible <see cref="FoldIconRenderer"/> instance.
		/// </summary>
		/// <param name="renderCallback">Callback method.</param>
		public FoldIconRenderer(RenderCallback<ContainerNode> renderCallback)
		{
			this.renderCallback = renderCallback;
		}

		/// <summary>
		/// Initializes a new <see cref="FoldIconRenderer"/> instance
		/// using two <see cref="Image"/> instances.
		/// </summary>
		/// <param name="foldIcon">Image to draw when node is unfolded.</param>
		/// <param name="unfoldIcon">Image to draw when node is folded.</param>
		public FoldIconRenderer(Image foldIcon, Image unfoldIcon)
		{
			this.foldIconImage = foldIcon;
			this.unfoldIconImage = unfoldIcon;
		}

#if !MAUI
		/// <summary>
		/// Initializes a new <see cref="FoldIconRenderer"/> instance
		/// using two <see cref="SvgContent"/> instances.
		/// </summary>
		/// <param name="foldIcon">Image to draw when node is unfolded.</param>
		/// <param name="unfoldIcon">Image to draw when node is folded.</param>
		public FoldIconRenderer(SvgContent foldIcon, SvgContent unfoldIcon)
		{
			this.foldIconSvg = foldIcon;
			this.unfoldIconSvg = unfoldIcon;
		}
#endif

		internal bool DrawIcon(ContainerNode node, IGraphics g, RectangleF button)
		{
			if (renderCallback != null)
				return renderCallback.Invoke(node, g, button);

			else if (node.Folded)
			{
				if (unfoldIconImage != null)
				{
					g.DrawImage(unfoldIconImage, button);
					return true;
				}
			}
			
			if (!node.Folded && foldIconImage != null)
			{
				g.DrawImage(foldIconImage, button);
				return true;
			}

#if !MAUI
			if (node.Folded && unfoldIconSvg != null)
			{
				unfoldIconSvg.Draw(g, button);
				return true;
			}

			if (!node.Folded && foldIconSvg != null)
			{
				foldIconSvg.Draw(g, button);
				return true;
			}
#endif

			return false;
		}
	}
	/// <summary>
	/// An icon renderer intended to
	/// draw node expand-collapse icons.
	/// </summary>
	public class ExpandIconRenderer
	{
		float? size = null;

		/// <summary>
		/// The preferred size of the node button.
		/// This value is null by default.
		/// </summary>
		public float? Size
		{
			get { return size; }
			set { size = value; }
		}

		private RenderCallback<DiagramNode> renderCallback;
		private Image collapseIconImage;
		private Image expandIconImage;
#if !MAUI
		private SvgContent collapseIconSvg;
		private SvgContent expandIconSvg;
#endif

		/// <summary>
		/// Initializes a new flexible <see cref="ExpandIconRenderer"/> instance.
		/// </summary>
		/// <param name="renderCallback">Callback method.</param>
		public ExpandIconRenderer(RenderCallback<DiagramNode> renderCallback)
		{
			this.renderCallback = renderCallback;
		}

		/// <summary>
		/// Initializes a new <see cref="ExpandIconRenderer"/> instance
		/// using two <see cref="Image"/> instances.
		/// </summary>
		/// <param name="collapseIcon">Image to draw when node is expanded.</param>
		/// <param name="expandIcon">Image to draw when node is collapsed.</param>
		public ExpandIconRenderer(Image collapseIcon, Image expandIcon)
		{
			this.collapseIconImage = collapseIcon;
			this.expandIconImage = expandIcon;
		}

#if !MAUI
		/// <summary>
		/// Initializes a new <see cref="ExpandIconRenderer"/> instance
		/// using two <see cref="SvgContent"/> instances.
		/// </summary>
		/// <param name="collapseIcon">Image to draw when node is expanded.</param>
		/// <param name="expandIcon">Image to draw when node is collapsed.</param>
		public ExpandIconRenderer(SvgContent collapseIcon, SvgContent expandIcon)
		{
			this.collapseIconSvg = collapseIcon;
			this.expandIconSvg = expandIcon;
		}
#endif

		internal bool DrawIcon(DiagramNode node, IGraphics g, RectangleF button)
		{
			if (renderCallback != null)
				return renderCallback.Invoke(node, g, button);

			else if (!node.Expanded)
			{
				if (expandIconImage != null)
				{
					g.DrawImage(expandIconImage, button);
					return true;
				}
			}
			
			if (node.Expanded && collapseIconImage != null)
			{
				g.DrawImage(collapseIconImage, button);
				return true;
			}

#if !MAUI
			if (!node.Expanded && expandIconSvg != null)
			{
				expandIconSvg.Draw(g, button);
				return true;
			}

			if (node.Expanded && collapseIconSvg != null)
			{
				collapseIconSvg.Draw(g, button);
				return true;
			}
#endif

			return false;
		}
	}

	/// <summary>
	/// An icon renderer intended to
	/// draw item scrolling icons.
	/// </summary>
	public class ScrollIconRenderer
	{
		float? width = null;

		/// <summary>
		/// The preferred width of the button container.
		/// This value is null by default.
		/// </summary>
		public float? Width
		{
			get { return width; }
			set { width = value; }
		}

		private RenderCallback<TableNode> renderCallback;
		private Image scrollUpIconImage;
		private Image scrollDownIconImage;
		private Image disabledScrollUpIconImage;
		private Image disabledScrollDownIconImage;
#if !MAUI
		private SvgContent scrollUpIconSvg;
		private SvgContent scrollDownIconSvg;
		private SvgContent disabledScrollUpIconSvg;
		private SvgContent disabledScrollDownIconSvg;
#endif

		/// <summary>
		/// Initializes a new flexible <see cref="ScrollIconRenderer"/> instance.
		/// </summary>
		/// <param name="renderCallback">Callback method.</param>
		public ScrollIconRenderer(RenderCallback<TableNode> renderCallback)
		{
			this.renderCallback = renderCallback;
		}

		/// <summary>
		/// Initializes a new <see cref="ScrollIconRenderer"/> instance
		/// using two <see cref="Image"/> instances.
		/// </summary>
		/// <param name="scrollUpIcon">Image to draw when node is scrollable upwards.</param>
		/// <param name="scrollDownIcon">Image to draw when node is scrollable downwards.</param>
		public ScrollIconRenderer(Image scrollUpIcon, Image scrollDownIcon)
		{
			this.scrollUpIconImage = scrollUpIcon;
			this.scrollDownIconImage = scrollDownIcon;
		}

		/// <summary>
		/// Initializes a new <see cref="ScrollIconRenderer"/> instance
		/// using four <see cref="Image"/> instances.
		/// </summary>
		/// <param name="scrollUpIcon">Image to draw when node is scrollable upwards.</param>
		/// <param name="scrollDownIcon">Image to draw when node is scrollable downwards.</param>
		/// <param name="disabledScrollUpIcon">Image to draw when node is not scrollable upwards.</param>
		/// <param name="disabledScrollDownIcon">Image to draw when node is not scrollable downwards.</param>
		public ScrollIconRenderer(Image scrollUpIcon, Image scrollDownIcon, Image disabledScrollUpIcon, Image disabledScrollDownIcon)
		{
			this.scrollUpIconImage = scrollUpIcon;
			this.scrollDownIconImage = scrollDownIcon;
			this.disabledScrollUpIconImage = disabledScrollUpIcon;
			this.disabledScrollDownIconImage = disabledScrollDownIcon;
		}

#if !MAUI
		/// <summary>
		/// Initializes a new <see cref="ScrollIconRenderer"/> instance
		/// using two <see cref="SvgContent"/> instances.
		/// </summary>
		/// <param name="scrollUpIcon">Image to draw when node is scrollable upwards.</param>
		/// <param name="scrollDownIcon">Image to draw when node is scrollable downwards.</param>
		public ScrollIconRenderer(SvgContent scrollUpIcon, SvgContent scrollDownIcon)
		{
			this.scrollUpIconSvg = scrollUpIcon;
			this.scrollDownIconSvg = scrollDownIcon;
		}

		/// <summary>
		/// Initializes a new <see cref="ScrollIconRenderer"/> instance
		/// using four <see cref="SvgContent"/> instances.
		/// </summary>
		/// <param name="scrollUpIcon">Image to draw when node is scrollable upwards.</param>
		/// <param name="scrollDownIcon">Image to draw when node is scrollable downwards.</param>
		/// <param name="disabledScrollUpIcon">Image to draw when node is not scrollable upwards.</param>
		/// <param name="disabledScrollDownIcon">Image to draw when node is not scrollable downwards.</param>
		public ScrollIconRenderer(SvgContent scrollUpIcon, SvgContent scrollDownIcon, SvgContent disabledScrollUpIcon, SvgContent disabledScrollDownIcon)
		{
			this.scrollUpIconSvg = scrollUpIcon;
			this.scrollDownIconSvg = scrollDownIcon;
			this.disabledScrollUpIconSvg = disabledScrollUpIcon;
			this.disabledScrollDownIconSvg = disabledScrollDownIcon;
		}
#endif

		internal bool DrawIcons(TableNode node, IGraphics g, RectangleF button)
		{
			if (renderCallback != null)
				return renderCallback.Invoke(node, g, button);

			RectangleF b1 = button;
			b1.Height /= 2;

			var b2 = b1;
			b2.Y += b2.Height;
			
			if (scrollUpIconImage != null && scrollDownIconImage != null)
			{
				if (disabledScrollUpIconImage != null && !node.IsScrollableUpwards())
					g.DrawImage(disabledScrollUpIconImage, b1);
				else
					g.DrawImage(scrollUpIconImage, b1);
				if (disabledScrollDownIconImage != null && !node.IsScrollableDownwards())
					g.DrawImage(disabledScrollDownIconImage, b2);
				else
					g.DrawImage(scrollDownIconImage, b2);
				
				return true;
			}
#if !MAUI
			else if (scrollUpIconSvg != null && scrollDownIconSvg != null)
			{
				if (disabledScrollUpIconSvg != null && !node.IsScrollableUpwards())
					disabledScrollUpIconSvg.Draw(g, b1);
				else
					scrollUpIconSvg.Draw(g, b1);
				if (disabledScrollDownIconSvg != null && !node.IsScrollableDownwards())
					disabledScrollDownIconSvg.Draw(g, b2);
				else
					scrollDownIconSvg.Draw(g, b2);
				
				return true;
			}
#endif

			return false;
		}
	}

	/// <summary>
	/// An icon renderer intended to
	/// draw paged item navigation buttons.
	/// </summary>
	public class PageIconRenderer
	{
		float? size = null;

		/// <summary>
		/// The preferred size of the button container.
		/// This value is null by default.
		/// </summary>
		public float? Size
		{
			get { return size; }
			set { size = value; }
		}

		private RenderCallback<PagedContainerNode> renderCallback;
		private Image scrollLeftIconImage;
		private Image scrollRightIconImage;
		private Image disabledScrollLeftIconImage;
		private Image disabledScrollRightIconImage;
#if !MAUI
		private SvgContent scrollLeftIconSvg;
		private SvgContent scrollRightIconSvg;
		private SvgContent disabledScrollLeftIconSvg;
		private SvgContent disabledScrollRightIconSvg;
#endif

		/// <summary>
		/// Initializes a new flexible <see cref="PageIconRenderer"/> instance.
		/// </summary>
		/// <param name="renderCallback">Callback method.</param>
		public PageIconRenderer(RenderCallback<PagedContainerNode> renderCallback)
		{
			this.renderCallback = renderCallback;
		}

		/// <summary>
		/// Initializes a new <see cref="PageIconRenderer"/> instance
		/// using two <see cref="Image"/> instances.
		/// </summary>
		/// <param name="scrollLeftIcon">Image to draw when container supports previous page switching.</param>
		/// <param name="scrollRightIcon">Image to draw when container supports next page switching.</param>
		public PageIconRenderer(Image scrollLeftIcon, Image scrollRightIcon)
		{
			this.scrollLeftIconImage = scrollLeftIcon;
			this.scrollRightIconImage = scrollRightIcon;
		}

		/// <summary>
		/// Initializes a new <see cref="PageIconRenderer"/> instance
		/// using four <see cref="Image"/> instances.
		/// </summary>
		/// <param name="scrollLeftIcon">Image to draw when container supports previous page switching.</param>
		/// <param name="scrollRightIcon">Image to draw when container supports next page switching.</param>
		/// <param name="disabledScrollLeftIcon">Image to draw when container does not support previous page switching.</param>
		/// <param name="disabledScrollRightIcon">Image to draw when container does not support next page switching.</param>
		public PageIconRenderer(Image scrollLeftIcon, Image scrollRightIcon, Image disabledScrollLeftIcon, Image disabledScrollRightIcon)
		{
			this.scrollLeftIconImage = scrollLeftIcon;
			this.scrollRightIconImage = scrollRightIcon;
			this.disabledScrollLeftIconImage = disabledScrollLeftIcon;
			this.disabledScrollRightIconImage = disabledScrollRightIcon;
		}

#if !MAUI
		/// <summary>
		/// Initializes a new <see cref="PageIconRenderer"/> instance
		/// using two <see cref="SvgContent"/> instances.
		/// </summary>
		/// <param name="scrollLeftIcon">Image to draw when container supports previous page switching.</param>
		/// <param name="scrollRightIcon">Image to draw when container supports next page switching.</param>
		public PageIconRenderer(SvgContent scrollLeftIcon, SvgContent scrollRightIcon)
		{
			this.scrollLeftIconSvg = scrollLeftIcon;
			this.scrollRightIconSvg = scrollRightIcon;
		}

		/// <summary>
		/// Initializes a new <see cref="PageIconRenderer"/> instance
		/// using four <see cref="SvgContent"/> instances.
		/// </summary>
		/// <param name="scrollLeftIcon">Image to draw when container supports previous page switching.</param>
		/// <param name="scrollRightIcon">Image to draw when container supports next page switching.</param>
		/// <param name="disabledScrollLeftIcon">Image to draw when container does not support previous page switching.</param>
		/// <param name="disabledScrollRightIcon">Image to draw when container does not support next page switching.</param>
		public PageIconRenderer(SvgContent scrollLeftIcon, SvgContent scrollRightIcon, SvgContent disabledScrollLeftIcon, SvgContent disabledScrollRightIcon)
		{
			this.scrollLeftIconSvg = scrollLeftIcon;
			this.scrollRightIconSvg = scrollRightIcon;
			this.disabledScrollLeftIconSvg = disabledScrollLeftIcon;
			this.disabledScrollRightIconSvg = disabledScrollRightIcon;
		}
#endif

		internal bool DrawIcons(PagedContainerNode node, IGraphics g, RectangleF buttonLeft, RectangleF buttonRight)
		{
			if (renderCallback != null)
				return renderCallback.Invoke(node, g, RectangleF.Union(buttonLeft, buttonRight));

			int index = node.Pages.IndexOf(node.CurrentPage);
			bool left = (index > 0),
				right = (index < node.Pages.Count - 1);
		
			if (scrollLeftIconImage != null)
			{
				if (scrollRightIconImage != null)
				{
					if (disabledScrollLeftIconImage != null && !left)
						g.DrawImage(disabledScrollLeftIconImage, buttonLeft);
					else
						g.DrawImage(scrollLeftIconImage, buttonLeft);
					if (disabledScrollRightIconImage != null && !right)
						g.DrawImage(disabledScrollRightIconImage, buttonRight);
					else
						g.DrawImage(scrollRightIconImage, buttonRight);

					return true;
				}
			}

#if !MAUI
			if (scrollLeftIconSvg != null && scrollRightIconSvg != null)
			{
				if (disabledScrollLeftIconSvg != null && !left)
					disabledScrollLeftIconSvg.Draw(g, buttonLeft);
				else
					scrollLeftIconSvg.Draw(g, buttonLeft);
				if (disabledScrollRightIconSvg != null && !right)
					disabledScrollRightIconSvg.Draw(g, buttonRight);
				else
					scrollRightIconSvg.Draw(g, buttonRight);
				
				return true;
			}
#endif

			return false;
		}
	}
}
