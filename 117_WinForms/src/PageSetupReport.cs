/*
 * Adds page margins and paper size to a report. Each value is written to XML only when it differs
 * from its static default. On load, each value is read only when its element exists, so a missing
 * element leaves the constructor's default in place. Save and Load each finish by calling the base
 * report's method.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel;
using IxvoTran.Reporting;

internal class PageSetupReport : Report
{
	public PageSetupReport()
	{
		PageMargins = Default_PageMargins.Clone();
		PaperSize = Default_PaperSize;
	}

	protected override void Save(XmlElement where, XmlSerializationContext xsc)
	{
		if (ShouldSerializePageMargins())
			xsc.WriteMargins(PageMargins, StringResources.GetString(37111), where);
		if (ShouldSerializePaperSize())
			xsc.WriteSizeF(PaperSize, StringResources.GetString(37643), where);

		base.Save(where, xsc);
	}

	protected override void Load(XmlElement from, XmlSerializationContext xsc)
	{
		if (from.SelectSingleNode(StringResources.GetString(37651)) != null)
			PageMargins = xsc.ReadMargins(StringResources.GetString(37651), from);
		if (from.SelectSingleNode(StringResources.GetString(38344)) != null)
			PaperSize = xsc.ReadSizeF(StringResources.GetString(38344), from);

		base.Load(from, xsc);
	}

	[Category("Layout")]
	[Description("The margins of the printed report pages, in millimeters.")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public Margins PageMargins { get; set; }
	/// <summary>
	/// The ShouldSerialize and Reset pairs follow the component-model naming pattern that the
	/// property grid finds by name; Save also calls the ShouldSerialize methods directly.
	/// </summary>
	private bool ShouldSerializePageMargins()
	{
		return ! Default_PageMargins.Equals(PageMargins);
	}
	private void ResetPageMargins()
	{
		// Like the constructor, this assigns a clone rather than the static default object that
		// ShouldSerializePageMargins compares against.
		PageMargins = Default_PageMargins.Clone();
	}
	static Margins Default_PageMargins = new Margins(20.0f);

	[Category("Layout")]
	[Description("The size of the printed report pages.")]
	public SizeF PaperSize { get; set; }
	private bool ShouldSerializePaperSize()
	{
		return ! Default_PaperSize.Equals(PaperSize);
	}
	private void ResetPaperSize()
	{
		PaperSize = Default_PaperSize;
	}
	static SizeF Default_PaperSize = new SizeF(210, 297);
}
