/*
 * Plays a browser against the running site and the database behind it. Get and Post both pass
 * their response through Read, which keeps the page HTML and its final address. The next Post
 * replays that page's hidden fields to that address. The other helpers pull alert text, row names
 * and control names out of the HTML with regular expressions, and they run shell programs such as
 * mysql.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

// A browser's side of the running site: a cookie jar, and the hidden fields of the last page posted back.
class Site
{
    public const string Url = "http://127.0.0.1:8080/";
    /// <summary>
    /// The cookie container keeps the sign-in cookie across requests, and BaseAddress lets pages be
    /// named relative to Url.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new System.Uri(Url) };
    public string Html, Address;

    public string Get(string page) => Read(client.GetAsync(page).Result);

    public string Post(params (string name, string value)[] fields)
    {
        // Only hidden inputs whose attributes come in the order type, name, id, value are matched.
        // That is how view state and other page fields are carried into the post.
        var form = Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // A field that is passed in overrides a hidden value with the same name or adds a new
        // entry.
        foreach (var (name, value) in fields) form[name] = value;
        return Read(client.PostAsync(Address, new FormUrlEncodedContent(form)).Result);
    }

    string Read(HttpResponseMessage response)
    {
        // RequestMessage holds the last request after redirects, so Address shows where a redirect
        // landed, for example the login page.
        Address = response.RequestMessage.RequestUri.ToString();
        return Html = response.Content.ReadAsStringAsync().Result;
    }

    public static Site SignedIn(string userId = "7")
    {
        var site = new Site();
        site.Get("frmLogin.aspx");
        site.Post(("txtUserId", userId), ("txtUserRole", "Admin"), ("btnLogin", "Sign in"));
        return site;
    }

    /// <summary>
    /// This gives the text of the first alert call on the page, or an empty string if there is
    /// none.
    /// </summary>
    public string Alert => Regex.Match(Html, @"alert\('([^']*)'\)").Groups[1].Value.Trim();

    public List<string> Names => Regex.Matches(Html, @"lnkName[^>]*>([^<]*)</a>").Select(m => m.Groups[1].Value).ToList();

    // The postback target of the name link in the row of this name.
    public string LinkOf(string name) => Regex.Match(Html, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">" + name + "<").Groups[1].Value;

    /// <summary>
    /// The checkbox in the same row shares the link's naming prefix, so swapping lnkName for Chk
    /// gives its posted name.
    /// </summary>
    public string CheckBoxOf(string name) => LinkOf(name).Replace("lnkName", "Chk");

    // Runs a program to its end and gives back what it printed.
    public static string Run(string program, params string[] arguments)
    {
        var start = new ProcessStartInfo(program, arguments) { RedirectStandardOutput = true };
        using var process = Process.Start(start);
        // Output is read to the end before WaitForExit, so a full output pipe cannot keep the
        // process from exiting.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Trim();
    }

    /// <summary>
    /// The -N flag drops column headers and -B prints tab-separated rows, one per line, so a result
    /// of two columns reads like "2\t2".
    /// </summary>
    public static string Sql(string sql) => Run("mysql", "-N", "-B", "specdb", "-e", sql);

    public static void Reset(params string[] names)
    {
        // This removes what the other tests add, the reference table and the trigger, and then
        // inserts the names in the given order. Each name gets the description "about " followed
        // by the name.
        Sql("DROP TABLE IF EXISTS tbSpecRef; DROP TRIGGER IF EXISTS tbSpecificationKeep; DELETE FROM tbAuditData; DELETE FROM tbSpecification;"
            + string.Concat(names.Select(n => $"INSERT INTO tbSpecification (SpecNm, SpecDescription) VALUES ('{n}', 'about {n}');")));
    }
}
