/*
 * Renders a slider as an HTML table and attaches a client-side slider component to it. The outer
 * table holds a label or empty side cells, a track div with a handle div inside, and, in the
 * horizontal layout, a hidden input. OnPreRender caches the page's ScriptManager, and Render later
 * uses it to register this control's script descriptors. GetScriptDescriptors passes the range,
 * step and orientation to the client component, and GetScriptReferences supplies its embedded
 * script. Every inner element id is ClientID plus a suffix, so client script can find the parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Keeps the control out of the designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	class PaletteSlider : PaletteModifier
	{
		/// <summary>
		/// Empty defaults for label and itemKey match DefaultValue and keep ToLower in the
		/// horizontal layout from running on null.
		/// </summary>
		private string label = "";
		private int minimum;
		private Orientation orientation;
		private string controlClass;
		private ScriptManager sm;
		private int smallStep = 1;
		/// <summary>
		/// With the defaults the range is 0 to 255 with a step of 1.
		/// </summary>
		private int maximum = 255;
		private string itemKey = "";

		/// <summary>
		/// The outer tag is a table, so RenderContents only writes the tr rows inside it.
		/// </summary>
		public PaletteSlider() : base(HtmlTextWriterTag.Table)
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor so the outer tag stays a table.
		/// </summary>
		public PaletteSlider(int min, int max, int small, string controlClass) : this()
		{
			this.minimum = min;
			this.maximum = max;
			this.smallStep = small;
			this.controlClass = controlClass;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// Captured before Render, which needs it to register script descriptors.
			this.sm = ScriptManager.GetCurrent(this.Page);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.RenderContents(writer);

			// Attributes added here attach to the next begin tag, which is the outer table that
			// base.Render writes.
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "2");
			// The class chosen here must match the row layout that RenderContents picks from the
			// same Orientation.
			if (this.Orientation == Orientation.Horizontal)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Sidebar_HSlider");
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Sidebar_VSlider");
			}

			base.Render(writer);

			// Skipped in the designer, where no live page or ScriptManager is available.
			if (!DesignMode)
			{
				this.sm.RegisterScriptDescriptors(this);
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (this.Orientation == Orientation.Horizontal)
				RenderHSlider(writer);
			else
				RenderVSlider(writer);
		}

		private void RenderVSlider(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			// An empty side cell; the vertical layout shows no label text.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_LToption");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();

			// slider td
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// controlClass is set only through the four-argument constructor.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, this.controlClass);
			// For example, ClientID "ctl00_S1" gives the id "ctl00_S1_Main".
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Main", this.ClientID));
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "position:relative");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();

			// slider html
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_Style01");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Slider", this.ClientID));
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "position:relative");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// handle
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Handle", this.ClientID));
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Handle_Style01");
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "position:relative");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
			// end slider html

			writer.RenderEndTag();

			writer.RenderEndTag();

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_LToption");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		private void RenderHSlider(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			// label td
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_LToption");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			// The label is HTML-encoded, so markup in it shows as text.
			writer.WriteEncodedText(this.Label);
			writer.RenderEndTag();
			writer.RenderEndTag();

			// slider td
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_VContainer");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// The lowercased item key becomes a second class, so "Hue" gives "WFE_Slider_Container
			// hue".
			writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("WFE_Slider_Container {0}", this.itemKey.ToLower()));
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Main", this.ClientID));
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();

			// slider html
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Slider", this.ClientID));
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_Style01");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// handle
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Handle_Style01");
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "position:relative");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Handle", this.ClientID));
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
			// end slider html

			writer.RenderEndTag();

			writer.RenderEndTag();

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "WFE_Slider_Value");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// This input is hidden and shows nothing; its id and its key-based class (for example
			// "hue_Value") let script and styles find it.
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "display:none");
			writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_value", this.ClientID));
			writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("{0}_Value", this.itemKey.ToLower()));
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();

			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		public override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			// The client type name together with ClientID binds the client component to the outer
			// table element.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor(
				"IxvoTran.WebFormsEditor.WFE_Slider", this.ClientID);

			descriptor.AddProperty("minimum", this.minimum);
			descriptor.AddProperty("maximum", this.maximum);
			descriptor.AddProperty("smallStep", this.smallStep);
			descriptor.AddProperty("orientation", this.orientation);

			// Because this is an iterator, the descriptor is built only when the ScriptManager
			// enumerates the result.
			yield return descriptor;
		}

		public override IEnumerable<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> scripts = new List<ScriptReference>();
			// The script is an embedded resource loaded from the assembly that defines this
			// control.
			ScriptReference reference = new ScriptReference(
				"IxvoTran.WebFormsEditor.WFE_Slider.js", this.GetType().Assembly.FullName);
			scripts.Add(reference);

			return scripts;
		}

		public int Minimum
		{
			get { return this.minimum; }
			set { this.minimum = value; }
		}

		public int Maximum
		{
			get { return this.maximum; }
			set { this.maximum = value; }
		}

		public int Value
		{
			get { return this.smallStep; }
			set { this.smallStep = value; }
		}

		public Orientation Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		[DefaultValue("")]
		public string Label
		{
			get { return this.label; }
			set { this.label = value; }
		}

		/// <summary>
		/// Internal only; it supplies the lowercased class names used in the horizontal layout.
		/// </summary>
		internal string ItemKey
		{
			get { return this.itemKey; }
			set { this.itemKey = value; }
		}
	}
}
