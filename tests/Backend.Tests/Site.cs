/*
 * Drives the running site over HTTP, one HttpClient per Site, so each instance is a separate
 * browser session. The assembly attribute runs tests one at a time, since they share the site's
 * state and its queue folder. Log-ins and posts return the answer text; PostRaw and Send keep the
 * response for status and headers.
 */
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests;

/// <summary>A browser session against the running site: log in, post a param string.</summary>
public class Site
{
    /// <summary>
    /// BACKEND_URL overrides the local address.
    /// </summary>
    public static readonly string BaseUrl = Environment.GetEnvironmentVariable("BACKEND_URL") ?? "http://127.0.0.1:8080/";
    /// <summary>
    /// BACKEND_SITE overrides the site folder; otherwise the path climbs five levels from the test
    /// output.
    /// </summary>
    public static readonly string AppData = Path.Combine(Environment.GetEnvironmentVariable("BACKEND_SITE")
        ?? Path.Combine(AppContext.BaseDirectory, "../../../../../src/ZENLATIX/NRI_BAV_4.0_R4_LoadBalancer_2Instances/LoadBalancer_Inst1"), "App_Data");
    private readonly HttpClient client;

    public Site(string userAgent = "Mozilla/5.0 (X11; Linux x86_64)")
    {
        // The cookie container keeps the session cookie between requests; with auto-redirect off,
        // a 302 and its Location can be checked.
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(BaseUrl) };
        client.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
    }

    /// <summary>
    /// Asserts the log-in answered 0, so callers get a session that is already logged in.
    /// </summary>
    public static Site LoggedIn(string user = "DEMO", string password = "demo123", string userAgent = "Mozilla/5.0 (X11; Linux x86_64)")
    {
        Site site = new Site(userAgent);
        Assert.Equal("0", site.Login(user, password));
        return site;
    }

    /// <summary>
    /// Log-in always posts GroupId HO.
    /// </summary>
    public string Login(string user, string password) => Send("Login.aspx", new() { ["UserId"] = user, ["GroupId"] = "HO", ["Password"] = password })
        .Content.ReadAsStringAsync().Result;

    public string Post(string param, string module = null) => PostRaw(param, module).Content.ReadAsStringAsync().Result;

    /// <summary>
    /// Module is added only when given.
    /// </summary>
    public HttpResponseMessage PostRaw(string param, string module = null)
    {
        Dictionary<string, string> form = new() { ["param"] = param };
        if (module != null) form["Module"] = module;
        return Send("AJAXDataFetcher.aspx", form);
    }

    /// <summary>
    /// Blocks on Result; every helper here is synchronous.
    /// </summary>
    public HttpResponseMessage Send(string path, Dictionary<string, string> form) => client.PostAsync(path, new FormUrlEncodedContent(form)).Result;

    /// <summary>
    /// Used to fetch the page a redirect points at.
    /// </summary>
    public string Get(string path) => client.GetStringAsync(path).Result;

    /// <summary>The OC queue's messages, oldest first.</summary>
    public static string[] QueueMessages() => Directory.Exists(Path.Combine(AppData, "OCQueue"))
        ? Directory.GetFiles(Path.Combine(AppData, "OCQueue")).Order().Select(File.ReadAllText).ToArray() : [];
}
