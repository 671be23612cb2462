using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

/// <summary>
/// Defines an object that extends design-time support for a report.
/// </summary>
internal class ReportSectionDesigner : HeaderFooterDesigner
{
	///
	public override void Initialize(IComponent component)
	{
		// The base designer must initialize first, because the header and footer verbs it adds are
		// removed next.
		base.Initialize(component);

		// remove certain actions that apply only to sections
		Verbs.Remove(HeaderVerb);
		Verbs.Remove(FooterVerb);
	}

	protected override void PreFilterProperties(IDictionary properties)
	{
		// The base filtering runs first; the removals below hide page layout, paging and printing
		// properties from the property grid for this designer.
		base.PreFilterProperties(properties);

		properties.Remove("Height");
		properties.Remove("HtmlAttributes");
		properties.Remove("KeepTogether");

		properties.Remove("PaperHeight");
		properties.Remove("PaperWidth");
		properties.Remove("PrintableAreaHeight");

		properties.Remove("PrintPageOnSinglePage");
		properties.Remove("PrintHorizontalPageCount");
		properties.Remove("PrintVerticalPageCount");

		properties.Remove("Pager");
	}
}
