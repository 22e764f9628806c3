using System.Web;

/// <summary>
/// The base of the site's pages.
/// </summary>
public class BasePage : System.Web.UI.Page
{
}

namespace ASP
{
    /// <summary>
    /// The site's application class (there is no Global.asax).
    /// </summary>
    public class global_asax : HttpApplication
    {
    }
}
