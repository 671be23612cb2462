/*
 * A RectDesigner whose verb list, after base initialization, no longer holds the DesignBorder
 * verb.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
	internal class EllipseDesigner : RectDesigner
	{
		public EllipseDesigner()
		{
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

			foreach (System.ComponentModel.Design.DesignerVerb v in this.Verbs)
			{
				if (v.CommandID == MenuCommands.DesignBorder)
				{
					this.Verbs.Remove(v);
					// Leaving at once avoids enumerating a collection that was just modified.
					break;
				}
			}
		}
	}
}
