/*
 * A web control that registers itself with the page's ScriptManager during PreRender. By default
 * it supplies empty lists of script descriptors and references, and derived controls can override
 * them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace IxvoTran.UI.WebForms
{
	[ToolboxItem(false)]
	internal class PaletteModifier : WebControl, IScriptControl
	{
		public PaletteModifier(HtmlTextWriterTag tag)
			: base(tag)
		{
		}

		public virtual IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			return new List<ScriptDescriptor>();
		}

		public virtual IEnumerable<ScriptReference> GetScriptReferences()
		{
			return new List<ScriptReference>();
		}

		ScriptManager sm;
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// Find the Script Manager in this Page

			sm = ScriptManager.GetCurrent(Page);
			// A page that uses this control must contain a ScriptManager, or rendering fails here.
			if (sm == null)
                throw new HttpException(Resources.NoScriptManagerError);

			// Register our control with it

			sm.RegisterScriptControl<PaletteModifier>(this);
		}
	}
}
