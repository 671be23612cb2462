using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Reporting.Wpf;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Represents a page within a report.
	/// </summary>
	[System.ComponentModel.Description("Represents a page within a report.")]
	public class Page : ItemWithSections
	{
		#region Page ()
		public Page()
		{

		}
		#endregion

		#region Page (Page page)
		/// <summary>
		/// Initializes a new instance of Page class 
		/// with the values of another one.
		/// </summary>
		internal Page(Page page)
			: base(page)
		{
			// Report is copied first because the font and unit setters below pass through Report's
			// attached property helpers.
			Report = page.Report;
			FontFamily = page.FontFamily;
			FontSize = page.FontSize;
			FontWeight = page.FontWeight;
			FontStyle = page.FontStyle;
			// PageOrientation, border and background are not copied here.
			MeasureUnit = page.MeasureUnit;
		}
		#endregion

		#region void Render (Rect rect, RenderTargetContext device)
		/// <summary>
		/// Renders the report element on a specified device, within the specified rectangle.
		/// </summary>
		/// <param name="rect">Rectangle, relative to its parent, where the report element is rendered.</param>
		/// <param name="device">Device on which the report element is rendered.</param>
		internal override void Render(Rect rect, RenderTargetContext device)
		{
			// The page is drawn as a Border sized to the given rectangle, so rect must already be
			// in the target's coordinate units.
			Border page = new Border();
			page.Background = this.Background;
			page.Width = rect.Width;
			page.Height = rect.Height;
			page.BorderBrush = this.BorderBrush;
			page.BorderThickness = this.BorderThickness;

			bool visible = true;
			UIElement content = page;

			// Without a Report the Border is rendered as is; with one, TryPrerender may replace
			// the content or suppress it by returning false.
			if (Report != null)
				visible = Report.TryPrerender(this, content,
					RectExtensions.GetSize(rect), out content);
			if (visible)
				device.RenderTarget.Render(content,
					rect.Left, rect.Top);
		}
		#endregion

		#region override ReportItem CopyFor (RenderContext rule)
		/// <summary>
		/// Resets the report element to its initial state.
		/// </summary>
		/// <returns>A report element in its initial state that is not linked to any value sources.</returns>
		internal override ReportItem CopyFor(RenderContext rule)
		{
			Page page = new Page(this);

			// Values set locally on this page are pushed into a new scope so that items copied
			// below inherit them; values the page only inherits are left to the outer scope.
			rule.PushScope();
			if (ReadLocalValue(DataContextProperty) != DependencyProperty.UnsetValue)
				rule.DataContext = DataContext;
			if (ReadLocalValue(Report.FontFamilyProperty) != DependencyProperty.UnsetValue)
				rule.FontFamily = FontFamily;
			if (ReadLocalValue(Report.FontSizeProperty) != DependencyProperty.UnsetValue)
				rule.FontSize = FontSize;
			if (ReadLocalValue(Report.FontStyleProperty) != DependencyProperty.UnsetValue)
				rule.FontStyle = FontStyle;
			if (ReadLocalValue(Report.FontWeightProperty) != DependencyProperty.UnsetValue)
				rule.FontWeight = FontWeight;
			// Each child is copied under this page's scope, so the pushes above must stay before
			// this loop and the pop after it.
			if (this.Items != null)
			{
				foreach (var item in this.Items)
					page.Items.Add(item.CopyFor(rule));
			}
			// InitializeFrom runs while the page's scope is still active; PopScope must follow it
			// and must always pair with the PushScope above.
			InitializeFrom(page, rule);
			rule.PopScope();
			return page;
		}
		#endregion
				
		#region LayoutNode CreateLayout (LayoutNode prev, Thickness margins, PageOrientation pageOrientation)
		/// <summary>
		/// Assembles all report elements in the page and breaks them into rows.
		/// </summary>
		/// <param name="prev">Links the page to the previous one in the report.</param>
		/// <param name="margins">Page margins.</param>
		/// <returns>A layout of the current page, linked to the previous one.</returns>
		internal LayoutNode CreateLayout(LayoutNode prev, Thickness margins,
			PageOrientation pageOrientation)
		{
			// The page layout is created and finished in one step, since pages never go through
			// BeginLayout.
			PageLayout result = new PageLayout(this, prev, margins, pageOrientation);
			EndLayout(result);
			return result;
		}
		#endregion

		#region override LayoutNode BeginLayout (LayoutNode prev)
		/// <summary>
		/// Not supported for pages; pages are laid out through CreateLayout.
		/// </summary>
		/// <param name="prev">Links the row to the previous one in the page.</param>
		internal override LayoutNode BeginLayout(LayoutNode prev)
		{
			// Pages cannot be nested as ordinary items; any attempt to lay one out as a row fails
			// here.
			throw new InvalidOperationException("Page assemblies are assembled by page assemblies.");
		}
		#endregion
		
		#region Fonts

		/// <summary>
		/// Gets or sets the font family used when rendering the element's content.
		/// </summary>
		public FontFamily FontFamily
		{
			// Fonts are stored as Report attached properties, so a page without its own value
			// yields whatever those properties inherit or default to.
			get { return Report.GetFontFamily(this); }
			set { Report.SetFontFamily(this, value); }
		}
		/// <summary>
		/// Determines whether the font family needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the font family needs to be serialized; otherwise, <b>false</b>.
		/// </returns>
		private bool ShouldSerializeFontFamily()
		{
			// Only a locally set value counts, so inherited fonts are not written out when the
			// page is serialized.
			return ReadLocalValue(Report.FontFamilyProperty) != DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Gets or sets the size of the font used when rendering the element's content.
		/// </summary>
		public double FontSize
		{
			get { return Report.GetFontSize(this); }
			set { Report.SetFontSize(this, value); }
		}
		/// <summary>
		/// Determines whether the font size needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the font size needs to be serialized; otherwise, <b>false</b>.
		/// </returns>
		private bool ShouldSerializeFontSize()
		{
			return ReadLocalValue(Report.FontSizeProperty) != DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Gets or sets the thickness of the font used when rendering the element's content.
		/// </summary>
		public FontWeight FontWeight
		{
			get { return Report.GetFontWeight(this); }
			set { Report.SetFontWeight(this, value); }
		}
		/// <summary>
		/// Determines whether the font weight needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the font weight needs to be serialized; otherwise, <b>false</b>.
		/// </returns>
		private bool ShouldSerializeFontWeight()
		{
			return ReadLocalValue(Report.FontWeightProperty) != DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Gets or sets the slanting of the font used when rendering the element's content.
		/// </summary>
		public FontStyle FontStyle
		{
			get { return Report.GetFontStyle(this); }
			set { Report.SetFontStyle(this, value); }
		}
		/// <summary>
		/// Determines whether the font style needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the font style needs to be serialized; otherwise, <b>false</b>.
		/// </returns>
		private bool ShouldSerializeFontStyle()
		{
			return ReadLocalValue(Report.FontStyleProperty) != DependencyProperty.UnsetValue;
		}

		#endregion Fonts

		#region MeasureUnit

		/// <summary>
		/// Gets or sets the unit of measurment used when printing the element's content.
		/// </summary>
		public GraphicsUnit MeasureUnit
		{
			// The measure unit uses the same attached property storage as the fonts, so the same
			// local-value rule decides serialization.
			get { return Report.GetMeasureUnit(this); }
			set { Report.SetMeasureUnit(this, value); }
		}
		/// <summary>
		/// Determines whether the measure unit needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the measure unit needs to be serialized; otherwise, <b>false</b>.
		/// </returns>
		private bool ShouldSerializeMeasureUnit()
		{
			return ReadLocalValue(Report.MeasureUnitProperty) != DependencyProperty.UnsetValue;
		}

		#endregion MeasureUnit

		/// <summary>
		/// Gets or sets the page orientation. 
		/// </summary>
		public PageOrientation? PageOrientation
		{
			// Null means the page sets no orientation of its own.
			get { return (PageOrientation?)GetValue(PageOrientationProperty); }
			set { SetValue(PageOrientationProperty, value); }
		}
		/// <summary>
		/// Held in a static field so the owner type exists before the registration below, which
		/// relies on declaration order during static initialization.
		/// </summary>
		private static readonly Type _pageDependencyOwner = typeof(Page);
		/// <summary>
		/// Identifies the PageOrientation dependency property.
		/// </summary>
		public static readonly DependencyProperty PageOrientationProperty
			= DependencyProperty.Register("PageOrientation", typeof(PageOrientation?),
				_pageDependencyOwner, new PropertyMetadata(null /* default */));
	}
}
