<%@ Page Language="C#" %>
<%@ Register TagPrefix="ixu" Namespace="IxvoTran.UI.WebForms" Assembly="IxvoTran.UI.WebForms" %>
<script runat="server">
    // The controls' client scripts are embedded resources of IxvoTran.UI.WebForms that are absent
    // from the build; the ScriptManager is pointed at paths under the site instead (not served),
    // so the page renders and posts back while a browser runs no client-side control.
    protected void ScriptManager1_ResolveScriptReference(object sender, ScriptReferenceEventArgs e)
    {
        if (e.Script.Assembly == typeof(IxvoTran.UI.WebForms.Button).Assembly.FullName)
            e.Script.Path = "~/Scripts/" + e.Script.Name;
    }

    protected void button_Click(object sender, EventArgs e)
    {
        result.Text = "Clicked: " + ((IxvoTran.UI.WebForms.Button)sender).Text;
    }

    protected void menu_ItemClicked(object sender, IxvoTran.UI.WebForms.MenuItemEventArgs e)
    {
        result.Text = "Menu item: " + e.MenuItem.Title;
    }

    protected void tabs_SelectedIndexChanged(object sender, EventArgs e)
    {
        result.Text = "Tab: " + tabs.Tabs[tabs.SelectedIndex].Title;
    }

    protected void calendar_DateChanged(object sender, IxvoTran.UI.WebForms.ValueChangedEventArgs<DateTime> e)
    {
        result.Text = "Date: " + e.NewValue.ToString("yyyy-MM-dd");
    }

    protected void dropDown_SelectedIndexChanged(object sender, EventArgs e)
    {
        result.Text = "Selected: " + dropDown.Items[dropDown.SelectedIndex].Text;
    }

    protected void checkBox_CheckedChanged(object sender, IxvoTran.UI.WebForms.ValueChangedEventArgs<IxvoTran.UI.WebForms.CheckState> e)
    {
        result.Text = ((IxvoTran.UI.WebForms.CheckBox)sender).Label + ": " + e.NewValue;
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>UI controls</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" OnResolveScriptReference="ScriptManager1_ResolveScriptReference" />
        <ixu:Button ID="okButton" runat="server" Text="OK" OnClick="button_Click" />
        <ixu:Button ID="linkButton" runat="server" Text="More" DisplayType="LinkButton" OnClick="button_Click" />
        <ixu:Menu ID="menu" runat="server" OnItemClicked="menu_ItemClicked">
            <ixu:MenuItem Title="File">
                <ixu:MenuItem Title="Open" />
                <ixu:MenuItem Title="Save" />
            </ixu:MenuItem>
            <ixu:MenuItem Title="Help" />
        </ixu:Menu>
        <ixu:TabControl ID="tabs" runat="server" Width="300px" Height="120px" OnSelectedIndexChanged="tabs_SelectedIndexChanged">
            <Tabs>
                <ixu:TabPage ID="generalTab" runat="server" Title="General"><Template>general settings</Template></ixu:TabPage>
                <ixu:TabPage ID="advancedTab" runat="server" Title="Advanced"><Template>advanced settings</Template></ixu:TabPage>
            </Tabs>
        </ixu:TabControl>
        <ixu:Calendar ID="calendar" runat="server" OnDateChanged="calendar_DateChanged" />
        <ixu:DropDown ID="dropDown" runat="server" OnSelectedIndexChanged="dropDown_SelectedIndexChanged">
            <ixu:DropDownItem Text="Red" Value="r" />
            <ixu:DropDownItem Text="Green" Value="g" />
            <ixu:DropDownItem Text="Blue" Value="b" />
        </ixu:DropDown>
        <ixu:CheckBox ID="checkBox" runat="server" Label="Subscribe" OnCheckedChanged="checkBox_CheckedChanged" />
        <ixu:CheckBox ID="radioButton" runat="server" Label="Daily" DisplayType="RadioButton" OnCheckedChanged="checkBox_CheckedChanged" />
        <ixu:TextBox ID="textBox" runat="server" Label="Name" Value="Ada" />
        <ixu:NumericUpDown ID="numeric" runat="server" Value="5" />
        <ixu:DatePicker ID="datePicker" runat="server" />
        <ixu:ColorPicker ID="colorPicker" runat="server" />
        <ixu:Slider ID="slider" runat="server" />
        <ixu:Rating ID="rating" runat="server" ItemsActiveImageUrl="images/active.png" />
        <ixu:MaskTextBox ID="phone" runat="server" Mask="000-0000" />
        <ixu:PasswordBox ID="password" runat="server" />
        <ixu:DateTimePicker ID="dateTimePicker" runat="server" />
        <ixu:Accordion ID="accordion" runat="server">
            <Items>
                <ixu:AccordionItem ID="firstItem" runat="server" Title="First"><Template>first pane</Template></ixu:AccordionItem>
                <ixu:AccordionItem ID="secondItem" runat="server" Title="Second"><Template>second pane</Template></ixu:AccordionItem>
            </Items>
        </ixu:Accordion>
        <p><asp:Label ID="result" runat="server" /></p>
    </form>
</body>
</html>
