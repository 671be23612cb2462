/*
 * Builds a diagram page whose nodes carry an extra shape-type string: Page_Init registers the node
 * class and its converter with the view, and the first, non-postback load adds two nodes.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using IxvoTran.Diagramming.WebForms;


public class Default : System.Web.UI.Page
{
	protected System.Web.UI.HtmlControls.HtmlForm form1;
	protected ScriptManager scriptManager;
	protected InteractivityExtender interactivityExtender;
	protected DiagramView diagramView;

	protected void Page_Init(object sender, EventArgs e)
	{
		diagramView.RegisterItemType(typeof(MyShapeNode), "MyShapeNode", "MyShapeNode", 100);
		diagramView.RegisterConverters(new JavaScriptConverter[] { new MyShapeNodeConverter(diagramView) });
	}

	protected void Page_Load(object sender, System.EventArgs e)
	{
		diagramView.CustomNodeType = typeof(MyShapeNode);

		if (!IsPostBack)
		{
			// This node keeps the constructor default, while the second one is set to "type2".
			diagramView.Diagram.Nodes.Add(new MyShapeNode());

			MyShapeNode shapeNode = new MyShapeNode();
			shapeNode.ShapeType = "type2";
			diagramView.Diagram.Nodes.Add(shapeNode);
		}
	}
}
