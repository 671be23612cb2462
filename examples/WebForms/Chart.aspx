<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.ObjectModel" %>
<%@ Import Namespace="IxvoTran.Charting" %>
<%@ Register TagPrefix="ixc" Namespace="IxvoTran.Charting.WebForms" Assembly="IxvoTran.Charting.WebForms" %>
<script runat="server">
    // The WebForms LineChart with a line series (monthly sales) and, on the same plot, a bar series
    // (units) drawn by a BarRenderer. The control renders its chart model as JSON for its client
    // script (Scripts/IxvoTran.Charting.js, absent here), which draws the chart in the browser.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;
        string[] months = { "Jan", "Feb", "Mar", "Apr" };
        chart.Series = new ObservableCollection<Series>
        {
            new Series2D(new double[] { 1, 2, 3, 4 }, new double[] { 3, 5, 4, 7 }, months) { Title = "Sales" }
        };
        chart.Plot.SeriesRenderers.Add(new BarRenderer(new ObservableCollection<Series>
        {
            new BarSeries(new double[] { 2, 4, 1, 6 }, null, months) { Title = "Units" }
        }));
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Chart</title>
</head>
<body>
    <form id="form1" runat="server">
        <ixc:LineChart ID="chart" runat="server" Width="400px" Height="300px" Title="Sales and units" />
    </form>
</body>
</html>
