using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Represents an instance of the <see cref="IRenderTarget"/> which used <see cref="Canvas"/> container to render the text
    /// </summary>
	public class CanvasRenderTarget : IRenderTarget
	{
        #region Private fields

        private Canvas targetContainer;
        private Brush pageBackground;
        private Brush pageBorderBrush;

        private int pages = 0;

        private double translateX;
        private double translateY;
        private double top;
        #endregion
        #region Public properties

        /// <summary>
        /// Represents the background brush of the page in the <see cref="Canvas"/> container.
        /// </summary>
		public Brush PageBackground
		{
			get { return pageBackground; }
			set { pageBackground = value; }
		}

        /// <summary>
        /// Represents the border brush of the page in the <see cref="Canvas"/> container.
        /// </summary>
		public Brush PageBorderBrush
		{
			get { return pageBorderBrush; }
			set { pageBorderBrush = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CanvasRenderTarget"/> that renders text in <see cref="Canvas"/> container.
		/// </summary>
		public CanvasRenderTarget(Canvas target)
		{
			this.targetContainer = target;
		}

        #endregion

        #region Public methods
        /// <summary>
        /// Pages stack vertically with a 10-unit gap. Only the first page leaves the render offset
        /// at 0; each later page moves it down by its own height plus the gap. With 800-high pages,
        /// page 2 sits at 810 and translateY becomes 810.
        /// </summary>
        void IRenderTarget.AddPage(Size pageSize)
		{
			Border page = new Border();
			page.BorderThickness = new Thickness(1);
			page.Width = pageSize.Width;
			page.Height = pageSize.Height;
			if (PageBackground != null)
			{
				page.Background = PageBackground;
			}

			if (PageBorderBrush != null)
			{
				page.BorderBrush = PageBorderBrush;
			}

			Canvas.SetTop(page, top);
            this.targetContainer.Children.Add(page);
			this.top += pageSize.Height + 10;

			if (this.pages != 0)
			{
				this.translateY += pageSize.Height + 10;
			}
            // An unsized Canvas reports NaN, so NaN counts as 0. The canvas only ever grows, to
            // the widest page and the bottom of the last gap.
            this.targetContainer.Width = Math.Max(double.IsNaN(this.targetContainer.Width) ? 0 : this.targetContainer.Width, pageSize.Width);
            this.targetContainer.Height = Math.Max(double.IsNaN(this.targetContainer.Height) ? 0 : this.targetContainer.Height, this.top);
			this.pages++;
		}

        void IRenderTarget.BeginRender()
		{
		}


        /// <summary>
        /// Positions are relative to the current page offset plus any Translate calls.
        /// </summary>
        void IRenderTarget.Render(UIElement el, double left, double top)
		{
            Canvas.SetLeft(el, this.translateX + left);
            Canvas.SetTop(el, this.translateY + top);
            this.targetContainer.Children.Add(el);
		}

        void IRenderTarget.EndRender()
		{
		}

        /// <summary>
        /// Offsets accumulate; each call adds to the previous translation rather than replacing it.
        /// </summary>
        void IRenderTarget.Translate(double x, double y)
		{
			this.translateX += x;
			this.translateY += y;
		}

        #endregion
    }
}
