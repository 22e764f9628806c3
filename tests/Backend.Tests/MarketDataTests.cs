/*
 * Tests market-data requests against the seeded scrips of the running site, so every expected
 * figure is tied to that data. Most answers are pipe-separated key=value strings echoing the
 * segment and token asked for. Chart points are read as raw bytes, and combined depth is checked
 * by following its redirect by hand to the rendered page.
 */
using System.Text;
using Xunit;

namespace Backend.Tests;

/// <summary>Market data: depth, market watch, indices, scrip look-ups, bhav copy, margin plus, charts.</summary>
public class MarketDataTests
{
    /// <summary>
    /// The index test below uses this user agent for tablet behaviour; the lookup test in the
    /// profile tests uses a shorter iPad string.
    /// </summary>
    private const string IPad = "Mozilla/5.0 (iPad; CPU OS 17_0 like Mac OS X)";

    [Fact]
    public void BestFiveAnswersTheScripsOwnDepth()
    {
        Site site = Site.LoggedIn();
        string acc = site.Post("64=127|1=1|7=22");
        // The depth answer echoes segment and token, then five blocks from Level=1 to Level=5.
        Assert.StartsWith("1=1|7=22|Level=1|2=122|3=2250.45|5=2250.55|6=172|", acc);
        Assert.EndsWith("|Level=5|2=522|3=2250.25|5=2250.75|6=772", acc);
        Assert.StartsWith("1=2|7=35001|Level=1|2=181|3=24380.35|", site.Post("64=127|1=2|7=35001"));
        // An unknown token or an unknown segment answers an empty string, not an error.
        Assert.Equal("", site.Post("64=127|1=1|7=99999"));
        Assert.Equal("", site.Post("64=127|1=77|7=22"));
    }

    [Fact]
    public void MarketWatchRefreshAnswersOnlyOnTimerFlag()
    {
        Site site = Site.LoggedIn();
        // Scrips are separated by | and their fields by $; Module is sent as its own form field.
        string answer = site.Post("64=206|230=1|1=1$7=22|1=2$7=35001|", "MW");
        // The answer begins with Module=MW, then each scrip's fields in request order, with no
        // marker between scrips but the next 1= key.
        Assert.StartsWith("Module=MW|1=1|7=22|29=EQUITY|31=ACC|", answer);
        Assert.Contains("|8=2250.5|73=2240|74=2262|75=2231|76=2249.5|79=154300|1=2|7=35001|", answer);
        Assert.EndsWith("|8=24380.4|73=24300|74=24410|75=24250.1|76=24288.5|79=1250000", answer);
        // Only the flag value 1 answers; 2 gets an empty string.
        Assert.Equal("", site.Post("64=206|230=2|1=1$7=22|", "MW"));
    }

    [Fact]
    public void ReferenceRateOfEachScrip()
    {
        // One RefRate per scrip, in the order the scrips were sent.
        Assert.Equal("1=1|7=22|RefRate=2248|1=2|7=35001|RefRate=24390", Site.LoggedIn().Post("64=268|1=1$7=22|1=2$7=35001|"));
    }

    [Fact]
    public void SavedIndicesAreAnsweredWithTheirValues()
    {
        Site site = Site.LoggedIn("OTHER", "other123");
        // The OTHER user starts with no saved indices.
        Assert.Equal("", site.Post("64=553"));
        Assert.Equal("0", site.Post("64=554|INDIA VIX@@26017|BANK#NIFTY@@26009|"));
        // A # in a saved name comes back as &: BANK#NIFTY is answered as BANK&NIFTY.
        Assert.Equal("INDIA VIX@@26017|BANK&NIFTY@@26009|", site.Post("64=553"));
        string values = "7=26017|1001=INDIA VIX|8=14.25|76=14.8|7=26009|1001=NIFTY BANK|8=52100.3|76=52500";
        // Both request codes answer the same values for the saved indices, with names taken from
        // the master (NIFTY BANK).
        Assert.Equal(values, site.Post("64=1002"));
        Assert.Equal(values, site.Post("64=262"));
    }

    [Fact]
    public void TabletIndexValuesComeFromTheRequest()
    {
        // On a tablet the index comes from the request (1=9$7=1) rather than the saved list.
        Assert.Equal("7=1|1001=SENSEX|8=80200.1|76=80010", Site.LoggedIn(userAgent: IPad).Post("64=262|1=9$7=1|"));
    }

    [Fact]
    public void SegmentTokenOfSymbolAndExpiry()
    {
        Site site = Site.LoggedIn();
        // Symbol@@expiry maps to segment and token; an expiry with no contract answers empty.
        Assert.Equal("1=2|7=35001", site.Post("64=552|NIFTY@@31DEC2026"));
        Assert.Equal("", site.Post("64=552|NIFTY@@30JAN2027"));
    }

    [Fact]
    public void ScripDetailsMapExchangeAndInstrument()
    {
        Site site = Site.LoggedIn();
        // EQUITIES on NSE maps to EQUITY, lower-case acc matches ACC, and an equity has empty
        // expiry and option type with strike 0.
        Assert.Equal("1=1|7=22|29=EQUITY|31=ACC|33=|34=|35=0|1001=ACC LIMITED", site.Post("64=263|29=EQUITIES|200=NSE|31=acc"));
        Assert.Equal("1=2|7=35002|29=OPTSTK|31=RELIANCE|33=31DEC2026|34=CE|35=1300|1001=RELIANCE 31DEC2026 CE 1300",
            site.Post("64=263|29=OPTSTK|200=NSE|31=RELIANCE|33=31DEC2026|34=CE|35=1300"));
        // The PE at the same strike is not in the master, so the answer is empty.
        Assert.Equal("", site.Post("64=263|29=OPTSTK|200=NSE|31=RELIANCE|33=31DEC2026|34=PE|35=1300"));
    }

