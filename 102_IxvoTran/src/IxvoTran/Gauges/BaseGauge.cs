using System;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Represents the base class for analog and digital gauges.
	/// </summary>
	public abstract class BaseGauge
	{
		private EventHandler<PrepaintEventArgs> prepaintBackgroundHandler;
		private EventHandler<CustomPaintEventArgs> paintBackgroundHandler;
		private EventHandler<PrepaintEventArgs> prepaintForegroundHandler;
		private EventHandler<CustomPaintEventArgs> paintForegroundHandler;
		private EventHandler<PrepaintEventArgs> prepaintScaleHandler;
		private EventHandler<CustomPaintEventArgs> paintScaleHandler;
		private EventHandler<PrepaintEventArgs> prepaintPointerHandler;
		private EventHandler<CustomPaintEventArgs> paintPointerHandler;
		private EventHandler<PrepaintEventArgs> prepaintTickHandler;
		private EventHandler<CustomPaintEventArgs> paintTickHandler;
		private EventHandler invalidatedHandler;

		private VisualElement rootElement;
		private bool _cacheVisuals;
		internal VisualElementContainer visualContainer;
		
		/// <summary>
		/// Gets the background container of the element.
		/// </summary>
		protected VisualElementContainer background;

		/// <summary>
		/// Gets the foreground container of the element.
		/// </summary>
		protected VisualElementContainer foreground;

		Size _size;
		/// <summary>
		/// Gets the default size of the gauge.
		/// </summary>
		protected abstract Size DefaultSize { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseGauge" /> class.
		/// </summary>
		protected BaseGauge()
		{
			// Every derived gauge shares this one root container; its coordinates are absolute,
			// not relative to a parent.
			visualContainer = new VisualElementContainer();
			visualContainer.RelativeCoordinates = false;
			this._cacheVisuals = true;
			// DefaultSize and CreateGaugeVisual are virtual and run here, inside the base
			// constructor, before any derived constructor body. Overrides must not rely on fields
			// that a derived constructor sets.
			this._size = DefaultSize;
			// The gauge has a visual tree from construction on, so Draw, hit testing and the mouse
			// methods can reach rootElement without a build step.
			RebuildVisuals();
		}

		/// <summary>
		/// When overridden in inherited classes, creates the visual representation of the gauge.
		/// </summary>
		internal virtual VisualElement CreateGaugeVisual()
		{
			// CacheVisuals chooses the container type. Changing it goes through RebuildVisuals,
			// which calls this method again and replaces both containers.
			if (CacheVisuals)
			{
				background = new CachedVisualContainer();
				foreground = new CachedVisualContainer();
			}
			else
			{
				background = new VisualElementContainer();
				foreground = new VisualElementContainer();
			}
			// The base version returns the same visualContainer on every call; only background and
			// foreground are new instances.
			return visualContainer;
		}

		/// <summary>
		/// Initializes the gauge.
		/// </summary>
		internal void RebuildVisuals()
		{
			// The handlers are detached from the old root first, so a replaced tree no longer
			// raises Invalidated or paint events on this gauge. If the same instance comes back,
			// this also stops it being subscribed twice.
			if (rootElement != null)
			{
				rootElement.Invalidated -= Gauge_Invalidated;
				rootElement.Prepaint -= OnPrepaintGaugeVisualHandler;
				rootElement.Postpaint -= OnPaintGaugeVisualHandler;
			}

			// A null result leaves the gauge with no root element. Draw, the mouse methods,
			// GetElementByName and HitTestObj use rootElement without a null check.
			rootElement = CreateGaugeVisual();

			if (rootElement != null)
			{
				rootElement.Invalidated += Gauge_Invalidated;
				rootElement.Prepaint += OnPrepaintGaugeVisualHandler;
				rootElement.Postpaint += OnPaintGaugeVisualHandler;
			}

			// The tree is invalidated after rebuilding so that listeners to Invalidated redraw it.
			NotifyVisualChanged();
		}

		/// <summary>
		/// Handles the Invalidated event of the gauge.
		/// </summary>
		private void Gauge_Invalidated(object sender, EventArgs e)
		{
			// The root's sender is replaced by this gauge, and fresh empty arguments are passed,
			// so subscribers see the gauge and not the inner element.
			OnInvalidated(EventArgs.Empty);
		}

		/// <summary>
		/// Handles the Prepaint event of the gauge.
		/// </summary>
		private void OnPrepaintGaugeVisualHandler(object sender, PrepaintEventArgs e)
		{
			RoutePrepaint(e);
		}

		/// <summary>
		/// Routes the prepaint of a gauge visual to the matching event.
		/// </summary>
		/// <param name="e">The <see cref="PrepaintEventArgs"/> instance containing the event data.</param>
		internal virtual void RoutePrepaint(PrepaintEventArgs e)
		{
			// These are separate ifs, not else-ifs. An element that matches more than one test
			// raises every matching event, in this order: scale, pointer, tick, background,
			// foreground.
			if (e.Element is BaseScale)
			{
				OnPrepaintScale(e);
			}
			if (e.Element is Pointer)
			{
				OnPrepaintPointer(e);
			}
			if (e.Element is Tick)
			{
				OnPrepaintTick(e);
			}
			// Background and foreground are matched by reference. Only the containers created by
			// the latest CreateGaugeVisual call raise these events.
			if (e.Element == background)
			{
				OnPrepaintBackground(e);
			}
			if (e.Element == foreground)
			{
				OnPrepaintForeground(e);
			}
		}

		/// <summary>
		/// Handles the Postpaint event of the gauge.
		/// </summary>
		private void OnPaintGaugeVisualHandler(object sender, CustomPaintEventArgs e)
		{
			RoutePaint(e);
		}

		/// <summary>
		/// Routes the paint of a gauge visual to the matching event.
		/// </summary>
		/// <param name="e">The <see cref="CustomPaintEventArgs"/> instance containing the event data.</param>
		internal virtual void RoutePaint(CustomPaintEventArgs e)
		{
			// This is the postpaint twin of RoutePrepaint and follows the same rules: every
			// matching test fires, and background and foreground are matched by reference.
			if (e.Element is BaseScale)
			{
				OnPaintScale(e);
			}
			if (e.Element is Pointer)
			{
				OnPaintPointer(e);
			}
			if (e.Element is Tick)
			{
				OnPaintTick(e);
			}
			if (e.Element == background)
			{
				OnPaintBackground(e);
			}
			if (e.Element == foreground)
			{
				OnPaintForeground(e);
			}

		}

		/// <summary>
		/// Invalidated the gauge.
		/// </summary>
		internal void NotifyVisualChanged()
		{
			// A null root is skipped, so this method can be called before the tree exists or when
			// CreateGaugeVisual returned null.
			if (rootElement != null)
			{
				rootElement.Invalidate();
			}
		}

		/// <summary>
		/// Updates the layout of the gauge.
		/// </summary>
		internal void UpdateRootLayout()
		{
			// This only requests a new measure. The actual pass happens in the next Draw, which
			// measures at the current Size.
			if (rootElement != null)
			{
				rootElement.RequestMeasure();
			}
		}

		/// <summary>
		/// Draws the gauge to the given graphics.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		public virtual void Draw(IGraphics graphics)
		{
            // The graphics state is saved so the smoothing and text settings below do not leak
            // into the caller's later drawing.
            System.Drawing.Drawing2D.GraphicsState state = graphics.Save();

            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			// The tree is measured and arranged again on every draw, so a change to Size takes
			// effect on the next call without a separate layout step.
			rootElement.Measure(Size);
			rootElement.Arrange();
			// The render size is taken from the measured size, so the tree paints at the size it
			// asked for during Measure.
			rootElement.RenderSize = rootElement.DesiredSize;
			rootElement.Paint(graphics);

			// The saved state is restored only on the normal path. If Paint throws, the caller's
			// graphics keeps the antialias and ClearType settings.
			graphics.Restore(state);
		}

		/// <summary>
		/// Processes the mouse down event.
		/// </summary>
		/// <param name="x">The x-coordiate of the mouse position.</param>
		/// <param name="y">The y-coordiate of the mouse position.</param>
		public virtual void ProcessMouseDown(float x, float y)
		{
			ProcessMouseEvent(MouseAction.MouseDown, x, y);
		}

		/// <summary>
		/// Processes the mouse move event.
		/// </summary>
		/// <param name="x">The x-coordiate of the mouse position.</param>
		/// <param name="y">The y-coordiate of the mouse position.</param>
		public virtual void ProcessMouseMove(float x, float y)
		{
			ProcessMouseEvent(MouseAction.MouseMove, x, y);
		}

		/// <summary>
		/// Processes the mouse up event.
		/// </summary>
		/// <param name="x">The x-coordiate of the mouse position.</param>
		/// <param name="y">The y-coordiate of the mouse position.</param>
		public virtual void ProcessMouseUp(float x, float y)
		{
			ProcessMouseEvent(MouseAction.MouseUp, x, y);
		}

		/// <summary>
		/// The mouse position is shifted so that it is measured from the centred square whose side
		/// is the shorter dimension. For example, on a 200×300 gauge, offsetY is 50, so the point
		/// (100, 150) becomes (100, 100).
		/// </summary>
		private void ProcessMouseEvent(MouseAction action, float x, float y)
		{
			// Normalized position
			float offsetX = 0;
			float offsetY = 0;
			// Width and Height are ints, so the halving uses integer division and drops odd
			// remainders. A 300×201 gauge gives offsetX = 49, not 49.5. A square gauge takes the
			// else branch with an offset of 0.
			if (Width < Height)
			{
				offsetY = (Height - Width) / 2;
			}
			else
			{
				offsetX = (Width - Height) / 2;
			}
			float normalizedX = x - offsetX;
			float normalizedY = y - offsetY;

			InputPoint args = new InputPoint();
			args.Action = action;
			// The arguments carry both the raw and the centred coordinates. Hit collection itself
			// works on the raw point.
			args.X = x;
			args.Y = y;
			args.NormalizedX = normalizedX;
			args.NormalizedY = normalizedY;
			rootElement.CollectHits(args, new PointF(x, y));
		}

		/// <summary>
		/// Gets o named element.
		/// </summary>
		/// <param name="name">The name of the element.</param>
		/// <returns>The element.</returns>
		public VisualElement GetElementByName(string name)
		{
			return rootElement.FindByName(name);
		}

		/// <summary>
		/// Supplies the value of a requested property.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="AmbientPropertyEventArgs"/> instance containing the event data.</param>
		internal void HandlePropertyRequest(object sender, AmbientPropertyEventArgs e)
		{
			// The base OnAnimationGetPropertyValueEvent returns null, so the property value is
			// null unless a derived gauge overrides it.
			e.PropertyValue = OnAnimationGetPropertyValueEvent(e.PropertyName);
		}

		/// <summary>
		/// Occurs when the gauge needs to get animation property value, for instance when the gauge animations run.
		/// </summary>
		/// <param name="propertyName">The name of the animated property.</param>
		/// <returns>The property value, or null.</returns>
		internal virtual object OnAnimationGetPropertyValueEvent(string propertyName)
		{
			// Null means the property is not supplied. Derived gauges override this method to
			// answer for their own property names.
			return null;
		}

		/// <summary>
		/// Raises the <see cref="E:PrepaintBackground"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.PrepaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPrepaintBackground(PrepaintEventArgs e)
		{
			// With no subscribers the field is null, so the event is raised only when at least one
			// handler is attached. The other On methods follow the same pattern.
			if (prepaintBackgroundHandler != null)
			{
				prepaintBackgroundHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PaintBackground"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.CustomPaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPaintBackground(CustomPaintEventArgs e)
		{
			if (paintBackgroundHandler != null)
			{
				paintBackgroundHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PrepaintForeground"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.PrepaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPrepaintForeground(PrepaintEventArgs e)
		{
			if (prepaintForegroundHandler != null)
			{
				prepaintForegroundHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PaintForeground"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.CustomPaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPaintForeground(CustomPaintEventArgs e)
		{
			if (paintForegroundHandler != null)
			{
				paintForegroundHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PrepaintScale"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.PrepaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPrepaintScale(PrepaintEventArgs e)
		{
			if (prepaintScaleHandler != null)
			{
				prepaintScaleHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PaintScale"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.CustomPaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPaintScale(CustomPaintEventArgs e)
		{
			if (paintScaleHandler != null)
			{
				paintScaleHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PrepaintPointer"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.PrepaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPrepaintPointer(PrepaintEventArgs e)
		{
			if (prepaintPointerHandler != null)
			{
				prepaintPointerHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PaintPointer"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.CustomPaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPaintPointer(CustomPaintEventArgs e)
		{
			if (paintPointerHandler != null)
			{
				paintPointerHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PrepaintTick"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.PrepaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPrepaintTick(PrepaintEventArgs e)
		{
			if (prepaintTickHandler != null)
			{
				prepaintTickHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:PaintTick"/> event.
		/// </summary>
		/// <param name="e">The <see cref="IxvoTran.Gauges.CustomPaintEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPaintTick(CustomPaintEventArgs e)
		{
			if (paintTickHandler != null)
			{
				paintTickHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Invalidated" /> event.
		/// </summary>
		/// <param name="e"><see cref="E:System.EventArgs" /> that contains the event data.</param>
		protected virtual void OnInvalidated(EventArgs e)
		{
			if (invalidatedHandler != null)
			{
				invalidatedHandler(this, e);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether visual elements (such as scales, ticks, etc.) will be cached.
		/// </summary>
		public bool CacheVisuals
		{
			get { return _cacheVisuals; }
			set
			{
				// The tree is rebuilt only on an actual change. Setting the same value keeps the
				// current background and foreground instances and their contents.
				if (_cacheVisuals != value)
				{
					_cacheVisuals = value;
					// Rebuilding replaces the background and foreground containers. Anything added
					// to the old ones is not carried over here.
					RebuildVisuals();
				}
			}
		}

		/// <summary>
		/// Determines if a point lays over some visual element.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="f">The f.</param>
		/// <returns>True if the point lays over at least one visual element.</returns>
		public bool HitTestObj(PointF point, HitTestResultHandler f)
		{
			// There is no check that rootElement is non-null. The callback receives whatever the
			// root's hit test reports.
			return rootElement.HitTestObj(point, f);
		}

		/// <summary>
		/// Gets or sets the size of the gauge.
		/// </summary>
		public Size Size
		{
			get { return _size; }
			set
			{
				// An equal size is ignored. A new size only invalidates the tree; layout at the
				// new size happens in the next Draw.
				if (_size != value)
				{
					_size = value;
					NotifyVisualChanged();
				}
			}
		}

		/// <summary>
		/// Gets the width of the gauge.
		/// </summary>
		public int Width
		{
			get { return _size.Width; }
		}

		/// <summary>
		/// Gets the height of the gauge.
		/// </summary>
		public int Height
		{
			get { return _size.Height; }
		}

		/// <summary>
		/// Occurs before the gauge background is rendered.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintBackground
		{
			// The accessor is lock-free. It reads the current delegate, builds the combined
			// delegate, and publishes it only if the field still holds what was read. If another
			// thread changed the field in between, it retries, so concurrent subscriptions are not
			// lost. Every event below uses the same pattern.
			add
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintBackgroundHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Combine(original, value);
					// CompareExchange returns the value the field held. Any value other than
					// original means the write did not happen and the loop must run again.
					test = System.Threading.Interlocked.CompareExchange(ref prepaintBackgroundHandler, combination, original);
				} while (test != original);
			}
			// Delegate.Remove returns the original delegate when value is not in the list, so
			// removing an unknown handler leaves the event unchanged. Removing the last handler
			// sets the field back to null.
			remove
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintBackgroundHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintBackgroundHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs when the gauge background is rendered.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintBackground
		{
			add
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintBackgroundHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintBackgroundHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintBackgroundHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintBackgroundHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs before the gauge foreground is rendered.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintForeground
		{
			add
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintForegroundHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintForegroundHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintForegroundHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintForegroundHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs when the gauge foreground is rendered.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintForeground
		{
			add
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintForegroundHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintForegroundHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintForegroundHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintForegroundHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs before a scale is rendered.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintScale
		{
			add
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintScaleHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintScaleHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintScaleHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintScaleHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs when a scale is rendered.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintScale
		{
			add
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintScaleHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintScaleHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintScaleHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintScaleHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs before a pointer is rendered.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintPointer
		{
			add
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintPointerHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintPointerHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintPointerHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintPointerHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs when a pointer is rendered.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintPointer
		{
			add
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintPointerHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintPointerHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintPointerHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintPointerHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs before a tick is rendered.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintTick
		{
			add
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintTickHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintTickHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<PrepaintEventArgs> original;
				EventHandler<PrepaintEventArgs> test;
				do
				{
					original = prepaintTickHandler;
					EventHandler<PrepaintEventArgs> combination = (EventHandler<PrepaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref prepaintTickHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs when a tick is rendered.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintTick
		{
			add
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintTickHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintTickHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler<CustomPaintEventArgs> original;
				EventHandler<CustomPaintEventArgs> test;
				do
				{
					original = paintTickHandler;
					EventHandler<CustomPaintEventArgs> combination = (EventHandler<CustomPaintEventArgs>)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref paintTickHandler, combination, original);
				} while (test != original);
			}
		}

		/// <summary>
		/// Occurs when the gauge has been invalidated and has to be updated.
		/// </summary>
		public event EventHandler Invalidated
		{
			// Invalidated is raised for every invalidation of the root tree, including the ones
			// caused by RebuildVisuals and by Size changes.
			add
			{
				EventHandler original;
				EventHandler test;
				do
				{
					original = invalidatedHandler;
					EventHandler combination = (EventHandler)System.Delegate.Combine(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref invalidatedHandler, combination, original);
				} while (test != original);
			}
			remove
			{
				EventHandler original;
				EventHandler test;
				do
				{
					original = invalidatedHandler;
					EventHandler combination = (EventHandler)System.Delegate.Remove(original, value);
					test = System.Threading.Interlocked.CompareExchange(ref invalidatedHandler, combination, original);
				} while (test != original);
			}
		}
	}
}
