<%@ Page Language="C#" %>
<%@ Register TagPrefix="ixd" Namespace="IxvoTran.Diagramming.WebForms" Assembly="IxvoTran.Diagramming.WebForms" %>
<script runat="server">
    // A DiagramView over three shape nodes and two links. The view makes its Diagram when the page
    // creates the control, and the diagram core stops there, at its hidden StringDecoder table
    // (the Diagram type initializer), before Page_Load runs.
    protected void Page_Load(object sender, EventArgs e)
    {
        IxvoTran.Diagramming.Diagram diagram = diagramView.Diagram;
        IxvoTran.Diagramming.ShapeNode start = diagram.Factory.CreateShapeNode(10, 10, 30, 20);
        start.Text = "Start";
        IxvoTran.Diagramming.ShapeNode work = diagram.Factory.CreateShapeNode(60, 10, 30, 20);
        work.Text = "Work";
        IxvoTran.Diagramming.ShapeNode end = diagram.Factory.CreateShapeNode(110, 10, 30, 20);
        end.Text = "End";
        diagram.Factory.CreateDiagramLink(start, work);
        diagram.Factory.CreateDiagramLink(work, end);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DiagramView</title>
</head>
<body>
    <form id="form1" runat="server">
        <ixd:DiagramView ID="diagramView" runat="server" Width="400px" Height="200px" />
    </form>
</body>
</html>
