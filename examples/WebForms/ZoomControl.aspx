<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            zoomer.SetZoomFactor(130);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>ZoomControl</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ixc:ZoomControl ID="zoomer" runat="server" TargetId="target" ZoomStep="10" TickPosition="Both" />
        <div id="target">zoom target</div>
        <p>Zoom factor on the server: <%= zoomer.ZoomFactor %></p>
        <input type="submit" value="Post back" />
    </form>
</body>
</html>