    [Fact]
    public void SearchScripsByNameOrIsin()
    {
        Site site = Site.LoggedIn();
        // 668=1 is used with names and 668=2 with ISIN prefixes; "ma" and the six-character
        // "INE002" find nothing, "mah" and "INE002A" do, and each match ends in a space.
        Assert.Equal("", site.Post("64=411|667=ma|668=1"));
        Assert.Equal("MAHINDRA & MAHINDRA LTD - INE101A01026 ", site.Post("64=411|667=mah|668=1"));
        Assert.Equal("", site.Post("64=411|667=INE002|668=2"));
        Assert.Equal("RELIANCE INDUSTRIES LTD - INE002A01018 ", site.Post("64=411|667=INE002A|668=2"));
    }

    [Fact]
    public void BhavCopyOfTheScrip()
    {
        Site site = Site.LoggedIn();
        Assert.Equal("1=1|7=22|TradeDate=2026-12-10|73=2231|74=2255|75=2220.5|76=2249.5|PrevClose=2230|79=132000", site.Post("64=228|1=1|7=22"));
        Assert.Equal("1=2|7=35001|TradeDate=2026-12-10|73=24200|74=24320|75=24150|76=24288.5|PrevClose=24190|79=1100000", site.Post("64=228|1=2|7=35001"));
    }

    [Fact]
    public void PreOpenStatusFromTheScripMaster()
    {
        Site site = Site.LoggedIn();
        // The MSX, SPOS and PREOPEN flags differ between the two scrips of the master.
        Assert.Equal("1=1|7=22|MSX=1|SPOS=0|PREOPEN=1", site.Post("64=267|7=22|1=1"));
        Assert.Equal("1=1|7=2885|MSX=0|SPOS=1|PREOPEN=0", site.Post("64=267|7=2885|1=1"));
    }

    [Fact]
    public void MarginPlusFromLastPriceAndSegmentSettings()
    {
        Site site = Site.LoggedIn();
        // Margin 2250.5 × 20% = 450.1; the buy trigger 2250.5 × 0.98 = 2205.49 is 2% below the
        // last price.
        Assert.Equal("8=2250.5|MarginPercent=20|Margin=450.1|TriggerPrice=2205.49", site.Post("64=264|7=22|1=1|32=B"));
        // 24380.4 × 10% = 2438.04; the sell trigger 24380.4 × 1.01 = 24624.204 is shown as
        // 24624.20.
        Assert.Equal("8=24380.4|MarginPercent=10|Margin=2438.04|TriggerPrice=24624.20", site.Post("64=264|7=35001|1=2|32=S"));
    }

    [Fact]
    public void ChartPointsAreAnsweredAsBytes()
    {
        Site site = Site.LoggedIn();
        // Chart points arrive as raw CSV bytes with a header line.
        HttpResponseMessage response = site.PostRaw("64=-27|1=1|7=2885");
        Assert.Equal("time,price,volume\n09:15,1285,5000\n09:30,1287.2,3000\n", Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result));
        // A scrip with no points still answers 200, with only the header.
        response = site.PostRaw("64=-27|1=1|7=2031");
        Assert.Equal(200, (int)response.StatusCode);
        Assert.Equal("time,price,volume\n", response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void BannedScripOnlyWhenTheUserChecks()
    {
        // DEMO gets 2 for the banned scrip and 0 for another; OTHER gets 0 for the same scrip.
        Assert.Equal("2", Site.LoggedIn().Post("64=1010|1=2|7=35002"));
        Assert.Equal("0", Site.LoggedIn().Post("64=1010|1=2|7=35001"));
        Assert.Equal("0", Site.LoggedIn("OTHER", "other123").Post("64=1010|1=2|7=35002"));
    }

    [Fact]
    public void CombinedDepthRedirectsToThePageThatShowsTheDepth()
    {
        Site site = Site.LoggedIn();
        // Inside SD, # stands for = and $ for |, so 1#1$7#22 reaches the location as 1=1|7=22.
        HttpResponseMessage response = site.PostRaw("64=266|SD=1#1$7#22$1#2$7#35001|ScripDes=ACC");
        Assert.Equal(302, (int)response.StatusCode);
        string location = response.Headers.Location.OriginalString;
        Assert.StartsWith("/Trading/CombinedDepth.aspx?SD=1=1|7=22|1=2|7=35001&ScripDescription=ACC", location);
        // Auto-redirect is off, so the location is fetched by hand; its rows match Level 5 of ACC
        // and Level 1 of NIFTY.
        string page = site.Get(location);
        Assert.Contains("<h3>ACC</h3>", page);
        Assert.Contains("<tr><td>522</td><td>2250.25</td><td>2250.75</td><td>772</td></tr>", page);
        Assert.Contains("<tr><td>181</td><td>24380.35</td><td>24380.45</td><td>174</td></tr>", page);
    }
}
