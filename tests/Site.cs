/*
 * Test fixture and HTTP client for the personnel site. Site runs start.sh on a free loopback port
 * over a deleted database file and waits until Default.aspx answers. On dispose it signals the
 * script's whole process group. Sql runs the sqlite3 shell on that database file, and
 * SiteCollection makes xUnit share one Site across the "site" collection. Browser keeps one cookie
 * session and rebuilds each form post by scraping the page's own fields, much as a browser would.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

// Starts the program the README's way (start.sh) on a free loopback port with a fresh database.
public sealed class Site : IDisposable
{
    /// <summary>
    /// Four directories above the folder holding the test binaries.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    public static readonly string Db = Path.Combine(Root, "src/App_Data/hr.db");
    public readonly string Base;
    readonly Process server;

    public Site()
    {
        // Deleting the file first means the site starts on a database with no leftover rows; a
        // missing file is not an error for File.Delete.
        File.Delete(Db);
        // Port 0 lets the system pick a free port. The listener is stopped so the server can bind
        // that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Base = $"http://127.0.0.1:{port}/";
        // setsid starts the script in a new session whose id equals its process id. Dispose
        // depends on this to signal every process the script starts.
        var info = new ProcessStartInfo("setsid", $"{Root}/start.sh") { RedirectStandardOutput = true, RedirectStandardError = true };
        info.Environment["PORT"] = port.ToString();
        server = Process.Start(info);
        // The output is read and discarded so the redirected pipes keep draining while the server
        // runs.
        server.OutputDataReceived += (s, e) => { };
        server.ErrorDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        var probe = new HttpClient();
        // Up to 240 tries 500 ms apart, about two minutes. Errors such as refused connections
        // during startup are swallowed.
        for (int i = 0; i < 240; i++)
        {
            try { if (probe.GetAsync(Base + "Default.aspx").Result.IsSuccessStatusCode) return; } catch { }
            Thread.Sleep(500);
        }
        throw new Exception("the site did not start");
    }

    // Runs SQL on the site's database with the sqlite3 shell; returns its output lines.
    public static string[] Sql(string sql)
    {
        // The SQL is fed on standard input, and closing it lets sqlite3 finish and exit.
        var p = Process.Start(new ProcessStartInfo("sqlite3", $"\"{Db}\"") { RedirectStandardInput = true, RedirectStandardOutput = true });
        p.StandardInput.Write(sql);
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        // Empty lines are removed, so a query with no rows returns an empty array.
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    public Browser Browser() => new Browser(Base);

    public Browser Login(string user, string password)
    {
        var b = Browser();
        b.Login(user, password);
        return b;
    }

    public void Dispose()
    {
        // The negative id targets the process group started through setsid; failures are ignored.
        try { Process.Start("kill", $"-TERM -- -{server.Id}").WaitForExit(); } catch { }
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// A user's session: cookies, GET a page, post a page back with its hidden fields.
public sealed class Browser
{
    public readonly HttpClient Http;
    /// <summary>
    /// The most recent response, kept so header checks such as AssertExcel can inspect it.
    /// </summary>
    public HttpResponseMessage Last;

    public Browser(string baseUrl)
    {
        // The cookie container carries the login session across requests, and relative paths
        // resolve against baseUrl.
        Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(baseUrl) };
        Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0"); // as a browser does: the downloads read it
    }

    public string Get(string path)
    {
        Last = Http.GetAsync(path).Result;
        return Last.Content.ReadAsStringAsync().Result;
    }

    // Posts the page's form back as a browser would, with the given fields set (or added) and the button named.
    public string Post(string path, string page, params (string, string)[] fields)
    {
        // Overrides replace same-named page fields and go at the end, so a button name is simply
        // added.
        var set = fields.Select(f => f.Item1).ToHashSet();
        return Post(path, Fields(page).Where(f => !set.Contains(f.Item1)).Concat(fields).ToList());
    }

    public string Post(string path, List<(string, string)> fields)
    {
        var form = fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2));
        Last = Http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        return Last.Content.ReadAsStringAsync().Result;
    }

    static string Attr(string tag, string name)
    {
        // Only matches double-quoted values preceded by whitespace, and returns null when the
        // attribute is absent.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>
    /// Matches a bare attribute as well as one with a value.
    /// </summary>
    static bool Has(string tag, string name) => Regex.IsMatch(tag, "\\s" + name + "(\\s|=|/?>)", RegexOptions.IgnoreCase);

    // What the page's form would post: inputs (text, hidden, password; checked boxes), selects and
    // text areas, in page order; submit buttons and file inputs are left out.
    public static List<(string, string)> Fields(string page)
    {
        var fields = new List<(string, string)>();
        // Singleline lets the lazy groups span lines up to the first closing tag.
        foreach (Match m in Regex.Matches(page, "<input\\b[^>]*>|<select\\b[^>]*>(.*?)</select>|<textarea\\b[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            // Only the opening tag is checked, and nameless or disabled controls are skipped.
            string tag = Regex.Match(m.Value, "^<[^>]*>").Value, name = Attr(tag, "name");
            if (name == null || Has(tag, "disabled")) continue;
            if (tag.StartsWith("<select", StringComparison.OrdinalIgnoreCase))
            {
                // Each option posts its value attribute, or else its decoded text.
                var options = Regex.Matches(m.Groups[1].Value, "<option\\b[^>]*>([^<]*)").Select(o => (Has(o.Value, "selected"), Attr(o.Value, "value") ?? WebUtility.HtmlDecode(o.Groups[1].Value))).ToList();
                // The selected option wins, else the first; a select with no options adds nothing.
                if (options.Count > 0) fields.Add((name, options.FirstOrDefault(o => o.Item1, options[0]).Item2));
            }
            else if (tag.StartsWith("<textarea", StringComparison.OrdinalIgnoreCase))
                fields.Add((name, WebUtility.HtmlDecode(m.Groups[2].Value)));
            else
            {
                string type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
                if (type == "submit" || type == "button" || type == "file" || type == "image" || type == "reset") continue;
                if ((type == "checkbox" || type == "radio") && !Has(tag, "checked")) continue;
                // A checked box without a value posts "on".
                fields.Add((name, Attr(tag, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "")));
            }
        }
        return fields;
    }

    // The page's fields with the n-th (n < 0: counted from the end) field of a name set, and the button added.
    public static List<(string, string)> Form(string page, (string, string) button, params (string name, int n, string value)[] set)
    {
        var f = Fields(page);
        foreach (var (name, n, value) in set)
        {
            var at = f.Select((x, i) => (x.Item1, i)).Where(x => x.Item1 == name).Select(x => x.i).ToList();
            // n picks among the same-named fields only. With three matches at positions 4, 7 and
            // 9, n = -1 gives index 2, so position 9 is changed.
            f[at[n < 0 ? at.Count + n : n]] = (name, value);
        }
        f.Add(button);
        return f;
    }

    public void AssertExcel(string page, params string[] has)
    {
        // Checks the last response's headers, not the page text.
        Assert.Equal("application/vnd.ms-excel", Last.Content.Headers.ContentType.MediaType);
        Assert.Equal("attachment", Last.Content.Headers.ContentDisposition.DispositionType);
        foreach (string s in has) Assert.Contains(s, page);
    }

    /// <summary>
    /// The first value for the name, or null when the page has no such field.
    /// </summary>
    public static string Field(string page, string name) => Fields(page).Where(f => f.Item1 == name).Select(f => f.Item2).FirstOrDefault();

    public string Login(string user, string password)
    {
        string page = Get("Default.aspx");
        // The login form's own hidden fields travel with the credentials and the submit button.
        return Post("Default.aspx", page, ("evk_username", user), ("password", password), ("submit", "登录"));
    }
}
