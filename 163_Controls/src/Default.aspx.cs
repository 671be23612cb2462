/*
 * On the first request only, fills a node list with four shape prototypes, places three container
 * nodes rotated 270 degrees to show caption alignment, and switches the diagram view to adding
 * container nodes. Postbacks skip all of this.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using IxvoTran.Diagramming.WebForms;
using IxvoTran.Diagramming;

namespace Controls
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
		// add node prototypes to the NodeList control
                string[] nodeNames = { "Actor", "RoundRect", "Triangle", "Decision" };
		// Four prototypes result, one per entry, in array order.
		for (int i = 0; i < nodeNames.Length; i++)
                {
                    ShapeNode shapeNode = new ShapeNode();
                    shapeNode.Text = nodeNames[i];
                    // Each name serves both as the shape id passed to Shape.FromId and as the key
                    // given to AddNode.
                    shapeNode.Shape = Shape.FromId(nodeNames[i]);    
                                     
                    nodeList.AddNode(shapeNode, nodeNames[i]);         
                }   
        
		// add text rotation sample to the diagram
		Diagram diagram = diagramView.Diagram;
                        
                ContainerNode node = diagram.Factory.CreateContainerNode(10, 30, 50, 30);
                node.CaptionFormat = new StringFormat { Alignment = StringAlignment.Near };
                node.Caption = "left";
                // All three nodes share the 270 angle and differ only in caption alignment (Near,
                // Center, Far), so their text placement can be compared side by side.
                node.RotationAngle = 270;

                node = diagram.Factory.CreateContainerNode(70, 30, 50, 30);
                node.CaptionFormat = new StringFormat { Alignment = StringAlignment.Center };
                node.Caption = "center";
                node.RotationAngle = 270;

                node = diagram.Factory.CreateContainerNode(40, 90, 50, 30);
                node.CaptionFormat = new StringFormat { Alignment = StringAlignment.Far };
                node.Caption = "right";
                node.RotationAngle = 270;

                diagramView.Behavior = Behavior.AddContainerNode;
            }
        }
    }
}
