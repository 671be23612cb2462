using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

// The server administration program's (164) jobs on the model: its sites list and the
// authorizations of the server's folders, written and read as the program does.
public class ServerAdministrationTests
{
    static string NewFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void SitesWrittenByTheSitesListLoadWithTheServerConfiguration()
    {
        var root = NewFolder();
        Config.Machine.ConfigurationDirectory = new DirectoryInfo(root);
        var site = new BindingConfiguration
        {
            Name = "Sales",
            Host = new HostString("sales.local:8080"),
            Location = new DirectoryLocation(Path.Combine(root, "sales")),
            AuthenticationMode = SydadexAuthenticationMode.Google,
        };

        // As ListViewBindings saves the sites.
        ServerConfiguration.File.CreateIfNotExists();
        ServerConfiguration.File.WriteHeaderProperty<IEnumerable<BindingConfiguration>>("Bindings", new[] { site });

        var config = ServerConfiguration.Load();
        var loaded = Assert.Single(config.Bindings);
        Assert.Equal("Sales", loaded.Name);
        Assert.Equal(8080, loaded.Host.Port);
        Assert.Equal(site.Location.Localizator, loaded.Location.Localizator);
        Assert.Equal(SydadexAuthenticationMode.Google, loaded.AuthenticationMode);

        // The site's panel saves its properties with its users; an authorization's user is
        // valid when the site's users hold it, directly or in a group.
        var users = new UserGroup { Name = "root" };
        users.Users.Add(new User { Name = "ana" });
        users.Users.Add(new UserGroup { Name = "sales", Users = new List<IUserBase> { new User { Name = "luis" } } });
        Directory.CreateDirectory(site.Location.Localizator);
        site.Location.SaveObject(new SiteBindingProperties { Users = users });
        Assert.Equal(SiteTypes.Site, loaded.Properties.Type);
        Assert.True(loaded.Properties.Users.Contains("luis"));
        Assert.True(loaded.Properties.Users.Contains("SALES"));
        Assert.False(loaded.Properties.Users.Contains("eve"));

        // The main window's save keeps the sites beside the rest.
        config.ServerName = "Main";
        config.Save();
        var again = ServerConfiguration.Load();
        Assert.Equal("Main", again.ServerName);
        Assert.Equal("Sales", Assert.Single(again.Bindings).Name);
    }

    [Fact]
    public void FolderAuthorizationsAreReadFromTheFolderAndItsParentsFolderFirst()
    {
        var root = new DirectoryLocation(NewFolder());
        var child = new DirectoryLocation(Path.Combine(root.Localizator, "reports", "2024"));
        Directory.CreateDirectory(child.Localizator);

        // As PanelAutorizacionesCarpeta saves a folder's authorizations.
        root.Combine(AuthorizationFile.Name).WriteHeaderProperty<IEnumerable<IAuthorization>>(AuthorizationFile.Header,
            new IAuthorization[] { new Sydadex.Sql.Authorization { UserName = "everyone", Access = AccessType.Read } });
        child.Combine(AuthorizationFile.Name).WriteHeaderProperty<IEnumerable<IAuthorization>>(AuthorizationFile.Header,
            new IAuthorization[] { new Sydadex.Sql.Authorization { UserName = "sales", Access = AccessType.None } });

        // As DirectoryAuthorizationsTreeView lists them.
        var found = child.ParentDirectoriesIncludingMe()
            .SelectMany(f => f.OwnAuthorizations(true) ?? Enumerable.Empty<IAuthorization>())
            .Select(a => a.UserName + ":" + a.Access).ToList();
        Assert.Equal(new[] { "sales:None", "everyone:Read" }, found);
        Assert.Null(new DirectoryLocation(Path.Combine(root.Localizator, "reports")).OwnAuthorizations(true));

        File.WriteAllText(child.Combine(AuthorizationFile.Name).Localizator, "{ not json");
        Assert.Null(child.OwnAuthorizations(true));
        Assert.ThrowsAny<Exception>(() => child.OwnAuthorizations(false));
    }
}
