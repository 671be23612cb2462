/*
 * Designs a data range variant that drops the header and footer verbs. It hides the binding,
 * splitting, repeat, alternating-style, header and footer properties from the property grid.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;

namespace IxvoTran.Reporting.Design
{
	class SideBySideContainerDesigner : DataRangeDesigner
	{
		public SideBySideContainerDesigner() : base()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);

			// Removed after base.Initialize, which is where the hidden verbs are added.
			Verbs.Remove (HeaderVerb);
			Verbs.Remove (FooterVerb);
		}

		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties (properties);

			properties.Remove("AllowSplit");
			properties.Remove("AlternatingBackground");
			properties.Remove("AlternatingBorder");
			properties.Remove("ArrangeByX");
			properties.Remove("DataMember");
			properties.Remove("DataSource");
			properties.Remove("Header");
			properties.Remove("Footer");
			properties.Remove("MasterDetailRelation");
			properties.Remove("Repeat");
		}
	}
}
