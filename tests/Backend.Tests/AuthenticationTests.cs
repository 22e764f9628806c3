/*
 * Tests second-level authentication and registration checks against the running site. Each test
 * builds its own Site sessions, posts pipe-separated param strings and compares the text answers.
 * Some codes are issued by one request and checked by another in the same session. The Encrypt
 * helper must produce what the site decrypts: a SHA-256-derived AES key and the IV ahead of the
 * ciphertext.
 */
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Backend.Tests;

/// <summary>Second-level authentication, console unlock and registration checks.</summary>
public class AuthenticationTests
{
    /// <summary>AES-CBC with the SHA-256 of the site's EncryptionKey setting, IV first, Base64.</summary>
    private static string Encrypt(string text)
    {
        using Aes aes = Aes.Create();
        // Hashing the key text always yields 32 bytes, so this is an AES-256 key; if it differs
        // from the site's setting, even the right password answers N.
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("Backend-Console-Key"));
        // Aes.Create gives a fresh random IV each call, so it is sent as the first 16 bytes;
        // "demo123" pads to one 16-byte block, giving 32 bytes and 44 Base64 characters.
        return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)).ToArray());
    }

    [Fact]
    public void UnlockConsoleWithTheEncryptedPassword()
    {
        Site site = Site.LoggedIn();
        Assert.Equal("Y", site.Post("64=700|68=" + Encrypt("demo123")));
        Assert.Equal("N", site.Post("64=700|68=" + Encrypt("demo124")));
        // Plain Base64 of 28 bytes leaves 12 bytes after a 16-byte IV, not a whole block, so it
        // cannot decrypt and must answer N rather than fail.
        Assert.Equal("N", site.Post("64=700|68=" + Convert.ToBase64String(Encoding.UTF8.GetBytes("demo123demo123demo123demo123"))));
    }

    [Fact]
    public void OtpAcceptsOnlyTheIssuedCode()
    {
        Site site = Site.LoggedIn();
        string code = site.Post("64=899|1118=5");
        Assert.Matches("^[0-9]{6}$", code);
        // Picks a six-digit code that surely differs from the issued one, so the wrong-code answer
        // of 1 is certain.
        Assert.Equal("1", site.Post("64=800|68=" + (code == "123456" ? "654321" : "123456")));
        Assert.Equal("0", site.Post("64=800|68=" + code));
        // A session whose login failed (answering 1) can still be issued a code and have it
        // accepted.
        Site beforeLogin = new Site();
        Assert.Equal("1", beforeLogin.Login("DEMO", "wrong"));
        Assert.Equal("0", beforeLogin.Post("64=800|68=" + beforeLogin.Post("64=899|1118=5")));
    }

    [Fact]
    public void ValidCipherIsAccepted()
    {
        Site site = Site.LoggedIn();
        string cipher = site.Post("64=898");
        Assert.Matches("^[0-9]{6}$", cipher);
        Assert.Equal("0", site.Post("64=800|68=" + cipher));
        Site beforeLogin = new Site();
        Assert.Equal("1", beforeLogin.Login("DEMO", "wrong"));
        cipher = beforeLogin.Post("64=898");
        Assert.Matches("^[0-9]{6}$", cipher);
        Assert.Equal("0", beforeLogin.Post("64=800|68=" + cipher));
    }

    [Fact]
    public void SynchronizeNeedsTwoIssuedCodesInOrder()
    {
        Site site = Site.LoggedIn();
        string first = site.Post("64=899|1118=5"), second = site.Post("64=899|1118=5");
        // Of the two codes issued in turn, only the first under 68 with the second under 111
        // answers 0; the swapped pairing answers 1.
        Assert.Equal("1", site.Post("64=1001|68=" + second + "|111=" + first));
        Assert.Equal("0", site.Post("64=1001|68=" + first + "|111=" + second));
    }

    [Fact]
    public void AuthStatusFollowsTheService()
    {
        // This session's login fails, yet it is still used for the status checks below.
        Site userIdOnly = new Site();
        Assert.Equal("1", userIdOnly.Login("OTHER", "wrong"));
        Assert.Equal("1", userIdOnly.Post("64=900"));
        Site site = Site.LoggedIn("OTHER", "other123");
        Assert.Equal("1", site.Post("64=900|1003=N"));
        Assert.Equal("0", site.Post("64=800|68=" + site.Post("64=899|1118=5")));
        Assert.Equal("0", site.Post("64=900|1003=Y"));
        // After the logged-in session turns the status on, the failed-login session also answers
        // 0, so the status follows the user, not the session.
        Assert.Equal("0", userIdOnly.Post("64=900"));
    }

    [Fact]
    public void MobileNumberAvailability()
    {
        // Availability needs no login; 9876543210 is already registered in the seeded data.
        Assert.Equal("taken", new Site().Post("64=165|166=9876543210"));
        Assert.Equal("free", new Site().Post("64=165|166=9000000001"));
    }

    [Fact]
    public void UserIdAvailability()
    {
        Assert.Equal("taken", new Site().Post("64=167|168=other"));
        Assert.Equal("free", new Site().Post("64=167|168=newtrader"));
    }
}
