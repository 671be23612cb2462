<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WebForms examples</title>
</head>
<body>
    <h1>WebForms examples</h1>
    <p>One page per control, served by fastcgi-mono-server4 behind nginx (<code>./serve</code>).</p>
    <ul>
        <li><a href="ZoomControl.aspx">ZoomControl</a> (IxvoTran.Common.WebForms)</li>
        <li><a href="Map.aspx">MapView</a> (IxvoTran.Mapping.WebForms)</li>
        <li><a href="UI.aspx">Buttons, menu, tab control, calendar and the other UI controls</a>, <a href="UIHidden.aspx">window, time picker, color editor</a> (IxvoTran.UI.WebForms)</li>
        <li><a href="Diagram.aspx">DiagramView</a> (IxvoTran.Diagramming.WebForms; stops at the diagram core's hidden table)</li>
        <li><a href="Controls/Default.aspx">Controls sample</a>, <a href="CustomNode/Default.aspx">custom node sample</a> (IxvoTran.Diagramming.WebForms; stop at the diagram core's hidden table)</li>
        <li><a href="Chart.aspx">LineChart</a> (IxvoTran.Charting.WebForms)</li>
        <li><a href="Gauge.aspx">OvalGauge, LinearGauge</a> (IxvoTran.Gauges.WebForms)</li>
        <li><a href="Scheduling.aspx">Calendar</a> (IxvoTran.Scheduling.WebForms; stops at its hidden string table)</li>
    </ul>
</body>
</html>
