using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// A scrolling control that shows the controls of a <see cref="RepeaterSource"/> one below
	/// another, creating only those within its visible area. A navigation bar and a title bar can
	/// be placed beside the horizontal scroll bar.
	/// </summary>
	/// <remarks>Written from its caller, PagedDiagramView, which shows one DiagramView per page
	/// in it.</remarks>
	public class Repeater : Control
	{
		public Repeater()
		{
			hScrollBar.Scroll += OnScrollBar;
			vScrollBar.Scroll += OnScrollBar;
			Controls.Add(hScrollBar);
			Controls.Add(vScrollBar);
		}

		/// <summary>
		/// Gets or sets the source of the controls.
		/// </summary>
		public RepeaterSource ItemsSource
		{
			get { return itemsSource; }
			set
			{
				if (itemsSource != null)
					itemsSource.ScrollRangeChanged -= OnScrollRangeChanged;
				itemsSource = value;
				if (itemsSource != null)
					itemsSource.ScrollRangeChanged += OnScrollRangeChanged;
				Reset();
			}
		}

		/// <summary>
		/// Gets or sets the space between two controls, in pixels.
		/// </summary>
		public int Spacing
		{
			get { return spacing; }
			set { spacing = value; UpdateLayout(); }
		}

		/// <summary>
		/// Gets or sets how the controls are aligned horizontally.
		/// </summary>
		public Alignment HorizontalItemAlignment
		{
			get { return horizontalItemAlignment; }
			set { horizontalItemAlignment = value; UpdateLayout(); }
		}

		/// <summary>
		/// Gets the horizontal scroll bar.
		/// </summary>
		public HScrollBar HScrollBar
		{
			get { return hScrollBar; }
		}

		/// <summary>
		/// Gets or sets the control shown at the left of the horizontal scroll bar.
		/// </summary>
		public Control NavigationBar
		{
			get { return navigationBar; }
			set { ReplaceBar(ref navigationBar, value); }
		}

		/// <summary>
		/// Gets or sets the control shown between the navigation bar and the horizontal scroll bar.
		/// </summary>
		public Control TitleBar
		{
			get { return titleBar; }
			set { ReplaceBar(ref titleBar, value); }
		}

		/// <summary>
		/// Gets or sets the horizontal scroll position, in pixels.
		/// </summary>
		public int ScrollX
		{
			get { return scrollX; }
			set { scrollX = Math.Max(0, value); UpdateLayout(); OnScroll(); }
		}

		/// <summary>
		/// Gets or sets the vertical scroll position, in pixels.
		/// </summary>
		public int ScrollY
		{
			get { return scrollY; }
			set { scrollY = Math.Max(0, value); UpdateLayout(); OnScroll(); }
		}

		/// <summary>
		/// Gets the controls shown now.
		/// </summary>
		public IEnumerable<Control> VisibleControls
		{
			get { return new List<Control>(visible.Values); }
		}

		/// <summary>
		/// Raised when the controls are scrolled.
		/// </summary>
		public event EventHandler Scroll;

		/// <summary>
		/// Returns the index of the first control within the visible area, or -1.
		/// </summary>
		public int FirstVisibleControl()
		{
			for (int i = 0; i < tops.Count; i++)
				if (tops[i] + sizes[i].Height > scrollY)
					return i;
			return -1;
		}

		/// <summary>
		/// Scrolls so that the control at the specified index is at the top.
		/// </summary>
		public void ScrollTo(int index)
		{
			if (index < 0 || index >= tops.Count)
				return;
			ScrollY = tops[index] - Padding.Top;
		}

		/// <summary>
		/// Drops the shown controls and measures the source again.
		/// </summary>
		public void Reset()
		{
			foreach (KeyValuePair<int, Control> entry in visible)
			{
				Controls.Remove(entry.Value);
				if (itemsSource != null)
					itemsSource.DisposeControl(entry.Value, entry.Key);
			}
			visible.Clear();
			Measure();
			UpdateLayout();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateLayout();
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			Measure();
			UpdateLayout();
		}

		private void ReplaceBar(ref Control bar, Control value)
		{
			if (bar != null)
				Controls.Remove(bar);
			bar = value;
			if (bar != null)
				Controls.Add(bar);
			UpdateLayout();
		}

		private void Measure()
		{
			tops.Clear();
			sizes.Clear();
			int y = Padding.Top;
			int count = itemsSource != null ? itemsSource.Count : 0;
			for (int i = 0; i < count; i++)
			{
				Size size = itemsSource.MeasureControl(i);
				tops.Add(y);
				sizes.Add(size);
				y += size.Height + spacing;
			}
		}

		private void OnScrollRangeChanged(object sender, EventArgs e)
		{
			Reset();
		}

		private void OnScrollBar(object sender, ScrollEventArgs e)
		{
			if (sender == hScrollBar)
				scrollX = e.NewValue;
			else
				scrollY = e.NewValue;
			UpdateLayout();
			OnScroll();
		}

		private void OnScroll()
		{
			if (Scroll != null)
				Scroll(this, EventArgs.Empty);
		}

		/// <summary>
		/// Places the scroll bars and the bars beside them, and creates, moves and drops the
		/// controls as they enter and leave the visible area.
		/// </summary>
		private void UpdateLayout()
		{
			int barHeight = hScrollBar.Height;
			int barWidth = vScrollBar.Width;
			int left = 0;
			if (navigationBar != null)
			{
				navigationBar.Location = new Point(left, Height - barHeight);
				left += navigationBar.Width;
			}
			if (titleBar != null)
			{
				titleBar.Location = new Point(left, Height - barHeight);
				titleBar.Height = barHeight;
				left += titleBar.Width;
			}
			hScrollBar.Bounds = new Rectangle(left, Height - barHeight, Math.Max(0, Width - barWidth - left), barHeight);
			vScrollBar.Bounds = new Rectangle(Width - barWidth, 0, barWidth, Math.Max(0, Height - barHeight));

			Size view = new Size(Math.Max(0, Width - barWidth), Math.Max(0, Height - barHeight));
			int contentWidth = Padding.Horizontal, contentHeight = Padding.Vertical;
			foreach (Size size in sizes)
				contentWidth = Math.Max(contentWidth, size.Width + Padding.Horizontal);
			if (tops.Count > 0)
				contentHeight = tops[tops.Count - 1] + sizes[sizes.Count - 1].Height + Padding.Bottom;

			scrollX = Math.Max(0, Math.Min(scrollX, contentWidth - view.Width));
			scrollY = Math.Max(0, Math.Min(scrollY, contentHeight - view.Height));
			SetBar(hScrollBar, contentWidth, view.Width, scrollX);
			SetBar(vScrollBar, contentHeight, view.Height, scrollY);

			for (int i = 0; i < tops.Count; i++)
			{
				Size size = sizes[i];
				int x = Padding.Left;
				if (horizontalItemAlignment == Alignment.Center)
					x = Math.Max(Padding.Left, (Math.Max(view.Width, contentWidth) - size.Width) / 2);
				else if (horizontalItemAlignment == Alignment.Far)
					x = Math.Max(Padding.Left, Math.Max(view.Width, contentWidth) - size.Width - Padding.Right);
				Rectangle bounds = new Rectangle(x - scrollX, tops[i] - scrollY, size.Width, size.Height);
				bool shown = bounds.Bottom > 0 && bounds.Top < view.Height;

				Control control;
				if (visible.TryGetValue(i, out control))
				{
					if (!shown)
					{
						visible.Remove(i);
						Controls.Remove(control);
						itemsSource.DisposeControl(control, i);
						continue;
					}
				}
				else
				{
					if (!shown)
						continue;
					control = itemsSource.CreateControl(i);
					visible[i] = control;
					Controls.Add(control);
				}
				control.Bounds = bounds;
			}
		}

		private static void SetBar(ScrollBar bar, int content, int view, int value)
		{
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, content);
			bar.LargeChange = Math.Max(1, view);
			bar.Value = Math.Max(0, Math.Min(value, bar.Maximum));
		}

		private RepeaterSource itemsSource;
		private int spacing;
		private Alignment horizontalItemAlignment = Alignment.Center;
		private HScrollBar hScrollBar = new HScrollBar();
		private VScrollBar vScrollBar = new VScrollBar();
		private Control navigationBar;
		private Control titleBar;
		private int scrollX;
		private int scrollY;
		private readonly List<int> tops = new List<int>();
		private readonly List<Size> sizes = new List<Size>();
		private readonly Dictionary<int, Control> visible = new Dictionary<int, Control>();
	}
}
