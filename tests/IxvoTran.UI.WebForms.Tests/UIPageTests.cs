using System;
using System.Collections.Specialized;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// UI.aspx on the WebForms example site: the controls render with the properties the page sets,
// and a posted click or selection raises the control's server event, whose handler writes the
// result label. The client scripts are absent, so the tests post the fields the scripts would.
public class UIPageTests : IClassFixture<WebFormsHost>
{
    readonly WebFormsHost host;

    public UIPageTests(WebFormsHost host)
    {
        this.host = host;
    }

    [Fact]
    public void ControlsRenderTheirProperties()
    {
        string page = host.Get("UI.aspx");
        Assert.Contains("<input class=\"e-content\" value=\"OK\" type=\"submit\"", page);
        Assert.Contains("class=\"e-Standard e-linkbutton \" href=\"#\" id=\"linkButton\"", page);
        Assert.Contains("<a class=\"link\" href=\"#\">Save</a>", page);
        Assert.Contains("<span class=\"title\">Advanced</span>", page);
        Assert.Contains("<li title=\"\" class=\"IxvoTran-DropDown-Item\"><span>Green</span></li>", page);
        Assert.Contains("<label for=\"checkBox\">Subscribe</label>", page);
        Assert.Contains("class=\"checkbox mf-radiobutton mf-Standard state-unchecked", page);
        Assert.Contains("<input class=\"input\" type=\"text\" value=\"Ada\"", page);
        Assert.Contains("line-height:22px;height:22px;\">5.00</span>", page);
        Assert.Contains(">___-____</span>", page);
        Assert.Contains("\"locActiveItemImageUrl\":\"images/active.png\"", page);
    }

