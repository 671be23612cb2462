<%@ Page Language="C#" %>
<%@ Register TagPrefix="ixm" Namespace="IxvoTran.Mapping.WebForms" Assembly="IxvoTran.Mapping.WebForms" %>
<script runat="server">
    // The WebForms MapView with three layers from the shapefiles in App_Data (regions, rivers,
    // towns; the same files as examples/WinFormsMapping/data). GenerateImages draws each layer's
    // tiles into the site's images/ folder, and the control's data-params name their URLs.
    protected void Page_Load(object sender, EventArgs e)
    {
        string data = Server.MapPath("~/App_Data/");
        map.LoadFromFile(data + "regions.shp", true, "NAME");
        map.BaseMap.AssignColors();
        foreach (string name in new string[] { "rivers", "towns" })
        {
            IxvoTran.Mapping.WebForms.MapLayer layer = new IxvoTran.Mapping.WebForms.MapLayer();
            layer.LoadFromFile(data + name + ".shp", true, "NAME");
            map.Layers.Add(layer);
        }
        map.GenerateImages();
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>MapView</title>
</head>
<body>
    <form id="form1" runat="server">
        <ixm:MapView ID="map" runat="server" Width="400px" Height="260px" MaxImageSize="200, 130"
            MinZoomFactor="100" MaxZoomFactor="150" />
    </form>
</body>
</html>
