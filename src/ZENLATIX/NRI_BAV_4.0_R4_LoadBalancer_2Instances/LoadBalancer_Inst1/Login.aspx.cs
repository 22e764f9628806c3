using System;
using System.Web.SessionState;
using FT;
using User = FT.TradingBL.User;

/// <summary>
/// Logs a user in from the posted UserId, GroupId and Password: answers "0" and keeps the user in the
/// session when the password is right, else "1".
/// </summary>
public class Login : BasePage, IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["UserID"] = Request.Form["UserId"];
        Session["GroupId"] = Request.Form["GroupId"];
        User objUser = new User(Request.Form["UserId"] ?? string.Empty, Request.Form["GroupId"] ?? string.Empty);
        if (objUser.AuthenticateUserPassword(Request.Form["Password"]))
        {
            objUser.OCToken = Guid.NewGuid().ToString("N");
            objUser.ProfileList = objUser.GetProfileList();
            SessionManager.SetLoggedinUser(objUser);
            Response.Write("0");
        }
        else
            Response.Write("1");
    }
}
