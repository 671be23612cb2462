/*
 * Hit-tests the mouse pointer against a set of template borders, aligned to the top-left of its
 * container, and returns a string for the first border found under the pointer. The style, and so
 * the template that supplies the borders, comes from the DockControl given to the constructor.
 * OnApplyTemplate looks the borders up and enables detection, so DetectTabTarget returns an empty
 * string until the template has been applied. Five borders are tested on every call, in a fixed
 * order, and four side borders are tested only when TabDockVisibility is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace A
{
	[TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockCenter", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockRight", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockBottom", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockTop", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockLeft", Type = typeof(Border))]
	internal class InnerHandlers : System.Windows.Controls.ContentControl
	{
		#region Fields and properties

		Border border1;
		Border border2;
		Border border3;
		Border border4;
		Border border5;

		Border borderSideLeft;
		Border borderSideTop;
		Border borderSideRight;
		Border borderSideBottom;

		/// <summary>
		/// Set only at the end of OnApplyTemplate; until then DetectTabTarget skips all tests, so
		/// the border fields are not read before the lookup has run.
		/// </summary>
		bool isActivated;

		/// <summary>
		/// Defaults to true; when false, DetectTabTarget skips the four side borders entirely.
		/// </summary>
		public static readonly System.Windows.DependencyProperty TabDockVisibilityProperty =
			System.Windows.DependencyProperty.Register(KLV.K(5861), typeof(bool), typeof(InnerHandlers), new PropertyMetadata(true, null));

		/// <summary>
		/// Defaults to Visible; this class only stores the value, so any effect on layout comes
		/// from the template bound to it.
		/// </summary>
		public static readonly System.Windows.DependencyProperty HorizontalTabVisibilityProperty =
			System.Windows.DependencyProperty.Register(KLV.K(5896), typeof(System.Windows.Visibility), typeof(InnerHandlers), new PropertyMetadata(System.Windows.Visibility.Visible, null));

		public static readonly System.Windows.DependencyProperty VerticalTabVisibilityProperty =
			System.Windows.DependencyProperty.Register(KLV.K(5943), typeof(System.Windows.Visibility), typeof(InnerHandlers), new PropertyMetadata(System.Windows.Visibility.Visible, null));

		public bool TabDockVisibility
		{
			set
			{
				this.SetValue(InnerHandlers.TabDockVisibilityProperty, value);
			}
			get
			{
				return (bool)this.GetValue(InnerHandlers.TabDockVisibilityProperty);
			}
		}

		public System.Windows.Visibility HorizontalTabVisibility
		{
			set
			{
				this.SetValue(InnerHandlers.HorizontalTabVisibilityProperty, value);
			}
			get
			{
				return (System.Windows.Visibility)this.GetValue(InnerHandlers.HorizontalTabVisibilityProperty);
			}
		}

		public System.Windows.Visibility VerticalTabVisibility
		{
			set
			{
				this.SetValue(InnerHandlers.VerticalTabVisibilityProperty, value);
			}
			get
			{
				return (System.Windows.Visibility)this.GetValue(InnerHandlers.VerticalTabVisibilityProperty);
			}
		}

		#endregion


		/// <summary>
		/// Creates a new instance of the InnerHandlers class.
		/// </summary>
		/// <param name="dockControl">The DockControl using the handlers.</param>
		/// <param name="dockWindow">The window containing the DockControl.</param>
		public InnerHandlers(IxvoTran.UI.Wpf.DockControl dockControl, System.Windows.Window dockWindow)
		{
			this.DockControl = dockControl;

			this.VerticalAlignment = VerticalAlignment.Top;
			this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			// Reads the style from DockControl, so the assignment above must come first.
			this.Style = this.DockControl.InnerHandlersStyle;
			// Each new instance starts with vertical tabs collapsed, overriding the registered
			// default of Visible.
			this.VerticalTabVisibility = System.Windows.Visibility.Collapsed;
		}

		#region Methods

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The `as Border` cast leaves a field null when the template lacks that part or the
			// part is not a Border.
			this.border1 = this.GetTemplateChild(KLV.K(5574)) as Border;
			this.border2 = this.GetTemplateChild(KLV.K(5605)) as Border;
			this.border3 = this.GetTemplateChild(KLV.K(5640)) as Border;
			this.border4 = this.GetTemplateChild(KLV.K(5673)) as Border;
			this.border5 = this.GetTemplateChild(KLV.K(5710)) as Border;

			this.borderSideLeft = this.GetTemplateChild(KLV.K(5749)) as Border;
			this.borderSideTop = this.GetTemplateChild(KLV.K(5776)) as Border;
			this.borderSideRight = this.GetTemplateChild(KLV.K(5801)) as
				Border;
			this.borderSideBottom = this.GetTemplateChild(KLV.K(5830)) as Border;

			// Set after every lookup, so detection only ever sees fields that the lookups have
			// assigned.
			this.isActivated = true;
		}

		/// <summary>
		/// Detects the dock target in this layer.
		/// </summary>
		/// <returns>The docking target.</returns>
		internal String DetectTabTarget()
		{
			if (this.isActivated)
			{
				#region Tabs

				// Tests run in sequence and the first hit returns, so where borders overlap, the
				// earlier border in this order wins.
				if (this.IsMouseOverControlArea(border1))
				{
					return KLV.K(3844);
				}

				if (this.IsMouseOverControlArea(border2))
				{
					return KLV.K(3907);
				}

				if (this.IsMouseOverControlArea(border3))
				{
					return KLV.K(3930);
				}

				if (this.IsMouseOverControlArea(border4))
				{
					return KLV.K(4135);
				}

				if (this.IsMouseOverControlArea(border5))
				{
					return KLV.K(4160);
				}

				// With TabDockVisibility false, a pointer over a side border falls through to the
				// empty result.
				if (this.TabDockVisibility == true)
				{
					if (this.IsMouseOverControlArea(borderSideLeft))
					{
						return KLV.K(3951);
					}

					if (this.IsMouseOverControlArea(borderSideTop))
					{
						return KLV.K(3980);
					}

					if (this.IsMouseOverControlArea(borderSideRight))
					{
						return KLV.K(4187);
					}

					if (this.IsMouseOverControlArea(borderSideBottom))
					{
						return KLV.K(4218);
					}
				}

				#endregion
			}

			// Empty means no target: either the template has not been applied or no tested border
			// is under the pointer.
			return String.Empty;
		}


		bool IsMouseOverControlArea(System.Windows.FrameworkElement control)
		{
			// The position is relative to the control's top-left corner, and the bounds are
			// inclusive and use Width and Height rather than the rendered size. For example, a 40
			// by 40 border matches the point (40, 10) but not (-1, 10), and a border that is
			// Hidden or Collapsed never matches.
			System.Windows.Point mouseObjectPoint = Mouse.GetPosition(control);
			if ((((((mouseObjectPoint.X >= 0) && mouseObjectPoint.X <= control.Width))
				&& (mouseObjectPoint.Y >= 0)) && mouseObjectPoint.Y <= control.Height)
				&& (control.Visibility == Visibility.Visible))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the handler's DockControl.
		/// </summary>
		internal IxvoTran.UI.Wpf.DockControl DockControl
		{
			get;
			set;
		}

		#endregion
	}
}
