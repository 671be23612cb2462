using System;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Represents a clickable <see cref="Component"/>.
	/// </summary>
	public class ButtonComponent : Component
	{
		private EventHandler clickedHandlers;
		private EventHandler<ButtonDrawEventArgs> drawHandlers;
		private Component content;
		private double padding;
		private bool isPressed = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonComponent"/> class.
		/// </summary>
		public ButtonComponent()
		{
		}

		/// <inheritdoc/>
		public override void Measure(double maxWidth, double maxHeight,
			RenderContext context)
		{
			// Padding is taken from both sides before measuring content, so a padding of 5 in a
			// 100-wide slot leaves 90 for the content.
			maxWidth -= 2 * padding;
			maxHeight -= 2 * padding;
			if (content != null)
			{
				if (content.Visibility != Visibility.Collapsed)
				{
					content.Measure(maxWidth, maxHeight, context);
					DesiredWidth = 2 * padding + content.GetOuterDesiredWidth();
					DesiredHeight = 2 * padding + content.GetOuterDesiredHeight();
					return;
				}
			}

			// With no content, or with collapsed content, the button still reserves its padding on
			// both sides.
			DesiredWidth = 2 * padding;
			DesiredHeight = 2 * padding;
		}

		/// <inheritdoc/>
		public override void Arrange(double x, double y, double w, double h,
			RenderContext context)
		{
			base.Arrange(x, y, w, h, context);

			if (content != null)
			{
				if (content.Visibility != Visibility.Collapsed)
				{
					// Content sits inset by the padding on every side; a 100x40 button with
					// padding 5 gives the content a 90x30 rect at (5, 5).
					ArrangeInRect(content, context, padding, padding,
						w - 2 * padding, h - 2 * padding);
				}
			}
		}

		/// <inheritdoc/>
		public override void Draw(RenderContext context)
		{
			IGraphics g = context.Graphics;
			RectD clip = context.GetClipRect(this);

			// draw the content
			if (content != null)
			{
				if (content.Visibility == Visibility.Visible)
				{
					// Content outside the clip rect is skipped. A hidden but not collapsed child
					// still keeps its arranged space.
					if (content.RectInParent.Intersects(clip))
					{
						// The transform is saved and restored so the content can draw in its own
						// local coordinates without moving anything drawn after it.
						var gs = g.Save();
						g.TranslateTransform(
							(float)content.XInParent, (float)content.YInParent);

						content.Draw(context);

						g.Restore(gs);
					}
				}
			}

			// Custom drawing runs after the content, so handlers paint over it. The clip rect
			// passed on is in the button's local coordinates.
			OnCustomDraw(new ButtonDrawEventArgs(g, clip));
		}

		/// <inheritdoc/>
		public override ComponentController CreateController(RenderContext context)
		{
			return new ButtonController(this, context);
		}

		private void DoClicked()
		{
			OnClicked(EventArgs.Empty);
		}

		/// <summary>
		/// Called when the button is clicked.
		/// </summary>
		/// <param name="e">Not used.</param>
		protected virtual void OnClicked(EventArgs e)
		{
			if (clickedHandlers != null)
				clickedHandlers(this, e);
		}

		/// <summary>
		/// Called when the button is being draw.
		/// </summary>
		/// <param name="e">An <see cref="ButtonDrawEventArgs"/> that contains information to draw the button.</param>
		protected virtual void OnCustomDraw(ButtonDrawEventArgs e)
		{
			if (drawHandlers != null)
				drawHandlers(this, e);
		}

		/// <summary>
		/// Gets or sets the content of the button.
		/// </summary>
		/// <value>The content of the button.</value>
		public Component Content
		{
			get
			{
				return content;
			}
			set
			{
				// A component that already has a parent is rejected, so one component can never
				// sit in two trees.
				if (value != null)
					if (value != content && value.Parent != null)
						throw new InvalidOperationException(
							StringResources.GetString(20206));
				if (content != value)
				{
					// The old content is detached before the new one is attached, so it does not
					// keep a stale parent.
					if (content != null)
						content.Parent = null;
					content = value;
					if (content != null)
						content.Parent = this;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the padding.
		/// </summary>
		public double Padding
		{
			get
			{
				return padding;
			}
			set
			{
				if (padding != value)
				{
					padding = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the button is currently pressed.
		/// </summary>
		private bool IsPressed
		{
			get
			{
				return isPressed;
			}
			set
			{
				if (isPressed != value)
				{
					isPressed = value;
					// Only a real change of pressed state triggers a repaint.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Occurs when the button is clicked.
		/// </summary>
		public event EventHandler Clicked
		{
			add
			{
				// Lock-free add: the combined delegate is published only if no other thread
				// swapped the field meanwhile; otherwise it retries with the newer value.
				EventHandler tTemp = clickedHandlers;
				EventHandler tOld;
				do
				{
					tOld = tTemp;
					EventHandler tNew = (EventHandler)Delegate.Combine(tOld, value);
					tTemp = System.Threading.Interlocked.CompareExchange(ref clickedHandlers, tNew, tOld);
				} while (tTemp != tOld);
			}
			remove
			{
				// Same compare-and-swap retry as add, using Delegate.Remove.
				EventHandler tTemp = clickedHandlers;
				EventHandler tOld;
				do
				{
					tOld = tTemp;
					EventHandler tNew = (EventHandler)Delegate.Remove(tOld, value);
					tTemp = System.Threading.Interlocked.CompareExchange(ref clickedHandlers, tNew, tOld);
				} while (tTemp != tOld);
			}
		}

		/// <summary>
		/// Occurs when the button needs to be drawn.
		/// </summary>
		public event EventHandler<ButtonDrawEventArgs> CustomDraw
		{
			add
			{
				EventHandler<ButtonDrawEventArgs> tTemp = drawHandlers;
				EventHandler<ButtonDrawEventArgs> tOld;
				do
				{
					tOld = tTemp;
					EventHandler<ButtonDrawEventArgs> tNew = (EventHandler<ButtonDrawEventArgs>)Delegate.Combine(tOld, value);
					tTemp = System.Threading.Interlocked.CompareExchange(ref drawHandlers, tNew, tOld);
				} while (tTemp != tOld);
			}
			remove
			{
				EventHandler<ButtonDrawEventArgs> tTemp = drawHandlers;
				EventHandler<ButtonDrawEventArgs> tOld;
				do
				{
					tOld = tTemp;
					EventHandler<ButtonDrawEventArgs> tNew = (EventHandler<ButtonDrawEventArgs>)Delegate.Remove(tOld, value);
					tTemp = System.Threading.Interlocked.CompareExchange(ref drawHandlers, tNew, tOld);
				} while (tTemp != tOld);
			}
		}

		/// <summary>
		/// Implements a <see cref="ComponentController"/> for the button.
		/// </summary>
		private class ButtonController : ComponentController
		{
			private ButtonComponent c;
			private RenderContext context;
			/// <summary>
			/// Indicates whether we need to keep track of the mouse state.
			/// </summary>
			private bool active = true;

			public ButtonController(ButtonComponent c, RenderContext context)
			{
				this.c = c;
				this.context = context;
			}

			public void OnMouseDown(double x, double y)
			{
				// A new press re-arms tracking, so one click is counted for each press.
				active = true;
				c.IsPressed = true;
			}

			public void OnMouseMove(double x, double y)
			{
				// The pressed look follows whether the pointer is still over the button while it
				// is dragged.
				c.IsPressed = active && c.HitTest(x, y) == c;
			}

			public void OnMouseUp(double x, double y)
			{
				// A click fires only when the release lands on the button, and only once per press
				// because active is cleared first.
				if (active)
				{
					active = false;
					c.IsPressed = false;
					if (c.HitTest(x, y) == c)
						c.DoClicked();
				}
			}

			public void DrawInteraction(IGraphics g)
			{
			}

			public ComponentAnimation GetRunningAnimation()
			{
				return null;
			}

			public CursorHint GetCursorHint(double x, double y)
			{
				return CursorHint.DontChange;
			}

			public Component Component
			{
				get { return c; }
			}
		}
	}
}
