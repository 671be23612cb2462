using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Base class for controls that possess a panel body.
	/// </summary>
	[ParseChildren(true)]
	[PersistChildren(true)]
	[ToolboxItem(false)]
	public class WindowBase : Panel, INamingContainer
	{
		private ITemplate template;
		private string navigateUrl = string.Empty;

		public WindowBase() { }

		protected override void CreateChildControls()
		{
			// Reads the field into a local before clearing, so instantiation uses the template
			// current at this call.
			ITemplate template = this.template;
			// Clearing first keeps repeated calls, such as each Template assignment, from stacking
			// duplicate template instances.
			Controls.Clear();
			if (template != null)
			{
				template.InstantiateIn(this);
			}
			// In design mode the flag stays unset, so the designer can rebuild children again when
			// the template changes.
			if (!DesignMode)
			{
				ChildControlsCreated = true;
			}
		}
		protected override void OnDataBinding(EventArgs e)
		{
			// Child controls must exist before binding so that data-binding expressions inside the
			// template get evaluated.
			EnsureChildControls();
			base.OnDataBinding(e);
		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			RenderContent(output);
		}

		protected virtual void RenderContent(HtmlTextWriter output)
		{
			// A non-empty NavigateUrl takes precedence: the frame is rendered and any template
			// children are not rendered.
			if (!string.IsNullOrEmpty(NavigateUrl))
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
				output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvotran-floatingpanel-iframe");
				// ResolveClientUrl turns an app-relative path such as "~/page.aspx" into a URL the
				// browser can load from this page.
				output.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(NavigateUrl));
				output.AddAttribute("frameborder", "0");

				output.RenderBeginTag(HtmlTextWriterTag.Iframe);
				output.RenderEndTag();
			}
			else if (template != null)
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
				output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvotran-floatingpanel-content");
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				RenderChildren(output);
				output.RenderEndTag();
			}
			else
			{
				// With no URL and no template, declared child controls render directly with no
				// wrapper.
				RenderChildren(output);
			}
		}

		// API

		/// <summary>
		/// The control will ignore any attempts to set scroll mode to scroll bars.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(ScrollBars.None)]
		[Bindable(false)]
		public override ScrollBars ScrollBars
		{
			get
			{
				// The getter always reports None and the setter discards the value, so scrolling
				// cannot be enabled here.
				return ScrollBars.None;
			}
			set
			{
				// not implemented
			}
		}

		/// <summary>
		/// Not applicable to the <see cref="Window" />, always returns
		/// <seealso cref="ContentDirection.NotSet" />.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable(false)]
		[DefaultValue(ContentDirection.NotSet)]
		[Browsable(false)]
		public override ContentDirection Direction
		{
			get
			{
				return ContentDirection.NotSet;
			}
			set
			{ }
		}

		/// <summary>
		/// Not applicable to the <see cref="Window" />, always returns
		/// <seealso cref="string.Empty" />.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable(false)]
		[DefaultValue("")]
		[Browsable(false)]
		public override string GroupingText
		{
			get
			{
				return string.Empty;
			}
			set {}
		}

		/// <summary>
		/// Not applicable to the <see cref="Window" />, always returns
		/// <c>false</c>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue("")]
		[Browsable(false)][Bindable(false)]
		public override bool Wrap
		{
			get
			{
				return false;
			}
			set { }
		}

		/// <summary>
		/// Not applicable to the <see cref="Window" />, always returns
		/// <seealso cref="HorizontalAlign.NotSet" />.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable(false)]
		[DefaultValue("")]
		[Browsable(false)]
		public override HorizontalAlign HorizontalAlign
		{
			get
			{
				return HorizontalAlign.NotSet;
			}
			set { }
		}

		/// <summary>
		/// Not applicable to the <see cref="Window" />, always returns
		/// <seealso cref="string.Empty" />.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable(false)]
		[DefaultValue("")]
		[Browsable(false)]
		public override string DefaultButton
		{
			get
			{
				return string.Empty;
			}
			set { }
		}

		/// <summary>
		/// The template of the control.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The template of the control.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(typeof(ITemplate), "")]
		[Browsable(false)]
		[TemplateInstance(TemplateInstance.Single)]
		[TemplateContainer(typeof(WindowBase))]
		public ITemplate Template
		{
			get
			{
				return template;
			}
			set
			{
				template = value;
				// Rebuilds the children immediately, so a template assigned after initialization
				// shows without waiting for EnsureChildControls.
				CreateChildControls();
			}
		}

		/// <summary>
		/// Specifies a document to display in the control's area.
		/// </summary>
		[DefaultValue("")]
		[UrlProperty]
		[Description("Specifies the URL of the page that will be loaded in the control.")]
		[Editor(typeof(UrlEditor), typeof(UITypeEditor))]
		public string NavigateUrl
		{
			get
			{
				return navigateUrl;
			}
			set
			{
				// Null is stored as given; rendering treats null and empty alike and falls back to
				// the template.
				navigateUrl = value;
			}
		}
	}
}
