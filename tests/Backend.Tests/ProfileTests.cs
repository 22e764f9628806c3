/*
 * Tests profile lists and the HTML views the site renders from its seeded profiles, orders and
 * trades. Reload answers entries of the form 84=name$83=sequence|, which later requests parse and
 * send back. Saves and renames are checked from a fresh log-in, so they must persist beyond the
 * session. Rendered tables are matched in part, including HTML escaping of M&M.
 */
using Xunit;

namespace Backend.Tests;

/// <summary>Profiles and rendered views.</summary>
public class ProfileTests
{
    [Fact]
    public void ReloadListsProfilesInTheirSequence()
    {
        // DEMO has three profiles in sequence 1 to 3; OTHER has one, at 4.
        Assert.Matches("^84=[^$|]+\\$83=1\\|84=[^$|]+\\$83=2\\|84=[^$|]+\\$83=3\\|$", Site.LoggedIn().Post("64=502"));
        Assert.Equal("84=Other$83=4|", Site.LoggedIn("OTHER", "other123").Post("64=502"));
    }

    [Fact]
    public void RenameRefusesANameInTheList()
    {
        Site site = Site.LoggedIn();
        // Renaming profile 2 to Futures succeeds; renaming profile 1 to the now-used Futures
        // answers 1.
        Assert.Equal("0", site.Post("64=513|83=2|84=101|480=Futures"));
        Assert.Contains("84=Futures$83=2|", site.Post("64=502"));
        Assert.Equal("1", site.Post("64=513|83=1|84=100|480=Futures"));
        // Profile 4 belongs to OTHER, so DEMO is refused.
        Assert.Equal("1", site.Post("64=513|83=4|84=100|480=Mine"));
        Assert.Contains("84=Futures$83=2|", Site.LoggedIn().Post("64=502"));
    }

    [Fact]
    public void SaveSequenceKeepsTheOrderSent()
    {
        Site site = Site.LoggedIn();
        string before = site.Post("64=502");
        string[] profiles = before.Split('|', StringSplitOptions.RemoveEmptyEntries);
        // Turns each entry into name#seq$: Substring(3) drops "84=", so "84=Futures$83=2" becomes
        // "Futures#2$".
        string Sequence(IEnumerable<string> list) => string.Concat(list.Select(p => p.Substring(3).Replace("$83=", "#") + "$"));
        Assert.Equal("0", site.Post("64=500|" + Sequence(Enumerable.Reverse(profiles))));
        // A fresh log-in reloads the reversed order, so the sequence was saved.
        Assert.Equal(string.Concat(Enumerable.Reverse(profiles).Select(p => p + "|")), Site.LoggedIn().Post("64=502"));
        Assert.Equal("0", site.Post("64=500|" + Sequence(profiles.Take(2))));
        // Saving only the first two, in their starting order, leaves the reload equal to the
        // starting list.
        Assert.Equal(before, Site.LoggedIn().Post("64=502"));
    }

    [Fact]
    public void SavedProfileShowsItsScripsInTheTemplatesColumns()
    {
        Site site = Site.LoggedIn();
        // Saving into OTHER's profile 4 is refused with 1.
        Assert.Equal("1", site.Post("64=117|83=4|480=Stolen|84=100|87=0|1=1$7=22|"));
        Assert.Equal("0", site.Post("64=117|83=3|480=Options Watch|84=101|87=0|1=2$7=35002|1=1$7=2031|"));
        Assert.Contains("84=Options Watch$83=3|", site.Post("64=502"));
        // This request sends 84=3 and 83=101, the values the save above sent under swapped keys.
        string html = site.Post("64=501|84=3|83=101");
        // The Compact template sets column widths and the sort column; ACC was not saved, so it is
        // absent.
        Assert.StartsWith("<table id=\"MWUC\" template=\"Compact\" sortcol=\"8\"", html);
        Assert.Contains("<td id=\"31\" style=\"width:135px\">Symbol</td><td id=\"33\" style=\"width:90px\">Expiry</td><td id=\"8\" style=\"width:75px\">LTP</td>", html);
        Assert.Contains("<td>RELIANCE</td><td>31DEC2026</td><td>18.35</td><td>440500</td></tr><tr><td>M&amp;M</td><td></td><td>3050.25</td><td>912000</td>", html);
        Assert.DoesNotContain("ACC", html);
    }

    [Fact]
    public void ProfileOnTheSharedTemplate()
    {
        // Profile 1 uses the shared Default template, sorted on column 31.
        string html = Site.LoggedIn().Post("64=501|84=1|83=100");
        Assert.Contains("template=\"Default\" sortcol=\"31\"", html);
        Assert.Contains("<tr><td>ACC</td><td>ACC LIMITED</td><td>2250.5</td><td>122</td><td>2250.45</td><td>2250.55</td><td>172</td>", html);
        Assert.Contains("<tr><td>RELIANCE</td><td>RELIANCE INDUSTRIES LTD</td><td>1290.1</td>", html);
    }

    [Fact]
    public void LookupListsTheSegmentsScripsInTheColumnsAsked()
    {
        // Columns follow the 85 list in order; segment 1 holds no NIFTY.
        string html = Site.LoggedIn().Post("64=503|600=1|85=31,8");
        Assert.StartsWith("<table id=\"LookupUC\">", html);
        Assert.Contains("<tr onclick=\"SelectScrip(this)\"><td>M&amp;M</td><td>3050.25</td></tr>", html);
        Assert.DoesNotContain("NIFTY", html);
        // A tablet gets divs and spans instead of a table, with a header row of column ids.
        string tablet = Site.LoggedIn(userAgent: "Mozilla/5.0 (iPad; CPU OS 17_0)").Post("64=503|600=2|85=31,8");
        Assert.Equal("<div id=\"LookupUC\"><div><span id=\"31\">31</span><span id=\"8\">8</span></div><div onclick=\"SelectScrip(this)\">"
            + "<span>NIFTY</span><span>24380.4</span></div><div onclick=\"SelectScrip(this)\"><span>RELIANCE</span><span>18.35</span></div></div>", tablet);
    }

    [Theory]
    [InlineData("122")]
    [InlineData("123")]
    [InlineData("124")]
    [InlineData("150")]
    public void OrderBookHoldsOnlyTheUsersOrders(string code)
    {
        // Each of the four codes renders the same rows; order 1004 belongs to OTHER, as the trade
        // book test shows.
        string html = Site.LoggedIn().Post("64=" + code);
        Assert.Contains("<tr onclick=\"SelectOrder(this)\"><td>1001</td><td>ACC</td><td>B</td><td>10</td><td>2250.5</td><td>Pending</td></tr>", html);
        Assert.Contains("<td>1003</td><td>M&amp;M</td>", html);
        Assert.DoesNotContain("1004", html);
    }

    [Fact]
    public void TradeBookHoldsOnlyTheUsersTrades()
    {
        // Trade 5002 on order 1004 is OTHER's; 5001 is not.
        string html = Site.LoggedIn("OTHER", "other123").Post("64=137");
        Assert.Contains("<tr onclick=\"SelectTrade(this)\"><td>5002</td><td>1004</td><td>NIFTY</td><td>B</td><td>50</td><td>24380</td></tr>", html);
        Assert.DoesNotContain("5001", html);
    }
}
