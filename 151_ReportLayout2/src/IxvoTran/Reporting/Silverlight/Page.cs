using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using ReportLayout2;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Represents a page within a report.
	/// </summary>
	[Description("Represents a page within a report.")]
	public class Page : ItemWithSections
	{
		/// <summary>
		/// Shared owner type for the dependency property registrations of this class.
		/// </summary>
		private static readonly Type type_ = typeof(Page);
		/// <summary>
		/// Identifies the PageOrientation dependency property.
		/// </summary>
		public static readonly DependencyProperty PageOrientationProperty =
			DependencyProperty.Register(
				"PageOrientation",
				typeof(PageOrientation?),
				type_,
				new PropertyMetadata((PageOrientation?)null));


		public Page()
			: base()
		{
		}


		/// <summary>
		/// Copy constructor used by CopyForRender; carries the render filter and the locally set
		/// fonts and measure unit over to the render copy.
		/// </summary>
		internal Page(Page source)
			: base(source)
		{
			this.renderFilter = source.renderFilter;
			this.FontFamily = source.FontFamily;
			this.FontSize = source.FontSize;
			this.FontWeight = source.FontWeight;
			this.FontStyle = source.FontStyle;
			this.MeasureUnit = source.MeasureUnit;
		}


		/// <summary>
		/// Draws the page background and border sized to the bounds; a render filter, when set, may
		/// replace the element or cancel drawing.
		/// </summary>
		internal override void Render(Rect bounds, RenderState renderState)
		{
			Border page = new Border();
			page.Background = this.Background;
			page.Width = bounds.Width;
			page.Height = bounds.Height;
			page.BorderBrush = this.BorderBrush;
			page.BorderThickness = this.BorderThickness;
			Border container = page;

			bool render = true;
			// The filter receives the border and may hand back a different element through temp,
			// which is what gets rendered.
			UIElement temp = container;
			if (this.renderFilter != null)
				render = this.renderFilter.OnPageCreated(this, temp, BoundsCalculator.Size(bounds), out temp);

			// When the filter returns false, nothing is drawn for this page.
			if (render)
				renderState.RenderTarget.Render(temp, bounds.Left, bounds.Top);
		}


		/// <summary>
		/// Builds a render copy of the page and its items inside a new state frame, so page-level
		/// settings reach only this page's descendants.
		/// </summary>
		internal override ReportItem CopyForRender(FrameStack state)
		{
			Page newPage = new Page(this);

			state.PushFrame();
			// Only locally set values are pushed into the frame; inherited or default values leave
			// the frame's outer settings in effect.
			if (this.ReadLocalValue(DataContextProperty) != DependencyProperty.UnsetValue)
				state.DataContext = this.DataContext;
			if (this.ReadLocalValue(Report.FontFamilyProperty) != DependencyProperty.UnsetValue)
				state.FontFamily = this.FontFamily;
			if (this.ReadLocalValue(Report.FontSizeProperty) != DependencyProperty.UnsetValue)
				state.FontSize = this.FontSize;
			if (this.ReadLocalValue(Report.FontStyleProperty) != DependencyProperty.UnsetValue)
				state.FontStyle = this.FontStyle;
			if (this.ReadLocalValue(Report.FontWeightProperty) != DependencyProperty.UnsetValue)
				state.FontWeight = this.FontWeight;

			// Sections are prepared with the frame already set up, before items are copied, so
			// they see the page's data context and fonts.
			newPage.PrepareSections(state);
			// A null Items collection yields a page with no items rather than an error.
			if (this.Items != null)
				foreach (ReportItem item in this.Items)
					newPage.Items.Add(item.CopyForRender(state));

			EvaluateSections(newPage, state);
			// Must pair with the PushFrame above; otherwise the page's settings leak into later
			// pages.
			state.PopFrame();

			return newPage;
		}


		/// <summary>
		/// Pages are laid out only through this entry point, which takes margins and the expected
		/// orientation.
		/// </summary>
		internal LayoutNode CreatePageLayout(LayoutNode parent, Thickness margins, PageOrientation expectedOrientation)
		{
			PageNode node = new PageNode(this, parent, margins, expectedOrientation);
			ExportRecursive(node);
			return node;
		}


		/// <summary>
		/// A page is never laid out as an ordinary child item; CreatePageLayout must be used
		/// instead.
		/// </summary>
		internal override LayoutNode CreateLayout(LayoutNode parent)
		{
			throw new InvalidOperationException(Strings.GetString("PageItem_NoIterate"));
		}


		/// <summary>
		/// Gets or sets the name of the font family of the text considering the page unless another value is declared in the given descendant.
		/// </summary>
		/// <value>A System.Windows.Media.FontFamily containing the name of the preferred font family. The default value is null.</value>
		public FontFamily FontFamily
		{
			get { return Report.GetFontFamily(this); }
			set { Report.SetFontFamily(this, value); }
		}


		/// <summary>
		/// Serialized only when set locally on the page, so inherited fonts are not written out.
		/// </summary>
		private bool ShouldSerializeFontFamily()
		{
			return this.ReadLocalValue(Report.FontFamilyProperty) != DependencyProperty.UnsetValue;
		}


		/// <summary>
		/// Gets or sets the font size of the text, whether it is rendered as variable data or text, considering the page unless another value is declared in the given descendant.
		/// </summary>
		public double FontSize
		{
			get { return Report.GetFontSize(this); }
			set { Report.SetFontSize(this, value); }
		}


		private bool ShouldSerializeFontSize()
		{
			return this.ReadLocalValue(Report.FontSizeProperty) != DependencyProperty.UnsetValue;
		}


		/// <summary>
		/// Gets or sets the weight of the font, whether it is for rendering variable data or text, considering the page unless another value is declared in the given descendant.
		/// </summary>
		public FontWeight FontWeight
		{
			get { return Report.GetFontWeight(this); }
			set { Report.SetFontWeight(this, value); }
		}


		private bool ShouldSerializeFontWeight()
		{
			return this.ReadLocalValue(Report.FontWeightProperty) != DependencyProperty.UnsetValue;
		}


		/// <summary>
		/// Gets or sets the style of the font, whether it is for rendering variable data or text, considering the page unless another value is declared in the given descendant.
		/// </summary>
		public FontStyle FontStyle
		{
			get { return Report.GetFontStyle(this); }
			set { Report.SetFontStyle(this, value); }
		}


		private bool ShouldSerializeFontStyle()
		{
			return this.ReadLocalValue(Report.FontStyleProperty) != DependencyProperty.UnsetValue;
		}
		
		
		/// <summary>
		/// Gets or sets the measure unit for the page and the elements it hosts.
		/// </summary>
		public GraphicsUnit MeasureUnit
		{
			get { return Report.GetMeasureUnit(this); }
			set { Report.SetMeasureUnit(this, value); }
		}


		/// <summary>
		/// Serialized only when set locally, matching the font properties.
		/// </summary>
		private bool ShouldSerializeMeasureUnit()
		{
			return this.ReadLocalValue(Report.MeasureUnitProperty) != DependencyProperty.UnsetValue;
		}


		/// <summary>
		/// Gets or sets the orientation of the page.
		/// </summary>
		/// <value>A value of the PageOrientation enumeration that represents the orientation of the page. The default value is null.</value>
		public PageOrientation? PageOrientation
		{
			get { return (PageOrientation?)GetValue(PageOrientationProperty); }
			set { SetValue(PageOrientationProperty, value); }
		}
	}
}
