/*
 * Tests requests that put a message on the OC queue folder, plus answers for SOR, depository
 * search, duplicate alerts and notices. Queue tests count the message files before and after one
 * post, which only works because tests run one at a time. The queued text is compared to show the
 * session's token replacing what the client sent.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Backend.Tests;

/// <summary>Orders, SOR, depository search, alerts and notices.</summary>
public class OrderTests
{
    /// <summary>
    /// Asserts the post answers empty and adds exactly one file, then returns the newest, which
    /// sorts last.
    /// </summary>
    private static string SentMessage(Site site, string param)
    {
        int before = Site.QueueMessages().Length;
        Assert.Equal("", site.Post(param));
        string[] messages = Site.QueueMessages();
        Assert.Equal(before + 1, messages.Length);
        return messages[^1];
    }

    [Fact]
    public void SubmitOrderQueuesItWithTheSessionsToken()
    {
        Site site = Site.LoggedIn();
        // The client sends a placeholder under 2=; the queued message carries a 32-hex token there
        // and "A AMP; B" as "A & B".
        string message = SentMessage(site, "64=121|1=1|7=22|32=B|25=10|2=OCTOKEN|999=A AMP; B|");
        Assert.Matches("^64=121\\|1=1\\|7=22\\|32=B\\|25=10\\|2=[0-9a-f]{32}\\|999=A & B$", message);
        // The same token shows up in a later message from the same session.
        Assert.Contains(Regex.Match(message, "2=([0-9a-f]{32})").Groups[1].Value, SentMessage(site, "64=259|4=SESSION"));
    }

    [Fact]
    public void SorDepthQueuesItWithTheSessionsToken()
    {
        Site site = Site.LoggedIn();
        string message = SentMessage(site, "64=259|1=1|7=22|4=SESSION");
        Assert.Matches("^64=259\\|1=1\\|7=22\\|4=[0-9a-f]{32}$", message);
    }

    [Fact]
    public void SorDetailsOfTheUnderlying()
    {
        Site site = Site.LoggedIn();
        // Answers the NSE and BSE codes, a $, then the description; a derivative answers only "$".
        Assert.Equal("NSE:22;BSE:500410$ACC LIMITED EQ", site.Post("64=226|7=22|1=1|43="));
        Assert.Equal("NSE:2885;BSE:500325$RELIANCE INDUSTRIES LTD EQ", site.Post("64=226|7=2885|1=1|43="));
        Assert.Equal("$", site.Post("64=226|7=35001|1=2|43=31DEC2026"));
    }

    [Fact]
    public void SorOrderNumberIsTheUsers()
    {
        // Each user has their own SOR order number.
        Assert.Equal("7005", Site.LoggedIn().Post("64=227"));
        Assert.Equal("7100", Site.LoggedIn("OTHER", "other123").Post("64=227"));
    }

    [Fact]
    public void DpSearchByIdOrNameLeavesInactiveOut()
    {
        Site site = Site.LoggedIn();
        // Ids match by prefix regardless of case and names by part; IN300999 is left out.
        Assert.Equal("IN300126-HDFC BANK LTD|IN300214-ICICI BANK LTD", site.Post("64=410|666=in30"));
        Assert.Equal("12010600-ANGEL ONE LTD", site.Post("64=410|666=1201"));
        Assert.Equal("IN300126-HDFC BANK LTD", site.Post("64=410|666=hdfc"));
        Assert.Equal("", site.Post("64=410|666=IN300999"));
    }

    [Fact]
    public void DuplicateAlertPlainAndPredefined()
    {
        Site site = Site.LoggedIn();
        // An alert matching a saved one answers non-zero; changing the operator, token, predefined
        // value or user answers 0.
        Assert.Equal("7", site.Post("64=260|9999=LTP$>$$2300$1$22$1"));
        Assert.Equal("0", site.Post("64=260|9999=LTP$<$$2300$1$22$1"));
        Assert.Equal("0", site.Post("64=260|9999=LTP$>$$2300$1$2885$1"));
        Assert.Equal("1", site.Post("64=260|9999=LTP$>$HIGH$5$1$2885$2"));
        Assert.Equal("0", site.Post("64=260|9999=LTP$>$HIGH$6$1$2885$2"));
        Assert.Equal("0", Site.LoggedIn("OTHER", "other123").Post("64=260|9999=LTP$>$$2300$1$22$1"));
    }

    [Fact]
    public void RejectedNoticeIsStored()
    {
        Site site = Site.LoggedIn();
        // A numeric 7 is stored (0); "twelve" is refused (1).
        Assert.Equal("0", site.Post("64=901|7=12|395=127.0.0.1"));
        Assert.Equal("1", site.Post("64=901|7=twelve|395=127.0.0.1"));
    }
}
