<%@ Page Language="C#" %>
<%@ Register TagPrefix="ixu" Namespace="IxvoTran.UI.WebForms" Assembly="IxvoTran.UI.WebForms" %>
<script runat="server">
    // The Window (its bounds go to the client through RectangleFConverter), the TimePicker and
    // the ColorEditor read IxvoTran.UI.WebForms's hidden StringPool when they render; its resource
    // is absent, so this page stops there. The client scripts are pointed at the site as on UI.aspx.
    protected void ScriptManager1_ResolveScriptReference(object sender, ScriptReferenceEventArgs e)
    {
        if (e.Script.Assembly == typeof(IxvoTran.UI.WebForms.Button).Assembly.FullName)
            e.Script.Path = "~/Scripts/" + e.Script.Name;
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Window, TimePicker, ColorEditor</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" OnResolveScriptReference="ScriptManager1_ResolveScriptReference" />
        <ixu:WindowHost ID="windowHost" runat="server" Width="400px" Height="200px">
            <Windows>
                <ixu:Window ID="notes" runat="server" Title="Notes" Width="200px" Height="120px">
                    <Template>a window of notes</Template>
                </ixu:Window>
            </Windows>
        </ixu:WindowHost>
        <ixu:TimePicker ID="timePicker" runat="server" />
        <ixu:ColorEditor ID="colorEditor" runat="server" />
    </form>
</body>
</html>
