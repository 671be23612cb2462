/*
 * Defines a page header or footer section: an item container with one extra persisted flag,
 * ShouldRepeatOnNewPage, and its own run-time copy. SaveProperties and LoadProperties each let the
 * base container handle its own properties first, then write or read the flag as a child element
 * of the same container element. Run builds the copy that is used at run time by copying the
 * section, running each child item against the report and then sorting the copied items.
 */
using System.ComponentModel;
using System.Xml;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a header or a footer of a <see cref="Page"/>.
	/// </summary>
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Prevent)]
	[ToolboxItem(false)]
	[Designer("IxvoTran.Reporting.Design.PageSectionDesigner, IxvoTran.Reporting.Design")]
	public class PageSection : ItemContainer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PageSection"/> class.
		/// </summary>
		public PageSection()
		{
		}

		internal PageSection(PageSection other)
			: base(other)
		{
		}

		#region Internal and Private

		internal override void SaveProperties(XmlElement containerElem, XmlSerializationContext context)
		{
			base.SaveProperties(containerElem, context);

			// The flag is written only when it differs from its default and its value can be read,
			// so a default value leaves no element in the XML.
			if (Utilities2.ShouldSerializeProperty(this, "ShouldRepeatOnNewPage"))
			{
				bool shouldRepeatOnNewPage;
				if (Utilities2.TryGetPropertyValue<bool>(this, "ShouldRepeatOnNewPage", out shouldRepeatOnNewPage))
					context.WriteBool(shouldRepeatOnNewPage, "ShouldRepeatOnNewPage", containerElem);
			}
		}

		internal override void LoadProperties(XmlElement containerElem, XmlSerializationContext context)
		{
			base.LoadProperties(containerElem, context);

			// shouldRepeatOnNewPage
			if (Utilities2.SelectSingleElement(containerElem, "ShouldRepeatOnNewPage") != null)
			{
				// The flag is read only when its element is present; otherwise the property keeps
				// whatever value it already has.
				bool shouldRepeatOnNewPage = context.ReadBool("ShouldRepeatOnNewPage", containerElem);
				Utilities2.TrySetPropertyValue<bool>(this, "ShouldRepeatOnNewPage", shouldRepeatOnNewPage);
			}
		}


		internal override ReportItem Run(Report parent)
		{
			// The copy constructor does not add the run copies of the children, so each item's Run
			// result is added to the clone here.
			PageSection clone = new PageSection(this);
			foreach (ReportItem item in Items)
				clone.Items.Add(item.Run(parent));

			// Sorting runs after every child has been added, so the order covers the whole copied
			// list.
			clone.SortItems();

			return clone;
		}
		#endregion
	}
}
