using System.Collections.Generic;
using DorsaVel;
using Xunit;

// The copy a panel's bindings edit (Clon), as PanelBase.EstablecerViewModel and the panels that
// bind to themselves (new Clon(this)) make it.
public class PanelBindingCopyTests
{
    public class Authorization
    {
        public string UserName { get; set; }
        public string Access { get; set; }
        public string Comment { get; set; }
    }

    // As PanelAutorizacion: the user and access are the panel's [ModelProperty] properties.
    public class AuthorizationPanel
    {
        [ModelProperty] public string UserName { get; set; }
        [ModelProperty] public string Access { get; set; }
    }

    [Fact]
    public void EditsReachThePanelAtOnceAndTheModelOnApply()
    {
        var model = new Authorization { UserName = "ana", Access = "Read", Comment = "old" };
        var panel = new AuthorizationPanel();
        var copy = new Clon(model, panel);
        dynamic bound = copy;
        Assert.Equal("ana", panel.UserName);

        // Typed in the form: the panel's checks see it before saving; the model waits for Apply.
        bound.Access = "Write";
        bound.Comment = "new";
        Assert.Equal("Write", panel.Access);
        Assert.Equal("Read", model.Access);
        Assert.Equal("old", model.Comment);

        // Picked in code (PanelAuthorizationGoogle): the bindings are told and read the new user.
        var changed = new List<string>();
        copy.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
        panel.UserName = "luis";
        copy.NotifySomePropertiesMightHaveChanged();
        Assert.Contains(string.Empty, changed);
        Assert.Equal("luis", (string)bound.UserName);

        copy.Apply();
        Assert.Equal("luis", model.UserName);
        Assert.Equal("Write", model.Access);
        Assert.Equal("new", model.Comment);
    }

    // As PanelAutorizacionesCarpeta: a panel bound to its own properties.
    public class FolderPanel
    {
        public string CheckUserName { get; set; }
        public string DirectoryLocalizator { get; set; }
    }

    [Fact]
    public void APanelBoundToItselfSeesEachEditAndApplyKeepsItsLaterChanges()
    {
        var panel = new FolderPanel { DirectoryLocalizator = "/sites/a" };
        var copy = new Clon(panel);
        dynamic bound = copy;

        bound.CheckUserName = "ana";
        Assert.Equal("ana", panel.CheckUserName);

        panel.DirectoryLocalizator = "/sites/b";
        Assert.Equal("/sites/b", (string)bound.DirectoryLocalizator);
        copy.Apply();
        Assert.Equal("/sites/b", panel.DirectoryLocalizator);
        Assert.Equal("ana", panel.CheckUserName);
    }
}
