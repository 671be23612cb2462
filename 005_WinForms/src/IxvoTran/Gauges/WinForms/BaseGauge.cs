using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using IxvoTran.Gauges;
using IxvoTran.Licensing;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges.WinForms
{
	/// <summary>
	/// Base class of the gauge controls.
	/// </summary>
	[DefaultProperty("Scales")]
	public abstract class BaseGauge<T> : Control where T : BaseScale
	{
		#region Member Fields

		bool isDesignMode;

		GenericGauge<T> innerGauge;

		private string licenseKey;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <b>BaseGauge</b> class.
		/// </summary>
		protected BaseGauge()
		{
			// Captured once here so the evaluation caption is left off while the control is hosted
			// in the designer.
			this.isDesignMode =
				System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Designtime;

			// UserPaint together with AllPaintingInWmPaint makes all drawing, background included,
			// go through OnPaint, so the inner gauge paints the whole client area in one pass.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// The inner gauge comes from an abstract method called inside the base constructor, so
			// a derived override runs before the derived constructor body and must not rely on its
			// own fields.
			this.innerGauge = this.CreateInnerGauge();

			// Each inner gauge event is forwarded through the matching virtual On method, so
			// handlers receive this control as the sender rather than the inner gauge.
			innerGauge.PrepaintBackground +=
				(e, f) => this.OnPrepaintBackground(f);
			innerGauge.PaintBackground += (e, f) =>
				this.OnPaintBackground(f);

			innerGauge.PrepaintForeground +=
				(e, f) => this.OnPrepaintForeground(f);
			innerGauge.PaintForeground += (e, f) =>
				this.OnPaintForeground(f);

			innerGauge.PrepaintScale += (e, f) =>
				this.OnPrepaintScale(f);
			innerGauge.PaintScale += (e, f) =>
				this.OnPaintScale(f);

			innerGauge.PrepaintPointer += (e, f) =>
				this.OnPrepaintPointer(f);
			innerGauge.PaintPointer += (e, f) =>
				this.OnPaintPointer(f);

			innerGauge.PrepaintTick += (e, f) =>
				this.OnPrepaintTick(f);
			innerGauge.PaintTick += (e, f) =>
				this.OnPaintTick(f);

			// Any change in the inner gauge turns into a repaint of the control.
			innerGauge.Invalidated += (e, f) =>
				this.Invalidate();
		}

		/// <inheritdoc />
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The gauge is drawn first so that the caption below lies on top of it.
			innerGauge.Draw(new GdiGraphics(e.Graphics));

			if (!this.IsLicensed)
			{
				// Outside the designer an unlicensed control gets a half-transparent caption in
				// the top-left corner on every paint.
				if (!this.isDesignMode)
				{
					string caption = "Evaluation";
					// A new font and brush are made on every paint and are not disposed here.
					Font font = new Font("Arial", 10, FontStyle.Bold);
					System.Drawing.Brush brush = new System.Drawing.SolidBrush(Color.FromArgb(105, Color.Black));
					float height = e.Graphics.MeasureString(caption, font).Height;
					e.Graphics.DrawString(caption, font, brush, 0, 0);
				}
			}
		}

		/// <summary>
		/// Hits the elements contained in this gauge at the specified point.
		/// </summary>
		/// <param name="point">The point where hit should occur.</param>
		/// <param name="f">The method that handles the found elements.</param>
		/// <returns><see langword="true" /> if an element is at the specified point; otherwise <see langword="false" />.</returns>
		public bool HitTestObj(PointF point, HitTestResultHandler f)
		{
			// The handler is called for the elements found at the point; coordinates are passed on
			// as given.
			return innerGauge.HitTestObj(point, f);
		}

		/// <summary>
		/// Returns the element with the specified name.
		/// </summary>
		/// <param name="name">The name of the sought element.</param>
		public VisualElement GetElementByName(string name)
		{
			return innerGauge.GetElementByName(name);
		}

		/// <summary>
		/// Raises the PrepaintBackground event.
		/// </summary>
		/// <param name="e">A PrepaintEventArgs that contains the event data.</param>
		protected virtual void OnPrepaintBackground(PrepaintEventArgs e)
		{
			if (this.PrepaintBackground != null)
				this.PrepaintBackground(this, e);
		}

		/// <summary>
		/// Raises the PaintBackground event.
		/// </summary>
		/// <param name="e">A CustomPaintEventArgs that contains the event data.</param>
		protected virtual void OnPaintBackground(CustomPaintEventArgs e)
		{
			if (this.PaintBackground != null)
				this.PaintBackground(this, e);
		}

		/// <summary>
		/// Raises the PrepaintForeground event.
		/// </summary>
		/// <param name="e">A PrepaintEventArgs that contains the event data.</param>
		protected virtual void OnPrepaintForeground(PrepaintEventArgs e)
		{
			if (this.PrepaintForeground != null)
				this.PrepaintForeground(this, e);
		}

		/// <summary>
		/// Raises the PaintForeground event.
		/// </summary>
		/// <param name="e">A CustomPaintEventArgs that contains the event data.</param>
		protected virtual void OnPaintForeground(CustomPaintEventArgs e)
		{
			if (this.PaintForeground != null)
				this.PaintForeground(this, e);
		}

		/// <summary>
		/// Raises the PrepaintScale event.
		/// </summary>
		/// <param name="e">A PrepaintEventArgs that contains the event data.</param>
		protected virtual void OnPrepaintScale(PrepaintEventArgs e)
		{
			if (this.PrepaintScale != null)
				this.PrepaintScale(this, e);
		}

		/// <summary>
		/// Raises the PaintScale event.
		/// </summary>
		/// <param name="e">A CustomPaintEventArgs that contains the event data.</param>
		protected virtual void OnPaintScale(CustomPaintEventArgs e)
		{
			if (this.PaintScale != null)
				this.PaintScale(this, e);
		}

		/// <summary>
		/// Raises the PrepaintPointer event.
		/// </summary>
		/// <param name="e">A PrepaintEventArgs that contains the event data.</param>
		protected virtual void OnPrepaintPointer(PrepaintEventArgs e)
		{
			if (this.PrepaintPointer != null)
				this.PrepaintPointer(this, e);
		}

		/// <summary>
		/// Raises the PaintPointer event.
		/// </summary>
		/// <param name="e">A CustomPaintEventArgs that contains the event data.</param>
		protected virtual void OnPaintPointer(CustomPaintEventArgs e)
		{
			if (this.PaintPointer != null)
				this.PaintPointer(this, e);
		}

		/// <summary>
		/// Raises the PrepaintTick event.
		/// </summary>
		/// <param name="e">A PrepaintEventArgs that contains the event data.</param>
		protected virtual void OnPrepaintTick(PrepaintEventArgs e)
		{
			if (this.PrepaintTick != null)
				this.PrepaintTick(this, e);
		}

		/// <summary>
		/// Raises the PaintTick event.
		/// </summary>
		/// <param name="e">A CustomPaintEventArgs that contains the event data.</param>
		protected virtual void OnPaintTick(CustomPaintEventArgs e)
		{
			if (this.PaintTick != null)
				this.PaintTick(this, e);
		}

		/// <summary>
		/// Gets the size used when the control is initially placed on a form.
		/// </summary>
		/// <returns>The default <see cref="T:System.Drawing.Size"></see> of the control.</returns>
		[Browsable(false)]
		protected override Size DefaultSize
		{
			get { return new Size(200, 200); }
		}

		/// <summary>
		/// Gets or sets the collection that contains the gauge's scales.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The scales contained in the gauge.")]
		public ObservableCollection<T> Scales
		{
			get { return innerGauge.Scales; }
			set { innerGauge.Scales = value; }
		}

		/// <summary>
		/// Called by the designer by naming convention: scales are written to generated code only
		/// when there is at least one.
		/// </summary>
		private bool ShouldSerializeScales()
		{
			return this.innerGauge.Scales != null && this.innerGauge.Scales.Count > 0;
		}

		/// <summary>
		/// Called by the designer by naming convention: the existing collection is emptied rather
		/// than replaced.
		/// </summary>
		private void ResetScales()
		{
			if (this.innerGauge.Scales != null)
				this.innerGauge.Scales.Clear();
		}

		/// <summary>
		/// Gets or sets whether scale visuals should be cached.
		/// </summary>
		[DefaultValue(true)]
		public bool CacheVisuals
		{
			get { return innerGauge.CacheVisuals; }
			set { innerGauge.CacheVisuals = value; }
		}

		internal bool IsLicensed
		{
			get
			{
				// Reflection runs on every read, so each unlicensed paint repeats it; it throws
				// when the assembly carries no ReleaseDateAttribute.
				var date = ((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime();
				// Valid only when the licence check answers Valid for the release date; every
				// other answer counts as unlicensed.
				return IxvoTran.Licensing.LicenseManager.CheckLicense(date, new string[] { "IxvoTran.Gauges.WinForms.dll", "IxvoTran.Gauges.WinForms.Vcl.dll" }) == KeyValidity.Valid;
			}
		}

		/// <summary>
		/// Gets or sets the gauge license key.
		/// </summary>
		[Description("The license key of the control.")]
		[DefaultValue("")]
		public string LicenseKey
		{
			get { return this.licenseKey; }
			set
			{
				// Setting the same key again is skipped, so it is registered with the licence
				// manager only once.
				if (this.licenseKey == value)
					return;

				this.licenseKey = value;
				// Keys are only added to the licence manager; clearing or changing the property
				// does not remove a key that was already added.
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		/// <summary>
		/// Occurs before the background decorations are drawn.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintBackground;

		/// <summary>
		/// Occurs after the background decorations are drawn.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintBackground;

		/// <summary>
		/// Occurs before the foreground decorations are drawn.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintForeground;

		/// <summary>
		/// Occurs after the foreground decorations are drawn.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintForeground;

		/// <summary>
		/// Occurs before the scale visuals are drawn.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintScale;

		/// <summary>
		/// Occurs after the scale visuals are drawn.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintScale;

		/// <summary>
		/// Occurs before the pointer visuals are drawn.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintPointer;

		/// <summary>
		/// Occurs after the pointer visuals are drawn.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintPointer;

		/// <summary>
		/// Occurs before the tick mark visuals are drawn.
		/// </summary>
		public event EventHandler<PrepaintEventArgs> PrepaintTick;

		/// <summary>
		/// Occurs after the tick mark visuals are drawn.
		/// </summary>
		public event EventHandler<CustomPaintEventArgs> PaintTick;

		/// <inheritdoc />
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Capturing the mouse keeps move and up messages coming while the button is held
			// outside the bounds, so a pointer drag continues beyond the edge.
			this.Capture = true;
			innerGauge.ProcessMouseDown(e.X, e.Y);
		}

		/// <inheritdoc />
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Moves are passed on only during a press that began in this control.
			if (this.Capture)
				innerGauge.ProcessMouseMove(e.X, e.Y);
		}

		/// <inheritdoc />
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.Capture)
			{
				innerGauge.ProcessMouseUp(e.X, e.Y);
				// Capture is released after the up is processed, so the gauge still sees the final
				// position.
				this.Capture = false;
			}
		}

		/// <inheritdoc />
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The inner gauge lays itself out in the control's own size, so any resize has to be
			// passed on to it.
			innerGauge.Size = this.Size;
		}

		internal GenericGauge<T> InnerGauge { get { return this.innerGauge; } }

		internal abstract GenericGauge<T> CreateInnerGauge();
	}
}
