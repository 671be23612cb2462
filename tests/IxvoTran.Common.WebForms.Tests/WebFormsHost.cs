using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Starts the WebForms example site (examples/WebForms/serve: fastcgi-mono-server4 behind nginx on
// 127.0.0.1:8090) for a test class and stops it when no fixture of a live test process uses it.
// Other WebForms test projects link this file and reference examples/WebForms/WebForms.csproj
// (ReferenceOutputAssembly="false"), then use it as IClassFixture<WebFormsHost>.
public sealed class WebFormsHost : IDisposable
{
    public const string BaseUrl = "http://127.0.0.1:8090/";
    static readonly string Site = FindSite();
    const string Run = "run=${WEBFORMS_RUN:-/tmp/ixvotran-webforms}; mkdir -p $run/users; ";
    readonly string user = Process.GetCurrentProcess().Id + "." + Guid.NewGuid().ToString("N");

    public WebFormsHost()
    {
        // Each fixture holds a file named by its process id; the lock keeps parallel test
        // projects from starting or stopping the host at the same time.
        Bash(Run + "touch $run/users/" + user + "; flock -o $run/lock '" + Site + "/serve'");
    }

    public void Dispose()
    {
        Bash(Run + "rm -f $run/users/" + user +
            "; for f in $run/users/*; do f=${f##*/}; [ \"$f\" != \"*\" ] && { kill -0 \"${f%%.*}\" 2>/dev/null || rm -f \"$run/users/$f\"; }; done" +
            "; [ -n \"$(ls -A $run/users)\" ] || flock -o $run/lock '" + Site + "/stop'");
    }

    /// <summary>Fetches a page of the site.</summary>
    public string Get(string path)
    {
        using (WebClient client = new WebClient())
            return client.DownloadString(BaseUrl + path);
    }

    /// <summary>Posts a page back with the view state of <paramref name="page"/> and the given fields.</summary>
    public string PostBack(string path, string page, NameValueCollection fields)
    {
        NameValueCollection form = new NameValueCollection();
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        form.Add(fields);
        using (WebClient client = new WebClient())
            return Encoding.UTF8.GetString(client.UploadValues(BaseUrl + path, form));
    }

    static string FindSite()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string site = Path.Combine(dir.FullName, "examples", "WebForms");
            if (File.Exists(Path.Combine(site, "serve")))
                return site;
        }
        throw new DirectoryNotFoundException("examples/WebForms not found above " + AppDomain.CurrentDomain.BaseDirectory);
    }

    static void Bash(string command)
    {
        ProcessStartInfo info = new ProcessStartInfo("bash", "-s");
        info.UseShellExecute = false;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        using (Process p = Process.Start(info))
        {
            p.StandardInput.WriteLine(command);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
                throw new InvalidOperationException(command + " failed: " + output);
        }
    }
}
