<%@ Page Language="C#" AutoEventWireup="true" Inherits="Default" %>
<%@ Register TagPrefix="ixd" Namespace="IxvoTran.Diagramming.WebForms" Assembly="IxvoTran.Diagramming.WebForms" %>
<%-- 044's custom node sample: the controls its code-behind declares. The code (044_part/src:
     Default.aspx.cs, MyShapeNode and MyShapeNodeConverter, built into bin/ by
     examples/WebFormsSamples) registers MyShapeNode with its converter and adds two of them. The
     page stops when the DiagramView makes its Diagram, at the diagram core's hidden StringDecoder
     table. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Custom node</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <ixd:DiagramView ID="diagramView" runat="server" Width="500px" Height="300px" ClientSideMode="Fast" />
        <ixd:InteractivityExtender ID="interactivityExtender" runat="server" TargetControlID="diagramView" />
    </form>
</body>
</html>