    [Fact]
    public void PostBacksRaiseServerEvents()
    {
        string page = host.Get("UI.aspx");

        // A click runs __doPostBack, which sets the page's __EVENTTARGET field to the button.
        string clicked = page.Replace("id=\"__EVENTTARGET\" value=\"\"", "id=\"__EVENTTARGET\" value=\"okButton\"");
        Assert.Contains(">Clicked: OK<", host.PostBack("UI.aspx", clicked, new NameValueCollection()));

        string help = Regex.Match(page, "<li id=\"([0-9a-f-]{36})\"><table[^>]*>\\s*<tr>\\s*<td[^>]*></td><td><a class=\"link\" href=\"#\">Help<").Groups[1].Value;
        Assert.Contains(">Menu item: Help<", PostBack(page, "hiddenmenu",
            "{\"Items\":[{\"itemClicked\":{\"id\":\"" + help + "\"}}]}"));

        Assert.Contains(">Tab: Advanced<", PostBack(page, "PostBackTriggertabs",
            "{\"TabsPlusAlien\":[{\"SortChange\":{\"from\":0,\"to\":1}}],\"Tabs\":[],\"SelectedIndex\":1}"));

        double noon = (new DateTime(2026, 8, 1, 12, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        Assert.Contains(">Date: 2026-08-01<", PostBack(page, "stat$calendar$state",
            "{\"Enabled\":true,\"AutoPostBack\":false,\"SelectionMode\":0,\"CalendarStyle\":15,\"Date\":" + noon + ",\"Selection\":[]}"));

        Assert.Contains(">Selected: Green<", PostBack(page, "DropDown_Value_dropDown",
            "{\"enabled\":true,\"autoPostBack\":false,\"autoComplete\":false,\"submitOnEnter\":false,\"selectedIndex\":1}"));

        Assert.Contains(">Subscribe: Checked<", PostBack(page, "$checkBox_State",
            "{\"enabled\":true,\"autoPostBack\":false,\"submitOnEnter\":false,\"triState\":false,\"state\":1}"));
    }

    [Fact]
    public void WindowStopsAtTheHiddenStringPool()
    {
        WebException e = Assert.Throws<WebException>(() => host.Get("UIHidden.aspx"));
        using (var reader = new System.IO.StreamReader(e.Response.GetResponseStream()))
            Assert.Contains("App.About.StringPool..cctor", reader.ReadToEnd());
    }

    [Fact]
    public void PostedDateKeepsTheServersRange()
    {
        // The client posts back the whole state it was given; the server's range stands, and a
        // picker disabled on the server keeps its date.
        double noon = (new DateTime(2026, 8, 1, 12, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        var post = new NameValueCollection { { "Mdate_input_data",
            "{\"enabled\":true,\"autopostback\":false,\"allowemptyinput\":true,\"submitonenter\":false,\"customdateformat\":\"\"," +
            "\"mindate\":0,\"maxdate\":4102444800000,\"showbutton\":true,\"popupalignright\":false,\"popupaligntop\":false," +
            "\"dateparts\":false,\"autocomplete\":false,\"value\":" + noon + "}" } };
        var picker = new IxvoTran.UI.WebForms.DatePicker { ID = "date", MaxDate = new DateTime(2026, 12, 31) };
        Assert.True(picker.LoadPostData("date", post));
        Assert.Equal(new DateTime(2026, 8, 1, 12, 0, 0, DateTimeKind.Utc).ToLocalTime(), picker.Value);
        Assert.Equal(new DateTime(2026, 12, 31), picker.MaxDate);
        Assert.Equal(DateTime.MinValue, picker.MinDate);

        var disabled = new IxvoTran.UI.WebForms.DatePicker { ID = "date", Enabled = false };
        Assert.False(disabled.LoadPostData("date", post));
        Assert.Null(disabled.Value);
        Assert.False(disabled.Enabled);
    }

    [Fact]
    public void PostedNumberKeepsTheServersRange()
    {
        var post = new NameValueCollection { { "__numeric_SavedState",
            "{\"isEnabled\":true,\"autoPostBack\":false,\"allowEmptyInput\":true,\"submitOnEnter\":true,\"minimum\":0,\"maximum\":1000," +
            "\"smallChange\":1,\"decimalDigits\":2,\"autoReverse\":false,\"displayType\":\"Number\",\"showThousands\":true," +
            "\"numberBase\":\"Base10\",\"showButtons\":true,\"value\":7}" } };
        var numeric = new IxvoTran.UI.WebForms.NumericUpDown { ID = "numeric", Minimum = 1, Maximum = 10 };
        ((System.Web.UI.IPostBackDataHandler)numeric).LoadPostData("numeric", post);
        Assert.Equal(7, numeric.Value);
        Assert.Equal(1, numeric.Minimum);
        Assert.Equal(10, numeric.Maximum);

        var disabled = new IxvoTran.UI.WebForms.NumericUpDown { ID = "numeric", Enabled = false, Value = 5 };
        ((System.Web.UI.IPostBackDataHandler)disabled).LoadPostData("numeric", post);
        Assert.Equal(5, disabled.Value);
        Assert.False(disabled.Enabled);
    }

    [Fact]
    public void PostedSliderKeepsTheServersRange()
    {
        var post = new NameValueCollection { { "hfsliderSerialized",
            "{\"enabled\":true,\"autoPostBack\":false,\"Minimum\":0,\"Maximum\":1000,\"step\":1,\"decimalDigits\":0,\"Value\":7}" } };
        var slider = new IxvoTran.UI.WebForms.Slider { ID = "slider", Minimum = 1, Maximum = 10 };
        ((System.Web.UI.IPostBackDataHandler)slider).LoadPostData("slider", post);
        Assert.Equal(7, slider.Value);
        Assert.Equal(1, slider.Minimum);
        Assert.Equal(10, slider.Maximum);

        var disabled = new IxvoTran.UI.WebForms.Slider { ID = "slider", Enabled = false, Value = 5 };
        ((System.Web.UI.IPostBackDataHandler)disabled).LoadPostData("slider", post);
        Assert.Equal(5, disabled.Value);
        Assert.False(disabled.Enabled);
    }

    [Fact]
    public void PostedWindowHandlersAreFunctionNames()
    {
        var window = new IxvoTran.UI.WebForms.Window { ID = "notes", DragStartScript = "onDragStart" };
        window.LoadPostData("notes", new NameValueCollection { { "__Windownotes_State",
            "{\"title\":\"Notes\",\"headerHeight\":24,\"enabledInteractions\":0,\"windowState\":0,\"visibility\":0,\"enabled\":true," +
            "\"isThemed\":false,\"autoSize\":false,\"baseZIndex\":0,\"navigateUrl\":\"\",\"statusText\":\"\"," +
            "\"bounds\":{\"X\":10,\"Y\":20,\"Width\":200,\"Height\":120},\"minSize\":{\"X\":0,\"Y\":0,\"Width\":0,\"Height\":0}," +
            "\"clientDragStart\":\"onDragStart();\",\"clientDragEnd\":\"notes.dragEnd\",\"commands\":[]}" } });
        Assert.Equal("onDragStart", window.DragStartScript);
        Assert.Equal("notes.dragEnd", window.DragEndScript);
        Assert.Equal(200, window.Width.Value);
    }

    [Fact]
    public void PostedTabHandlersAreFunctionNames()
    {
        // A tab created in the browser comes back with its client handlers.
        var tabs = new IxvoTran.UI.WebForms.TabControl { ID = "tabs" };
        tabs.LoadPostData("tabs", new NameValueCollection { { "PostBackTriggertabs",
            "{\"TabsPlusAlien\":[{\"Created\":{\"title\":\"Notes\",\"TabIndex\":0,\"ClientID\":\"notes\"," +
            "\"ctrlLoadedHandler\":\"notes.loaded\",\"headerClickHandler\":\"notesClicked();\"}}],\"Tabs\":[],\"SelectedIndex\":0}" } });
        Assert.Equal("notes.loaded", tabs.Tabs[0].ControlLoadedScript);
        Assert.Null(tabs.Tabs[0].HeaderClickScript);
    }

    [Fact]
    public void DisabledCalendarKeepsItsDate()
    {
        double noon = (new DateTime(2026, 8, 1, 12, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        var calendar = new IxvoTran.UI.WebForms.Calendar { ID = "calendar", Enabled = false, Date = new DateTime(2026, 3, 1) };
        Assert.False(calendar.LoadPostData("calendar", new NameValueCollection { { "stat$calendar$state",
            "{\"Enabled\":true,\"AutoPostBack\":false,\"SelectionMode\":0,\"CalendarStyle\":15,\"Date\":" + noon + ",\"Selection\":[]}" } }));
        Assert.Equal(new DateTime(2026, 3, 1), calendar.Date);
        Assert.False(calendar.Enabled);
    }

    [Fact]
    public void DisabledSlideshowKeepsItsState()
    {
        var show = new IxvoTran.UI.WebForms.Slideshow { ID = "show", Enabled = false };
        Assert.False(((System.Web.UI.IPostBackDataHandler)show).LoadPostData("show", new NameValueCollection { { "ixvotran_slideshow_show_Data",
            "{\"enabled\":true,\"autoPostBack\":false,\"autoStart\":false,\"autoReverse\":false,\"selectedIndex\":2,\"items\":[{\"click\":true}]}" } }));
        Assert.Equal(0, show.SelectedIndex);
        Assert.False(show.Enabled);
    }

    [Fact]
    public void DisabledWindowHostKeepsItsState()
    {
        var windows = new IxvoTran.UI.WebForms.WindowHost { ID = "host", Enabled = false };
        Assert.False(windows.LoadPostData("host", new NameValueCollection { { "openNewWindowButtonhost_state",
            "{\"enabled\":true,\"childDiff\":[],\"winDiff\":{}}" } }));
        Assert.False(windows.Enabled);
    }

    [Fact]
    public void DisabledDockControlKeepsItsState()
    {
        var dock = new IxvoTran.UI.WebForms.DockControl { ID = "dock", Enabled = false };
        Assert.False(dock.LoadPostData("dock", new NameValueCollection { { "openNewWindowButtondock_state",
            "{\"enabled\":true,\"windowAdds\":[],\"windows\":{}}" } }));
        Assert.False(dock.Enabled);
    }

    [Fact]
    public void DisabledZoomKeepsItsState()
    {
        var zoom = new IxvoTran.UI.WebForms.Zoom { ID = "zoom", Enabled = false, ImageUrl = "images/small.png" };
        Assert.False(zoom.LoadPostData("zoom", new NameValueCollection { { "ZoomToolIDzoom_Info",
            "{\"enabled\":true,\"imageUrl\":\"images/other.png\",\"zoomImageUrl\":\"\",\"popupWidth\":200,\"popupHeight\":200," +
            "\"popupAlignRight\":false,\"popupAlignTop\":false,\"showFullSize\":false}" } }));
        Assert.Equal("images/small.png", zoom.ImageUrl);
        Assert.False(zoom.Enabled);
    }

    string PostBack(string page, string field, string value)
    {
        return host.PostBack("UI.aspx", page, new NameValueCollection { { field, value } });
    }
}
