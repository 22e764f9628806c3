/*
 * Tests log-in, session checks, logout, the client error log, server time and market status. A
 * failed log-in or an ended session makes guarded requests answer SessionExpired. Logout is
 * checked through the message it queues, and the error log through the file under App_Data.
 */
using Xunit;

namespace Backend.Tests;

/// <summary>Log-in, session check, logout, client error log, server time and market status.</summary>
public class SessionTests
{
    [Fact]
    public void LoginAcceptsOnlyTheRightPassword()
    {
        Site wrong = new Site();
        // A failed log-in answers 1, and the session's requests then answer SessionExpired.
        Assert.Equal("1", wrong.Login("DEMO", "nope"));
        Assert.Equal("SessionExpired", wrong.Post("64=6010"));
        Site right = new Site();
        // The user id matches without regard to case.
        Assert.Equal("0", right.Login("demo", "demo123"));
        Assert.Equal("", right.Post("64=6010"));
    }

    [Fact]
    public void ExpiredCodesUnknownCodesAndMissingParam()
    {
        Site site = Site.LoggedIn();
        // Some codes answer SessionExpired even when logged in, an unknown code answers empty, and
        // a post without param answers SessionExpired.
        Assert.Equal("SessionExpired", site.Post("64=510"));
        Assert.Equal("SessionExpired", site.Post("64=511"));
        Assert.Equal("", site.Post("64=4242"));
        Assert.Equal("SessionExpired", site.Send("AJAXDataFetcher.aspx", new() { ["x"] = "1" }).Content.ReadAsStringAsync().Result);
        Assert.Equal("SessionExpired", new Site().Post("64=127|1=1|7=22"));
    }

    [Theory]
    [InlineData("504")]
    [InlineData("604")]
    public void LogoutQueuesTheTokenAndEndsTheSession(string code)
    {
        Site site = Site.LoggedIn();
        int before = Site.QueueMessages().Length;
        Assert.Equal("0", site.Post("64=" + code));
        string[] messages = Site.QueueMessages();
        Assert.Equal(before + 1, messages.Length);
        // The queued text is the code plus a 32-hex OCTOKEN; afterwards the session is over.
        Assert.Matches("^64=" + code + "\\|OCTOKEN=[0-9a-f]{32}$", messages[^1]);
        Assert.Equal("SessionExpired", site.Post("64=6010"));
    }

    [Fact]
    public void ClientErrorIsAppendedToTheLog()
    {
        // A unique suffix lets the check find this run's line in the shared log.
        string error = "boom" + Guid.NewGuid().ToString("N");
        Assert.Equal("", Site.LoggedIn().Post("64=505|sClass=Chart.js|sFunction=Draw|sError=" + error));
        Assert.Contains("| Chart.js | Draw | " + error, File.ReadAllText(Path.Combine(Site.AppData, "ErrorLog.txt")));
    }

    [Fact]
    public void ServerTimeIsTheDatabaseClock()
    {
        // Assumes the site and the test share a clock; two minutes covers slow runs.
        DateTime time = DateTime.Parse(Site.LoggedIn().Post("64=506"));
        Assert.True(Math.Abs((time - DateTime.Now).TotalMinutes) < 2);
    }

    [Fact]
    public void DynamicServerTimeIsHHmmss()
    {
        Site site = Site.LoggedIn();
        foreach (string answer in new[] { site.Post("64=556"), site.Post("64=556") })
        {
            Assert.Matches("^[0-2][0-9][0-5][0-9][0-5][0-9]$", answer);
            // TimeSpan's hh is hours 0–23, so "153000" parses as 15:30:00.
            TimeSpan time = TimeSpan.ParseExact(answer, "hhmmss", null);
            Assert.True(Math.Abs((time - DateTime.Now.TimeOfDay).TotalMinutes) < 2);
        }
    }

    [Fact]
    public void MarketStatusAnswersEverySeededStatus()
    {
        string answer = Site.LoggedIn().Post("64=110");
        // Statuses come keyed by segment number, ending with 100=15:30:00.
        Assert.StartsWith("1=Open|2=Open|3=Open|4=Normal Market Open|5=Pre-open Closed|7=Open|9=Normal Market Open|11=Unavailable|13=Closed|", answer);
        Assert.EndsWith("|25=Unavailable|19=Open|33=Call Auction Closed|100=15:30:00", answer);
    }
}
