using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming.WebForms;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

public class DiagramWebFormsTests : IClassFixture<WebFormsHost>
{
    readonly WebFormsHost host;

    public DiagramWebFormsTests(WebFormsHost host)
    {
        this.host = host;
    }

    [Fact]
    public void DiagramPageStopsAtTheCoresHiddenTable()
    {
        WebException e = Assert.Throws<WebException>(() => host.Get("Diagram.aspx"));
        using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
            Assert.Contains("StringDecoder+StringTable..cctor", reader.ReadToEnd());
    }

    // 163's Controls sample and 044's custom node sample: their views make their Diagram when the
    // page builds its controls, and stop there too.
    [Theory]
    [InlineData("Controls/Default.aspx")]
    [InlineData("CustomNode/Default.aspx")]
    public void SamplePagesStopAtTheCoresHiddenTable(string page)
    {
        WebException e = Assert.Throws<WebException>(() => host.Get(page));
        using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
            Assert.Contains("StringDecoder+StringTable..cctor", reader.ReadToEnd());
    }

    // A node the core can make without a diagram goes to the client as its converter writes it
    // (keys read from 141's hidden table are numbers; the free-form node's own keys are plain).
    [Fact]
    public void FreeFormNodesBecomeTheirClientJson()
    {
        IxvoTran.Diagramming.FreeFormNode node = new IxvoTran.Diagramming.FreeFormNode();
        node.Points.Add(new PointF(1, 2));
        node.Points.Add(new PointF(3, 4.5f));
        node.Points.Add(new PointF(0, 4.5f));

        IDictionary<string, object> json = new FreeFormNodeConverter(null).Serialize(node, new JavaScriptSerializer());
        Assert.Equal("1,2 3,4.5 0,4.5", json["Points"]);
        Assert.Equal(false, json["Closed"]);
        Assert.Equal("IxvoTran.Diagramming.FreeFormNode", json["__type"]);
    }

    // A lane header without a title is written with a null title and read back.
    [Fact]
    public void LaneHeadersWithoutATitleReadBack()
    {
        Dictionary<string, object> json = new Dictionary<string, object> { { "width", 20 }, { "title", null } };
        IxvoTran.Diagramming.Lanes.Header header = (IxvoTran.Diagramming.Lanes.Header)new LaneHeaderConverter().Deserialize(
            json, typeof(IxvoTran.Diagramming.Lanes.Header), new JavaScriptSerializer());
        Assert.Equal(20f, header.Width);
    }

    // The converters are called as the view's serializer calls them; their dictionaries are
    // written with a plain serializer (under Mono a serializer holding a converter that also
    // claims IDictionary<string, object>, as BrushConverter registers ColorStopConverter, hands
    // it the dictionaries again).
    [Fact]
    public void BrushesAndPensBecomeTheirClientJson()
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        JavaScriptSerializer text = new JavaScriptSerializer();
        BrushConverter brushes = new BrushConverter();

        IDictionary<string, object> solid = brushes.Serialize(new SolidBrush(Color.FromArgb(128, 255, 0, 0)), serializer);
        Assert.Equal("{\"Type\":\"Solid\",\"Color\":\"rgba(255,0,0,0.502)\"}", text.Serialize(solid));
        Assert.Equal(Color.FromArgb(128, 255, 0, 0), ((SolidBrush)brushes.Deserialize(solid, typeof(Brush), serializer)).Color);

        IDictionary<string, object> linear = brushes.Serialize(new LinearGradientBrush(Color.White, Color.FromArgb(0, 0, 255), 90), serializer);
        Assert.Equal("#ffffff", linear["Color1"]);
        Assert.Equal("#0000ff", linear["Color2"]);
        LinearGradientBrush back = (LinearGradientBrush)brushes.Deserialize(
            text.Deserialize<Dictionary<string, object>>(text.Serialize(linear)), typeof(Brush), serializer);
        Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), back.LinearColors[1].ToArgb());
        Assert.Equal(90f, back.Angle);

        Assert.Equal("#008000", new PenConverter().Serialize(new IxvoTran.Drawing.Pen(Color.Green), serializer)["Color"]);
    }
}
