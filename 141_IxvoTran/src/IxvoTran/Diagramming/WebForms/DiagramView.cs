using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// The WebForms diagram control: a page control that holds a <see cref="Diagram"/> and
	/// hands it to the browser in the format its <see cref="ClientSideMode"/> names.
	/// </summary>
	/// <remarks>
	/// Written from its callers in the built part of 141 (the item converters read Diagram and
	/// ClientSideMode); the adapters that render the view and load the client's edits back
	/// (DiagramCallbackHandler, DiagramWebAdapter) and the converters of the view and its items
	/// call members of the diagram core that its GDI+ build doesn't hold, and stay out.
	/// </remarks>
	[ToolboxData("<{0}:DiagramView runat=server></{0}:DiagramView>")]
	public class DiagramView : WebControl
	{
		/// <summary>
		/// Initializes a new view with an empty diagram.
		/// </summary>
		public DiagramView()
		{
			diagram = new Diagram();
		}

		/// <summary>
		/// Gets or sets the diagram the view shows.
		/// </summary>
		[Browsable(false)]
		public Diagram Diagram
		{
			get { return diagram; }
			set { diagram = value; }
		}

		/// <summary>
		/// Gets or sets how the diagram runs in the browser.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(ClientSideMode), "Canvas")]
		public ClientSideMode ClientSideMode
		{
			get
			{
				object mode = ViewState["ClientSideMode"];
				return mode == null ? ClientSideMode.Canvas : (ClientSideMode)mode;
			}
			set { ViewState["ClientSideMode"] = value; }
		}

		private Diagram diagram;
	}
}
