<%@ Page Language="C#" %>
<%@ Import Namespace="IxvoTran.Gauges" %>
<%@ Register TagPrefix="ixg" Namespace="IxvoTran.Gauges.WebForms" Assembly="IxvoTran.Gauges.WebForms" %>
<script runat="server">
    // An oval and a linear gauge, each with a scale from 0 to 100 and a pointer whose value the
    // page sets. The controls render their gauges as JSON for their client script
    // (IxvoTran.Gauges.js, absent here), which draws them in the browser.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;
        OvalScale ovalScale = new OvalScale { MinValue = 0, MaxValue = 100 };
        ovalScale.Pointers.Add(new Pointer { Value = 42 });
        oval.Scales.Add(ovalScale);
        LinearScale linearScale = new LinearScale { MinValue = 0, MaxValue = 100 };
        linearScale.Pointers.Add(new Pointer { Value = 70 });
        linear.Scales.Add(linearScale);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Gauges</title>
</head>
<body>
    <form id="form1" runat="server">
        <ixg:OvalGauge ID="oval" runat="server" Width="200px" Height="200px" />
        <ixg:LinearGauge ID="linear" runat="server" Width="280px" Height="100px" />
    </form>
</body>
</html>
