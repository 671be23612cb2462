<%@ Page Language="C#" AutoEventWireup="true" Inherits="Controls.Default" %>
<%@ Register TagPrefix="ixd" Namespace="IxvoTran.Diagramming.WebForms" Assembly="IxvoTran.Diagramming.WebForms" %>
<%-- 163's Controls sample: the controls its Default.aspx.designer.cs declares. The code-behind
     (163_Controls/src/Default.aspx.cs, built into bin/ by examples/WebFormsSamples) fills the node
     list and adds three rotated containers. The page stops when the DiagramView makes its
     Diagram, at the diagram core's hidden StringDecoder table. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Controls</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ixd:NodeListView ID="nodeList" runat="server" Width="120px" Height="300px" />
        <ixd:DiagramView ID="diagramView" runat="server" Width="500px" Height="300px" />
        <ixd:Overview ID="overview" runat="server" DiagramViewID="diagramView" Width="200px" Height="150px" />
        <ixc:ZoomControl ID="zoomer" runat="server" TargetId="diagramView" />
    </form>
</body>
</html>
