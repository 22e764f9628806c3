/*
 * Answers the browser's AJAX posts by reading the form field "param", a pipe-separated list of
 * id=value pairs whose field 64 holds a numeric message code, and dispatching on that code to one
 * handler per request kind. Most handlers first check the session with
 * SessionManager.ValidateAJAXSession, then call business-layer or database helpers using
 * connection strings held on the logged-in user, and return a delimited string for client script
 * to turn into HTML. Handlers for grids and lookups build a throwaway Page, render a user control
 * into it with Server.Execute, and return the inner XML of a wrapper element. ProcessRequest's
 * finally block always writes exactly one reply: "SessionExpired" when validation failed or an
 * exception escaped, raw bytes for chart code -27, and the handler's string otherwise. The page
 * keeps per-request state in the market-status table and the lazily created auth service, and
 * keeps a clock offset and profile name in session.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.IO;
using System.Web.SessionState;
using System.Text;
using FT;
using FT.TradingBL;
using FT.GenericBL;
using System.Reflection;
using System.Web.UI.HtmlControls;
using SecondLevelAuth;
using FT.UserBL;
using System.Text.RegularExpressions;
using FT.Constant;
using TradingBL = FT.TradingBL;
using GenericBL = FT.GenericBL;
using User = FT.TradingBL.User;
/// <summary>
/// This class is responsible for generating dynamic contents and 
/// sending requested strings back to the browser.
/// 
/// Steps:
///    a.	Create a response string as per table's structure and in the same way as EngineClient does.
///    b.	Then Return this string to the client (i.e. browser window).
///    c.	Then Java Script function of the client will try to make an HTML string out of the     
///     	response string and would show the result.
///      
/// Caution:
///    a.	The built HTML string from the response string should exactly match the table structure as it is 
///         designed presently.
/// </summary>

public class AJAXDataFetcher : BasePage, IRequiresSessionState
{
    #region Private Variables
    /// <summary>
    /// Record separator for request and response strings; GetMktSgmntId, GetScrpTknId and GetMWData
    /// split on it, and GetMarketStatusResponse joins its pairs with element 0.
    /// </summary>
    char[] cRecordDelimeter = { '|' };
    /// <summary>
    /// Filled by GetMarketStatusResponse on each market status request and read only there, so it
    /// holds data only for the request that set it.
    /// </summary>
    private Hashtable htMktStatus;
    /// <summary>
    /// Created on first use in CheckAuthStatus and reused for any later call on the same page
    /// instance; it stays null when no request needs it.
    /// </summary>
    Service authService;
    #endregion
    #region Page Properties

    /// <summary>
    /// Typed accessor that casts the context's profile object, hiding the base page member of the
    /// same name.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }
    /// <summary>
    /// Typed accessor that casts the running application instance to the site's generated global
    /// application class.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    #endregion


    #region Use Case Page Load

    /// <summary>
    /// Use case  : Page_Load           
    /// Input     : 
    /// Description   : This use case is used to handle incoming AJAX requests and send back the       
    ///               responses.           
    /// Output    : 
    /// </summary>
    /// <param name="sender">page load event in asp</param>
    /// <param name="e"></param>
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // All request handling, including writing and completing the response, happens in
        // ProcessRequest; nothing else runs on load.
        ProcessRequest();
    }
    /// <summary>
    /// This function process the RAW string that has been posted from the browser.
    /// </summary>
    private void ProcessRequest()
    {
        // Stays false unless a case succeeds; the finally block turns false into the
        // "SessionExpired" reply, so any early break, missing parameter or exception ends there.
        bool boolValid = false;
        string strResponse = string.Empty;
        // Used only by message code -27; every other path writes strResponse instead.
        byte[] byResponse = null;
        string strModule = string.Empty;
        // Kept outside the try so the finally block can still tell whether the binary chart reply
        // is due.
        int iMessageCode = 0;
        try
        {
            // May be null when no one is logged in; it is passed as-is to ValidateAJAXSession, and
            // some handlers below fetch the user again themselves.
            User objUser = SessionManager.GetLoggedinUser;
            // With no "param" field the switch never runs and boolValid stays false, so the client
            // gets "SessionExpired".
            if (Request.Form["param"] != null )
            {
                if ( Request.Form["Module"] != null)
                    strModule = Request.Form["Module"];
                // Parameter sent has a RAW string.
                string strRequest = Request.Form["param"];
                // An empty "param" also skips dispatch and ends as "SessionExpired".
                if (strRequest.Length > 0)
                {
                    // Find out message code.
                    iMessageCode = GetMessageCode(strRequest);
                    // Process and respond accordingly
                    switch (iMessageCode)
                    {
                        // BEST 5 REQUEST
                        case 127:
                            {
                                // When session validation fails, the break leaves boolValid false
                                // and strResponse empty, so the finally block replies
                                // "SessionExpired" instead of data.
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetBestFiveResponse(strRequest);
                                boolValid = true;
                                break;
                            }
                        // MARKET WATCH DATA REQUEST
                        case 206:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetMWData(strRequest,strModule);
                                boolValid = true;
                                break;
                            }
                        // REFERENCE RATE REQUEST
                        case 268:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetReferenceRateData(strRequest);
                                boolValid = true;
                                break;
                            }
                        // SAVE PROFILE MODIFICATION
                        case 117:
                            {
                                // Profile, lookup, index, alert and chart cases pass true to
                                // ValidateAJAXSession, while the market data and order cases pass
                                // false; keep the same flag when adding a similar case.
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = SaveModifiedProfile(strRequest);
                                boolValid = true;
                                break;
                            }
                        // PROFILE CHANGED
                        case 501:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetChangedProfile(strRequest);
                                boolValid = true;
                                break;
                            }
                        // SAVE PROFILE SEQUENCE
                        case 500:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = SaveProfileSequence(strRequest);
                                boolValid = true;
                                break;
                            }
                        // RELOAD PROFILE LIST
                        case 502:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = ReloadProfiles();
                                boolValid = true;
                                break;
                            }
                        // LOOKUP DATA
                        case 503:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetLookupResults(strRequest);
                                boolValid = true;
                                break;
                            }
                        // DEFERRED LOGOUT
                        case 504:
                            {
                                // No session check here; if no user is logged in,
                                // GetLoggedinUser's result is dereferenced, the exception is
                                // caught below, and the reply becomes "SessionExpired".
                                strResponse = SessionManager.GetLoggedinUser.SendLogoutRequest().ToString();
                                boolValid = true;
                                break;
                            }
                        // Same shape as code 504 but calls SendForceLogoutRequest; also runs
                        // without a prior session check.
                        case 604:
                            {
                                strResponse = SessionManager.GetLoggedinUser.SendForceLogoutRequest().ToString();
                                boolValid = true;
                                break;
                            }
                        // LOG CLIENT SIDE ERRORS
                        case 505:
                            {
                                // Client error logging runs with no session check and always
                                // replies with an empty string.
                                strResponse = WriteErrorMessage(strRequest);
                                boolValid = true;
                                break;
                            }
                        // GET SERVER TIME
                        case 506:
                            {
                                strResponse = GetServerDateTime();
                                boolValid = true;
                                break;
                            }
                        // GET MARKET STATUS RESPONSE
                        case 110:
                            {
                                // No session check before this call, though
                                // GetMarketStatusResponse reads the logged-in user's connection
                                // string.
                                strResponse = GetMarketStatusResponse();
                                boolValid = true;
                                break;
                            }
                        // BUY ORDER REQUEST
                        case 122:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                // Codes 122, 123, 124 and 150 all answer with the freshly rendered
                                // order book; the request string itself is not passed on.
                                strResponse = GetOrderBookData();
                                boolValid = true;
                                break;
                            }
                        // SELL ORDER REQUEST
                        case 123:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetOrderBookData();
                                boolValid = true;
                                break;
                            }
                        // CANCEL ORDER REQUEST
                        case 124:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetOrderBookData();
                                boolValid = true;
                                break;
                            }
                        // MODIFY ORDER REQUEST
                        case 150:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetOrderBookData();
                                boolValid = true;
                                break;
                            }
                        // ORDER BOOK REQUEST
                        case 137:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                // Code 137 answers with the rendered trade book control.
                                strResponse = GetTradeBookData();
                                boolValid = true;
                                break;
                            }
                        // PWD VALIDATION TO LOGIN (TIMER FEATURE)
                        case 700:
                            {
                                // The password check runs first; a "Y" needs the session to pass
                                // validation with true and an "N" with false. An empty reply, such
                                // as when field 68 is missing, matches neither, so the client gets
                                // "SessionExpired".
                                strResponse = ValidatePwdToUnlockConsole(strRequest);
                                if (strResponse == "Y" && SessionManager.ValidateAJAXSession(true, objUser) == true)
                                    boolValid = true;
                                else if (strResponse == "N" && SessionManager.ValidateAJAXSession(false, objUser) == true)
                                    boolValid = true;
                                break;
                            }
                        // SUBMIT ORDER REQUEST
                        case 121:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = SubmitOrder(strRequest);
                                boolValid = true;
                                break;
                            }
                        // VALIDATE OTP
                        case 800:
                            {
                                // OTP and cipher codes 800, 899 and 898 skip session validation
                                // because their handlers fall back to the UserID and GroupId kept
                                // in session when no user is logged in.
                                strResponse = ValidateOtp(strRequest);
                                boolValid = true;
                                break;
                            }
                        // RE-GENERATE CIPHER
                        case 899:
                            {
                                strResponse = GenerateCipher(strRequest);
                                boolValid = true;
                                break;
                            }
                        // VALIDATE CIPHER
                        case 898:
                            {
                                strResponse = ValidateCipher();
                                boolValid = true;
                                break;
                            }
                        // Second-level auth status check, answered with a numeric success or
                        // failure code from CheckAuthStatus.
                        case 900:
                            {
                                strResponse = CheckAuthStatus(strRequest);
                                boolValid = true;
                                break;
                            }
                        // SEARCH DP FROM MASTER
                        case 410:
                            {
                                // Codes 410, 226, 227 and 259 run without session validation;
                                // their handlers read the cache or the logged-in user directly.
                                strResponse = SearchDP(strRequest);
                                boolValid = true;
                                break;
                            }
                        // Message type for Underlying details for SOR selection
                        case 226:
                            {
                                strResponse = ProcessSORRequest(strRequest);
                                boolValid = true;
                                break;
                            }
                        // Message type for SOR ID Generation
                        case 227:
                            {
                                strResponse = ProcessSORIDGenerationRequest(strRequest);
                                boolValid = true;
                                break;
                            }
                        // Message type for SOR Allocation response
                        case 259:
                            {
                                strResponse = ProcessSORDepthRequest(strRequest);
                                boolValid = true;
                                break;
                            }
                        // BhavCopy Request
                        case 228:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetBhavCopyData(strRequest);
                                boolValid = true;
                                break;
                            }
                        // Check if Duplicate Alert Conditions are present or not
                        case 260:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = IsDuplicateRecord(strRequest);
                                boolValid = true;
                                break;
                            }
                        // Profile Rename
                        case 513:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = ChangeProfileName(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 554:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = ProcessMoreIndiceRequest(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 553:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetMoreIndice();
                                boolValid = true;
                                break;
                            }
                        case 552:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetSegmentToken(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 263:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetScripDetails(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 556:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetDynamicServerDateTime();
                                boolValid = true;
                                break;
                            }
                        case 262:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                // Tablet devices send the scrips to subscribe in the request,
                                // whereas other devices get the user's stored index list.
                                if (Utility.IsTabletDevice() == true)
                                    strResponse = GetIndexResponse(strRequest);
                                else
                                    strResponse = GetIndexResponse();
                                boolValid = true;
                                break;
                            }
                        case 264:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                // Both connection strings are taken from the logged-in user here
                                // and passed down, so the handler needs no session access of its
                                // own.
                                strResponse = GetMarginPlusResponse(strRequest, SessionManager.GetLoggedinUser.UserInfo.OMConString
                                    , SessionManager.GetLoggedinUser.UserInfo.OFConString);
                                boolValid = true;
                                break;
                            }
                        case 267:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = GetMSXSPOS_PREOPENStatus(strRequest, SessionManager.GetLoggedinUser.UserInfo.OMConString
                                    ,SessionManager.GetLoggedinUser.UserInfo.OCTransactionDBConString);
                                boolValid = true;
                                break;
                            }
                        case 266:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                // Set before the call because LoadCombinedDepth ends in
                                // Response.Redirect, which stops the request by throwing; an
                                // assignment placed after it would not run.
                                boolValid = true;
                                LoadCombinedDepth(strRequest);
                                break;

                            }
                        // Mobile and user id availability checks and scrip search run without
                        // session validation.
                        case 165: {
                                strResponse = CheckMobileAvail(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 167: {
                                strResponse = CheckUserIDAvail(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 411: {
                                strResponse = SearchScrips(strRequest);
                                boolValid = true;
                                break;
                            }
                        case 901: {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = SubmitRejectedNoticeDetails(strRequest, objUser);
                                boolValid = true;
                                break;
                            }
                        case -27: {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                // The binary chart result goes to byResponse, and the finally
                                // block writes it with BinaryWrite because iMessageCode is -27.
                                byResponse = GetChartData(strRequest, objUser);
                                boolValid = true;
                                break;

                            }
                        // INDEX SUBSCRIPTION
                        case 1002:
                            {
                                if (SessionManager.ValidateAJAXSession(false, objUser) == false)
                                    break;
                                strResponse = GetIndexResponse();
                                boolValid = true;
                                break;
                            }
                        // SYNCHRONIZE OTP TOKEN
                        case 1001:
                            {
                                strResponse = Synchronize(strRequest);
                                boolValid = true;
                                break;
                            }
                        // SESSION CHECK
                        case 6010:
                            {
                                // Session probe only: the reply is an empty string when the
                                // session is valid and "SessionExpired" when it is not.
                                boolValid = SessionManager.ValidateAJAXSession(false, objUser);
                                break;
                            }
                        // BANNED SCRIP CHECK
                        case 1010:
                            {
                                if (SessionManager.ValidateAJAXSession(true, objUser) == false)
                                    break;
                                strResponse = CheckIfBannedScrip(strRequest);
                                boolValid = true;
                                break;
                            }
                        // These requests are answered as expired sessions
                        case 510:
                        // Codes 510 and 511 break with boolValid still false, so they are always
                        // answered with "SessionExpired".
                        case 511:
                            break;
                        // Unknown message codes count as valid and get an empty reply rather than
                        // "SessionExpired".
                        default:
                            boolValid = true;
                            break;
                    }
                }
            }
            
            
        }
        catch (Exception ex)
        {
            // Any uncaught exception, including one from parsing a missing field 64, is logged and
            // the reply falls back to "SessionExpired", because boolValid is still false.
            strResponse = string.Empty;
            GenericBL.ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "ProcessRequest", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        finally
        {
            // Exactly one reply is written: "SessionExpired", chart bytes, or the handler's
            // string, which may be empty.
            if (boolValid == false)
                Response.Write("SessionExpired");
            else if (iMessageCode == -27)
                Response.BinaryWrite(byResponse);
            else
            {
               
                    Response.Write(strResponse);
                
            }
        
            // Flushing and then CompleteRequest sends the reply at once and skips the rest of the
            // ASP.NET pipeline, so no page markup is added after the AJAX payload.
            Response.Flush();
            Context.ApplicationInstance.CompleteRequest();
        }
    }
    #region Common Methods
    /// <summary>
    /// This method is used to check if mobile number is already registered or not
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string CheckMobileAvail(string strParam)
    {
        // Reads field 166 as the mobile number and returns the first message of the availability
        // check; any failure is logged and answered with "1".
        GenericBL.GenericResponse objResponse = null;
        string[] strArr = null;
        string strUserMobNo = string.Empty;
        string strResp = string.Empty;
        try
        {
            // Convert.ToChar("|") yields the single pipe character, the same separator used
            // throughout this page.
            strArr = strParam.Split(Convert.ToChar("|"));
            if (strArr != null && strArr.Length > 0)
                strUserMobNo = TradingBL.CommonMethods.FindValue(strArr, "166");

            // The number is compressed to bytes before the lookup, and
            // CheckNewUserMobileNoAvailability takes that byte form.
            byte[] strmobno = GenericBL.GenericMethods.Compress(strUserMobNo);
            objResponse = FT.UserBL.User.CheckNewUserMobileNoAvailability(strmobno);
            // Only the first message of the response is returned; an empty Messages collection
            // throws and is answered with "1" by the catch below.
            strResp = Convert.ToString(objResponse.Messages[0]);
        }
        catch (Exception ex)
        {
            GenericBL.ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "CheckMobileAvail", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            strResp = "1";
        }

        return strResp;
    }
    /// <summary>
    /// This method is used to check is Register User id Already available
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string CheckUserIDAvail(string strParam)
    {
        // Reads field 168 as the requested user id and returns the first message of the
        // availability check, or "1" on any exception.
        GenericBL.GenericResponse objResponse = null;
        string strUserId=string.Empty;      
        string[] strArr = null;
        string strResp = string.Empty;
        try
        {
            strArr = strParam.Split(Convert.ToChar("|"));
            if (strArr != null && strArr.Length > 0)
                strUserId = TradingBL.CommonMethods.FindValue(strArr, "168");
            // Upper-casing the id means a lower-case request is checked as upper case; an absent
            // field sends an empty id.
            objResponse = FT.UserBL.User.CheckNewUserRegsIdAvailability(strUserId.ToUpper());
            strResp = Convert.ToString(objResponse.Messages[0]);
        }
        catch (Exception ex)
        {
            GenericBL.ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "CheckUserIDAvail", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            strResp = "1";
        }

        return strResp;
    }
    /// <summary>
    /// This method is used to load combined depth page
    /// </summary>
    /// <param name="strParam"></param>
    private void LoadCombinedDepth(string strParam)
    {
        // Builds a redirect to the combined depth page from fields "SD" and "ScripDes"; an empty
        // request still redirects, with both query values empty.
        string[] strArr = null;
        string strRedirectURL = string.Empty;
        string strSegDetails = string.Empty;
        string strScripDescription = string.Empty;

        if (strParam.Length > 0)
        {
            // RAW string data is split as per delimiter.
            strArr = strParam.Split(Convert.ToChar('|'));
            if (strArr != null && strArr.Length > 0)
            {
                strSegDetails = TradingBL.CommonMethods.FindValue(strArr, "SD");                
                strScripDescription = TradingBL.CommonMethods.FindValue(strArr, "ScripDes");
                // The client sends '#' and '$' in place of '=' and '|', because those two
                // characters would otherwise be taken as separators by the split above; for
                // example "a#1$b#2" becomes "a=1|b=2".
                strSegDetails = strSegDetails.Replace('#', '=');
                strSegDetails = strSegDetails.Replace('$', '|');
               
            }
        }
        
        strRedirectURL = "../Trading/CombinedDepth.aspx";
        // The restored segment details and the description are appended to the query string as
        // they are, without URL encoding.
        strRedirectURL = strRedirectURL + "?SD=" + strSegDetails + "&ScripDescription=" + strScripDescription; 
        Response.Redirect(strRedirectURL);
    }
    /// <summary>
    /// This method is used to get scrip details for selected underlying.
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string GetScripDetails(string strParam)
    {
        // Gathers the instrument (29), segment (200), security code (31), expiry (33), option type
        // (34), strike (35) and name (850) fields and passes them to
        // ExchangeManager.GetScripDetails against the user's OM database.
        string strResult = string.Empty;
        string[] strArr = null;
        string strUnderlyingMktSegId = string.Empty;
        string strSecurityCode = string.Empty;
        string strInstrumentCode = string.Empty;
        string strExpDate = string.Empty;
        string strOptionType = string.Empty;
        string strStrikePrice = string.Empty;
        string strSecurityName = string.Empty;
      

        if (strParam.Length > 0)
        {
            strArr = strParam.Split(Convert.ToChar("|"));
            if (strArr != null && strArr.Length > 0)
            {
                strInstrumentCode = FT.TradingBL.CommonMethods.FindValue(strArr, "29");
                // The segment id is derived from field 200 together with the instrument code, so
                // it is read after field 29.
                strUnderlyingMktSegId = FT.TradingBL.CommonMethods.GetMarketSegmentID(FT.TradingBL.CommonMethods.FindValue(strArr, "200"), strInstrumentCode);
                strSecurityCode = FT.TradingBL.CommonMethods.FindValue(strArr, "31");
                strExpDate= FT.TradingBL.CommonMethods.FindValue(strArr, "33");
                strOptionType= FT.TradingBL.CommonMethods.FindValue(strArr, "34");
                strStrikePrice = FT.TradingBL.CommonMethods.FindValue(strArr, "35");
                strSecurityName = FT.TradingBL.CommonMethods.FindValue(strArr, "850");
                // "EQUITIES" is sent on as an empty instrument code; the EATI check below runs
                // afterwards, so for that segment "EQUITY" always wins.
                if (strInstrumentCode.Trim() == "EQUITIES")
                    strInstrumentCode = string.Empty;
                if (strUnderlyingMktSegId == Convert.ToString((int)FT.Constant.Constants.MarketSegmentIDs.EATI))
                {
                    strInstrumentCode = "EQUITY";
                }

            }
        }
        User objUser = SessionManager.GetLoggedinUser;

        // If the request is empty, every field stays empty and the lookup still runs; the security
        // code is upper-cased before the call.
        strResult = ExchangeManager.GetScripDetails(objUser.UserInfo.OMConString, strUnderlyingMktSegId, strInstrumentCode, strSecurityCode.ToUpper(), strExpDate, strOptionType, strStrikePrice, strSecurityName);
        
        return strResult;
    }
    /// <summary>
    /// This method is used to get scrip status
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string GetMSXSPOS_PREOPENStatus(string strParam,string OMString,string OCString)
    {
        // Reads the security code (7) and market segment (1), maps the segment id, and asks
        // Scrip.GetMSXSPOS_PREOPENStatus for the status string.
        string strResult = string.Empty;
        string[] strArr = null;
        string strMktSegId = string.Empty;
        string strSecurityCode = string.Empty;
        

        if (strParam.Length > 0)
        {
            strArr = strParam.Split(Convert.ToChar("|"));
            if (strArr != null && strArr.Length > 0)
            {
                strSecurityCode = FT.TradingBL.CommonMethods.FindValue(strArr, "7");
                strMktSegId = FT.TradingBL.CommonMethods.FindValue(strArr, "1");
                // Convert.ToInt32 throws on an absent or non-numeric field 1; with no try here,
                // the exception reaches ProcessRequest and the reply becomes "SessionExpired".
                strMktSegId = Convert.ToString(FT.TradingBL.CommonMethods.GetMappedMarketSegmentId(Convert.ToInt32(strMktSegId)));

            }
        }
        strResult = Scrip.GetMSXSPOS_PREOPENStatus(strSecurityCode, strMktSegId, OMString, OCString);
        return strResult;
    }
    /// <summary>
    /// This method is used to return margin plus response
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string GetMarginPlusResponse(string strParam, string OMString, string OFString)
    {
        // Collects the order fields from the request and forwards them to
        // OrderEntry.FetchMarginPlusParams, returning its string unchanged.
        string strResult = string.Empty;
        string[] strArr = null;
        string strSecCode = string.Empty;
        string strMarketSegId = string.Empty, strInstrumentName = string.Empty, strExpDate = string.Empty;
        string strOptionType = string.Empty, strStrikePrice = string.Empty, strUnderlyingMktSegId = string.Empty;
        string strUnderlyingScripCode = string.Empty;
        string BuySell = string.Empty;
        if (strParam.Length > 0)
        {
            strArr = strParam.Split(Convert.ToChar("|"));
            if (strArr != null && strArr.Length > 0)
            {
                // Field ids read here: 7 security, 29 instrument, 1 segment, 34 expiry, 33 option
                // type, 35 strike, 31 underlying scrip, 399 underlying segment and 32 buy or sell.
                strSecCode = FT.TradingBL.CommonMethods.FindValue(strArr, "7");
                strInstrumentName = FT.TradingBL.CommonMethods.FindValue(strArr, "29");
                strMarketSegId = FT.TradingBL.CommonMethods.FindValue(strArr, "1");
                strExpDate = FT.TradingBL.CommonMethods.FindValue(strArr, "34");
                strOptionType = FT.TradingBL.CommonMethods.FindValue(strArr, "33");
                strStrikePrice = FT.TradingBL.CommonMethods.FindValue(strArr, "35");
                strUnderlyingScripCode = FT.TradingBL.CommonMethods.FindValue(strArr, "31");
                strUnderlyingMktSegId = FT.TradingBL.CommonMethods.FindValue(strArr, "399");
                BuySell = FT.TradingBL.CommonMethods.FindValue(strArr, "32");
            }
        }
        OrderEntry objOrderEntry = new OrderEntry();


        // The trailing arguments "MP", true, "" and false are fixed for every call from this page.
        strResult = objOrderEntry.FetchMarginPlusParams(strSecCode, strMarketSegId, strInstrumentName, strUnderlyingScripCode,
       BuySell, strOptionType, strExpDate, strStrikePrice, OMString, OFString,strUnderlyingMktSegId,"MP",true,"",false);
        return strResult;
    }
    /// <summary>
    /// This method is used to return Underlying Market segment Id and
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string GetSegmentToken(string strParam)
    {
        // Uses the second pipe field of the request, by position rather than by id, and splits it
        // on '@'.
        string strReturnValue = "";

        char[] cArrSplit = { '|' };
        string[] strArrResponse = strParam.Split(cArrSplit);
        // "@@".ToCharArray() splits on each '@', so "A@@B" gives {"A", "", "B"}; index 0 and index
        // 2 are the two halves, and a field without "@@" makes index 2 throw.
        string[] strArrSymbolExpiry = strArrResponse[1].Split("@@".ToCharArray());

        User objUser = SessionManager.GetLoggedinUser;
        strReturnValue = ExchangeManager.GetToken(objUser.UserInfo.OMConString, strArrSymbolExpiry[0], strArrSymbolExpiry[2]);

        return strReturnValue;
    }
    /// <summary>
    /// This method is used to return more indice tab
    /// </summary>
    /// <returns></returns>
    private string GetMoreIndice()
    {
        User objUser = SessionManager.GetLoggedinUser;
        // Returns the user's saved indices string from the transaction database without further
        // processing.
        string strResponse = ExchangeManager.GetIndicesData(objUser.UserCode, objUser.UserInfo.OCTransactionDBConString);
        return strResponse;
    }
    /// <summary>
    /// This method is used to process and saves more 
    /// indice data
    /// </summary>
    /// <param name="strParam"></param>
    /// <returns></returns>
    private string ProcessMoreIndiceRequest(string strParam)
    {
        // Forwards the request to InsertIndicesData with its first field (the message code) and
        // its last field removed.
        char[] charArrSplitChar = { '|' };
        string[] strActualData = strParam.Split(charArrSplitChar);
        StringBuilder strData = new StringBuilder();

        // The loop runs from index 1 to Length-2; for "64=554|a|b|" the split gives
        // {"64=554","a","b",""}, so the data becomes "a|b|", keeping a trailing separator.
        for (int i = 1, iCount = (strActualData.Length - 1); i < iCount; i++)
        {
            strData.Append(strActualData[i]);
            strData.Append(charArrSplitChar);
        }

        // '#' in the client data is turned back into '&' before saving.
        string strInsertData = strData.Replace("#", "&").ToString();
        User objUser = SessionManager.GetLoggedinUser;
        string strResponse = ExchangeManager.InsertIndicesData(objUser.UserCode, objUser.UserInfo.OCTransactionDBConString, strInsertData);
        return strResponse;
    }
    /// <summary>
    /// This method is used to return MessageCode
    /// assigned with the value.
    /// </summary>
    /// <param name="strData">Request String</param>
    /// <returns></returns>
    private static int GetMessageCode(string strData)
    {
        // Reads the message code from field 64 of the raw request.
        int iMsgCode = 0;
        char[] charArrSplitChar = { '|' };
        string[] strActualData = strData.Split(charArrSplitChar);
        // Convert.ToInt32 of the empty string that FindValue returns when field 64 is missing
        // throws FormatException, which ProcessRequest catches, so such requests are answered with
        // "SessionExpired".
        iMsgCode = Convert.ToInt32(FindValue(strActualData, "64"));
        return iMsgCode;
    }
    /// <summary>
    /// Returns value of the field to which required.
    /// </summary>
    /// <param name="strArr">Request String in the Array</param>
    /// <param name="strValue">Field symbol</param>
    /// <returns></returns>
    private static string FindValue(string[] strArr, string strValue)
    {
        // Initialize

        string strReturnValue = string.Empty;
        // Scans every "id=value" field and returns the value for the given id, or an empty string
        // when no field matches.
        if (strArr != null && strArr.Length > 0)
        {
            char[] charArrSplitChar = { '=' };
            string[] strValueInfo;
            for (int counter = 0; counter < strArr.Length; counter++)
            {
                if (strArr[counter].Trim().Length > 0)
                {
                    // The field is split on every '=', so only the text between the first and
                    // second '=' is kept; "7=a=b" yields "a".
                    strValueInfo = strArr[counter].Split(charArrSplitChar);
                    if (strValueInfo.Length > 1)
                    {
                        // The loop does not stop at the first hit, so if an id appears twice the
                        // last value wins.
                        if (strValueInfo[0] == strValue)
                            strReturnValue = strValueInfo[1];
                    }
                }
            }
        }

        return strReturnValue;
    }
    #endregion

    #region Private Methods

    #region BEST FIVE REQUEST PROCESS
    /// <summary>
    /// This method returns the response received from 
    /// Gateway server to the client.
    /// </summary>
    /// <param name="strResponseString">Raw Response string from entire Gateway Server</param>
    /// <returns>Formated Response string for the browser</returns>
    private string GetBestFiveResponse(string strResponseString)
    {
        // Initialize 
        string strReturnString = string.Empty;
        // Process further only if we get correct values
        if (GetMktSgmntId(strResponseString).Trim().Length > 0 && GetScrpTknId(strResponseString).Trim().Length > 0)
        {
            DataSet objDataSet = TradingBL.CommonMethods.GetBestFiveData(GetMktSgmntId(strResponseString), GetScrpTknId(strResponseString), SessionManager.GetLoggedinUser.UserInfo.OFConString);
            // Only Tables[0] is checked; an empty first table leaves the reply empty.
            if (objDataSet.Tables[0] != null && objDataSet.Tables[0].Rows.Count > 0)
            {
                strReturnString = GatewayManager.ProcessBestFiveResponse(objDataSet);
            }
        }
        return strReturnString;
    }

    /// <summary>
    /// Return Market Segment Id from the request string
    /// </summary>
    /// <param name="strData">Raw Client request string</param>
    /// <returns></returns>
    private string GetMktSgmntId(string strData)
    {
        // Reads field 1 and converts it with ConvertToMappedSegmentId, so callers get the mapped
        // id rather than the id the browser sent.
        string[] strDataSplit = strData.Split(cRecordDelimeter);
        //Get the market segment id
        string strMktSegId = FindValue(strDataSplit, "1");
        //Get the mapped market segment id
        string strNewMktSegId = TradingBL.CommonMethods.ConvertToMappedSegmentId(strMktSegId);
        return strNewMktSegId;
    }
    /// <summary>
    /// Return Scrip Token Id from the request string
    /// </summary>
    /// <param name="strData">Raw Client request string</param>
    /// <returns></returns>
    private string GetScrpTknId(string strData)
    {
        // Returns field 7 of the request as the scrip token; empty if absent.
        string[] strDataSplit = strData.Split(cRecordDelimeter);
        return FindValue(strDataSplit, "7");
    }
    #endregion

    // MARKET WATCH DATA
    /// <summary>
    /// This method populates the data from database into market watch dataset
    /// and then returns response string to the browser.
    /// </summary>
    /// <param name="strRequest">Raw Response string from Gateway server to the client</param>
    /// <returns>Formated response string based on the marketwatch table setup</returns>
    private string GetMWData(string strRequest, string strModule)
    {
        // Initialize Response string to Blank;
        string strResponse = string.Empty;
        // Split once here so field 230 can be read; the full raw request is passed separately to
        // MWProcess.ProcessRequestString.
        string[] strDataSplit = strRequest.Split(cRecordDelimeter);

        // Process the request string to switch records for different market segment id's
        string strProcessRequest = MWProcess.ProcessRequestString(strRequest);

        // Find Action Flag, set to some blank vaule in case flag is not sent by client.
        string strActionFlag = TradingBL.CommonMethods.FindValue(strDataSplit, "230");


        // Data is fetched only when field 230 equals the TIMER_REFRESH action flag; any other or
        // missing flag returns an empty string.
        if (strActionFlag == Convert.ToString((int)FT.Constant.ActionFlag.TIMER_REFRESH))
        {
            // The market watch dataset comes from the user's OF database, and strModule from the
            // posted "Module" field shapes the formatted reply.
            DataSet objMWData = MWProcess.GetMWDataSet(strProcessRequest, SessionManager.GetLoggedinUser.UserInfo.OFConString);
            if (objMWData != null)
                strResponse = GatewayManager.ProcessMktWatchResponse(objMWData, strModule);

        }

        return strResponse;
    }

    // REFERENCE RATE REQUEST
    /// <summary>
    /// This method populates the data from database into reference rate dataset and
    /// then returns response string to the browser.
    /// </summary>
    /// <param name="strRequest">Raw Response string from Gateway server to the client</param>
    /// <returns>Formated response string based on the reference rate table setup</returns>
    private string GetReferenceRateData(string strRequest)
    {
        // Initialize Response string to Blank;
        string strResponse = string.Empty;

        // Process request string for reference rate
        string strProcessRequest = MWProcess.ProcessRequestString(strRequest);

        // Get data from database according to request string
        DataSet objRefRateData = MWProcess.GetReferenceRateDataSet(strProcessRequest, SessionManager.GetLoggedinUser.UserInfo.OMConString);
        if (objRefRateData != null)
            strResponse = GatewayManager.ProcessReferenceRateResponse(objRefRateData);

        return strResponse;
    }

    // SAVE PROFILE
    /// <summary>
    /// This method is used to save modified profile data to database. 
    /// This data is placed like modify profile dialog.
    /// </summary>
    /// <param name="strRequest">Raw Response string from Gateway server to the client</param>
    /// <returns>Success or Failure string.</returns>
    private string SaveModifiedProfile(string strRequest)
    {
        // Initialize the return success string.
        string strResponse = string.Empty;
        // Saves the profile through GatewayManager and then rebuilds the cached profile list on
        // the user, so later profile requests see the change; any exception is logged and answered
        // with "1".
        try
        {
            // process the request string and save values to the database.
            // this function also saves the changed preferences details from preferences tab to database.
            strResponse = GatewayManager.ParseModifyProfileRequest(strRequest, SessionManager.GetLoggedinUser.UserCode, SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString);
            // if modified profile has been set as the default profile, 
            // in that case re-create the profilelist with new changes
            SessionManager.GetLoggedinUser.ProfileList = SessionManager.GetLoggedinUser.GetProfileList();

            // The reply is whatever ParseModifyProfileRequest returned; the profile list is
            // refreshed before it is sent.
            return strResponse;
        }
        catch (Exception ex)
        {
            GenericBL.ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "SaveModifiedProfile", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            //return error message 1
            return "1";
        }
    }
    /// <summary>
    /// This method is used to rename a profile.
    /// </summary>
    /// <param name="strRequest"></param>
    /// <returns></returns>
    private string ChangeProfileName(string strRequest)
    {
        // Replies "1" when the new name already exists in the cached profile list or the rename
        // fails, and "0" after a successful rename, which also refreshes that list.
        string strResponse = string.Empty;
        try
        {
            string[] strArr = strRequest.Split(Convert.ToChar("|"));
            // Field 83 is read as the profile id and 84 as the template id; field 480 holds the
            // new name.
            string strProfileID = TradingBL.CommonMethods.FindValue(strArr, "83");
            string strTemplateID = TradingBL.CommonMethods.FindValue(strArr, "84");
            string strProfileName = TradingBL.CommonMethods.FindValue(strArr, "480");
            // The new name is stored in session before the duplicate check and stays there
            // whatever the outcome.
            Session["Profilename"] = strProfileName;
            if (Session["Profilename"] != null)
            {
                // Exact, case-sensitive comparison against every cached profile name; one match is
                // enough to block the rename.
                for (int i = 0; i < SessionManager.GetLoggedinUser.ProfileList.Rows.Count; i++)
                {
                    if (SessionManager.GetLoggedinUser.ProfileList.Rows[i]["ProfileName"].ToString() == Session["Profilename"].ToString())
                    {
                        strResponse = "1";
                    }
                }
            }
            TradingBL.Profile objProfile = new FT.TradingBL.Profile();            
            if (!(strResponse == "1"))
            {
                // Convert.ToInt32 throws on a missing or non-numeric profile id; the catch answers
                // "1".
                if (objProfile.ProfileRename(SessionManager.GetLoggedinUser.UserCode, strTemplateID, strProfileName,
               Convert.ToInt32(strProfileID), SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString) == (int)TradingBL.Constants.TradingErrorCodes.SUCCESS)
                {
                    strResponse = "0";
                    SessionManager.GetLoggedinUser.ProfileList = SessionManager.GetLoggedinUser.GetProfileList();
                }
                else
                {
                    strResponse = "1";
                }
            }
            return strResponse;
        }
        catch (Exception ex)
        {
            GenericBL.ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "ChangeProfileName", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            return "1";
        }
    }
    /// <summary>
    /// This function gets invoked on switching the profile. It respondes back with the string that
    /// is used to rebuild the marketwatch based on user's selected profile.
    /// </summary>
    /// <param name="strDet">Profile Id on which user has clicked and Profilechanged message code.</param>
    /// <returns>Entire Marketwatch table with new grid column width.</returns>
    public string GetChangedProfile(string strDet)
    {
        // Renders the market watch user control for the chosen profile on a throwaway page and
        // returns the inner XML of its DynamicUserControl wrapper; on any exception the reply is
        // empty.
        MWProcess objMwDt = null;
        Profile objProfile = null;
        DataTable objMktWatchDt = null;
        string strReturnString = string.Empty;

        try
        {
            // Split the RAW string with appropriate field delimeter.
            string[] strArr = strDet.Split(Convert.ToChar("|"));
            // Find the Profile ID fom the request string
            string strProfileId = FindValue(strArr, "84");
            // Find the Template ID from the request string
            string strTemplateId = FindValue(strArr, "83");
            // Find Marketwatch Column Width for the selected profile

            Page objMarketWatchPage = new Page();
            // The control needs a Page to load and render in; it goes inside an HtmlForm because
            // server controls in it require one during Server.Execute.
            Control ctrlMkt = objMarketWatchPage.LoadControl("~/UserControls/MarketWatchUC.ascx");
            ctrlMkt.ID = "MWUC";

            HtmlForm frmMarketWatch = new HtmlForm();
            HtmlGenericControl dynControlMW = new HtmlGenericControl("DynamicUserControl");
            ((UserControls_MarketWatchUC)ctrlMkt).SetUserObject(SessionManager.GetLoggedinUser);
            ((UserControls_MarketWatchUC)ctrlMkt).SetOCXFlag(ConfigManager.CHART_ACTIVE_STATUS);
            // Two fixed column-width maps are used: one when the session culture is "en-GB" and
            // another for all other cultures.
            if (Session["CULTURE"] == "en-GB")
            {
                ((UserControls_MarketWatchUC)ctrlMkt).MarketWatchColumnsWidth("Remove=60|Action=180|TrendIndicator=60|1=45|43=60|32=50|31=130|34=65|33=75|35=70|2=70|3=70|5=70|6=70|8=70|9=75|73=80|74=80|75=65|77=65|78=65|76=65|79=80|88=45|99=75|80=65|81=110|82=110|380=150|393=110|1001=280|1003=75|40=45|499=160");
            }
            else
            {
                ((UserControls_MarketWatchUC)ctrlMkt).MarketWatchColumnsWidth("Remove=20|Action=140|TrendIndicator=40|1=55|43=60|32=55|31=135|34=70|33=90|35=95|2=75|3=75|5=75|6=75|8=75|9=80|73=85|74=85|75=70|77=70|78=70|76=70|79=85|88=50|99=105|80=70|81=115|82=115|380=120|393=115|1001=280|1003=80|40=50|499=160");
            } 

            // Template "100" is loaded without the user code; all other templates are loaded for
            // this user.
            User objUser = SessionManager.GetLoggedinUser;
            // Invoke profile class to return profile details.
            if (strTemplateId == "100")
                objProfile = new Profile(objUser.UserInfo.OCProfileDBConString, strTemplateId, strProfileId);
            else
                objProfile = new Profile(objUser.UserInfo.OCProfileDBConString, strTemplateId, strProfileId, objUser.UserCode);

            // Invoke MWProcess to get mktwatch dataset and marketwatch heading properties.
            objMwDt = new MWProcess();
            // The grid is bound only when PopulateMktWatch reports SUCCESS; otherwise the control
            // renders with its headings and no rows.
            objMktWatchDt = objMwDt.CreateMktWatchTable(objProfile.TemplateHnd, false, false);
            ((UserControls_MarketWatchUC)ctrlMkt).SetInitialSortCol(objProfile.TemplateHnd.SortColumnId);

            // Switch the current tab in contract window.
            ((UserControls_MarketWatchUC)ctrlMkt).strActionFlag = objMwDt.ActionFlag;
            // Marketwatch column Ids
            ((UserControls_MarketWatchUC)ctrlMkt).strIdArr = objMwDt.ColsArr();
            // Marketwatch column names
            ((UserControls_MarketWatchUC)ctrlMkt).strNamesArr = objMwDt.ColNameArr();

            ((UserControls_MarketWatchUC)ctrlMkt).strTemplateName = objProfile.TemplateHnd.TemplateName.Trim();
            if (objMwDt.PopulateMktWatch(objProfile, objMktWatchDt) == (int)TradingBL.Constants.TradingErrorCodes.SUCCESS)
            {                
                ((UserControls_MarketWatchUC)ctrlMkt).BindDataGrid(objMktWatchDt, false);                
            }
            // The wrapper element named DynamicUserControl marks the part of the rendered output
            // that XPath selects below.
            dynControlMW.Controls.Add(ctrlMkt);
            frmMarketWatch.Controls.Add(dynControlMW);
            objMarketWatchPage.Controls.Add(frmMarketWatch);
            
            StringWriter sw = new StringWriter();
            // Executes the throwaway page into the writer instead of the live response, so this
            // reply holds only the extracted fragment.
            Context.Server.Execute(objMarketWatchPage, sw, false);
            XmlDocument objXmlDoc = new XmlDocument();
            // Entities are decoded, "&nbsp;" is dropped and each remaining '&' is escaped so that
            // XmlDocument will accept the markup; LoadXml throws if the output is still not
            // well-formed XML.
            string strControlHTML = HttpUtility.HtmlDecode(sw.ToString());
            strControlHTML = strControlHTML.Replace("&nbsp;", "");
            strControlHTML = strControlHTML.Replace("&", "&amp;");

            objXmlDoc.LoadXml(strControlHTML);

            // Returns only the markup inside the wrapper, leaving out the page and form tags.
            strReturnString = objXmlDoc.SelectSingleNode("//DynamicUserControl").InnerXml;
        }
        catch (Exception ex)
        {
            GenericBL.ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "GetChangedProfile", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            strReturnString = string.Empty;
        }
        finally
        {
            // Pass out references.
            objMwDt = null;
            objProfile = null;
            objMktWatchDt = null;

        }
        // Return string now
        return strReturnString;
    }
    /// <summary>
    /// This function is used to rearrange the profiles in the list according to the sequence that the user 
    /// wants.
    /// It gets the profile ids,names and user code coming from the request string separated by fixed delimiter. 	
    /// </summary>
    /// <param name="strProfileDet">Request string sent from client with profile name,profile id and user code</param>
    /// <returns>Success or Failure message code.</returns>
    public string SaveProfileSequence(string strProfileDet)
    {
        // the new sequence sent by the client comes first; the profiles it leaves out keep their order after it.
        string strOrder = strProfileDet.Split(Convert.ToChar("|"))[1];
        System.Collections.ObjectModel.Collection<string> strList = new System.Collections.ObjectModel.Collection<string>();
        string strResponse = string.Empty;
        // The cached profile list supplies every current profile so that profiles missing from the
        // client order are kept.
        DataTable dt = SessionManager.GetLoggedinUser.ProfileList;
        DataRowCollection drow = dt.Rows;

        // loop through all the rows in profilelist and create a string with profilename and id seperated by a '#' delimiter, 
        // the strings themselves are placed one after the other with '$' delimiter.
        foreach (DataRow DataRows in drow)
        {
            // Each current profile is appended as "Name#Id$", the same shape the client order is
            // expected to use.
            strOrder = strOrder + DataRows["ProfileName"].ToString() + '#';
            strOrder = strOrder + DataRows["ProfileId"].ToString();
            strOrder = strOrder + "$";
        }

        // break up the string into the actual strings of each profile name and profile id pair seperated by '#'
        

        string[] strarr = strOrder.Split(Convert.ToChar("$"));

        // loop through each string and populate them in a collection
        for (int itmp = 0; itmp < strarr.Length - 1; itmp++)
        {
            if (dt != null)
            {
                // Keeping only the first occurrence means the client order wins; for example
                // client "B#2$A#1$" plus list A#1, B#2, C#3 gives B#2, A#1, C#3.
                if (strList.IndexOf(strarr[itmp]) == -1)
                {
                    strList.Add(strarr[itmp]);
                }
            }
        }
        // save the newly rearranged profiles to the new collection
        strResponse = TradingBL.User.SaveProfileSequence(strList, SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString, SessionManager.GetLoggedinUser.UserCode);
        // The cached list is reloaded after saving so ReloadProfiles returns the new order.
        SessionManager.GetLoggedinUser.ProfileList = SessionManager.GetLoggedinUser.GetProfileList();
        return strResponse;
    }
    /// <summary>
    /// This method is invoked from client side to reload profile list after it has been 
    /// rearranged based on drag and drop functionality.
    /// It creates a string with profilename and id  and user code seperated by a delimiter '$'.
    /// This is then send back to client processed further.
    /// </summary>
    /// <returns>A string with profile name and profile id seperated by'$'.</returns>
    public string ReloadProfiles()
    {
        // Lists the cached profiles as "84=Name$83=Id|" per profile; for example two profiles give
        // "84=A$83=1|84=B$83=2|", with a trailing pipe.
        string strReturnString = string.Empty;
        DataTable dt = SessionManager.GetLoggedinUser.ProfileList;
        DataRowCollection drow = dt.Rows;

        foreach (DataRow DataRows in drow)
        {
            strReturnString = strReturnString + "84" + "=" + DataRows["ProfileName"].ToString();
            strReturnString = strReturnString + "$";
            strReturnString = strReturnString + "83" + "=" + DataRows["ProfileId"].ToString();
            strReturnString = strReturnString + "|";
        }

        return strReturnString;
    }

    /// <summary>
    /// This function is used when the user interface for lookup window is build on the basis
    /// of the ajax request. The request string contains the field ids to create the lookup columns and the market
    /// segment id to create the appropriate mktwatch data for the data.
    /// </summary>
    /// <param name="ParamString"></param>
    /// <returns></returns>
    public string GetLookupResults(string ParamString)
    {
        // The client sends "AMP;" for '&' because a raw '&' would break the posted form data.
        if (ParamString.IndexOf("AMP;") != -1)
            ParamString = ParamString.Replace("AMP;", "&");
        // declare variables
        string[] aParam = ParamString.Split(Convert.ToChar("|"));
        // Field 600 gives the market segment and field 85 the field ids for the lookup columns.
        string strMktSegId = FindValue(aParam, "600");
        string strFieldIds = FindValue(aParam, "85");
        string strResponse = string.Empty;

        Page objLookupPage = new Page();
        Control ctrlLookup;
        // Tablet devices get the tablet lookup control and the rest the standard one; both receive
        // the same segment and field ids.
        if (FT.Utility.IsTabletDevice() == true)
            ctrlLookup = objLookupPage.LoadControl("~/UserControls/LookupTabletUC.ascx");
        else
            ctrlLookup = objLookupPage.LoadControl("~/UserControls/LookupUC.ascx");
        ctrlLookup.ID = "LookupUC";
        HtmlForm frmLookup = new HtmlForm();
        HtmlGenericControl dynControlLookup = new HtmlGenericControl("DynamicUserControl");
        if (FT.Utility.IsTabletDevice() == true)
        {
            ((UserControls_LookupTabletUC)ctrlLookup).RegisterEvents();
            ((UserControls_LookupTabletUC)ctrlLookup).SubmitData(strMktSegId, strFieldIds);
        }
        else
        {
            ((UserControls_LookupUC)ctrlLookup).RegisterEvents();
            ((UserControls_LookupUC)ctrlLookup).SubmitData(strMktSegId, strFieldIds);
        }
        
        dynControlLookup.Controls.Add(ctrlLookup);
        frmLookup.Controls.Add(dynControlLookup);
        objLookupPage.Controls.Add(frmLookup);
        
        StringWriter sw = new StringWriter();
        // Unlike GetChangedProfile, the output is not entity-decoded; only "&nbsp;" is removed
        // before parsing.
        Context.Server.Execute(objLookupPage, sw, false);
        XmlDocument objXmlDoc = new XmlDocument();
        string strControlHTML = sw.ToString();
        strControlHTML = strControlHTML.Replace("&nbsp;", "");

        objXmlDoc.LoadXml(strControlHTML);
        // Returns the inner XML of the first element named "lookup" in the rendered control; if
        // there is none, SelectSingleNode returns null and the property access throws.
        strResponse = objXmlDoc.SelectSingleNode("//lookup").InnerXml;


        return strResponse;
    }
    /// <summary>
    /// This method is used to return INDEX response 
    /// </summary>
    /// <returns></returns>
    private string GetIndexResponse()
    {
        // Builds a '$'-terminated list of tokens from the user's saved indices and asks
        // GatewayManager for the subscription reply; no saved indices gives an empty reply.
        string strResponse = string.Empty;
        string strOMRespString = string.Empty;
        User userdata = SessionManager.GetLoggedinUser;
        string strOMrequest = ExchangeManager.GetIndicesData(userdata.UserCode, userdata.UserInfo.OCTransactionDBConString);
        if (strOMrequest.Trim() != string.Empty)
        {
            char[] cArrSplitChar = { '|' };
            string[] strOMStr = strOMrequest.Split(cArrSplitChar);
            // The last pipe element is skipped, as it is the text after the closing separator.
            for (int j = strOMStr.Length - 1, i = 0; i < j; i++)
            {
                // Each record is split on '@', so "A@@B" gives {"A","","B"} and index 2 is the
                // part after "@@"; for "x@@y" records the list becomes "y$".
                string[] cRecordArr = strOMStr[i].Split("@@".ToCharArray());
                strOMRespString = strOMRespString + cRecordArr[2] + '$';
            }
        }
        if (strOMRespString.Trim() != string.Empty)
            strResponse = GatewayManager.GetIndexSubscriptionResponse(strOMRespString, SessionManager.GetLoggedinUser.UserInfo.OFConString);
        return strResponse;
    }
    private string GetIndexResponse(string strRequest)
    { 
        // Tablet form: collects field 7 from each pipe element that contains '$', splitting that
        // element on '$' into its own id=value pairs.
        string strResponse = string.Empty;
        string strOMRespString = string.Empty;
        string[] cScrips = strRequest.Split('|');
        string[] strScrip = null;
        string strEqualToken = string.Empty;
        for (int i = 0; i < cScrips.Length; i++)
        {
            if (cScrips[i].IndexOf('$') != -1)
            {
                strScrip = cScrips[i].Split('$');
                strEqualToken = TradingBL.CommonMethods.FindValue(strScrip, "7");
                // For elements "7=10$1=2|7=20$1=2" the token list becomes "10$20$".
                strOMRespString = strOMRespString + strEqualToken + '$';
            }
        }
        if (strOMRespString.Trim() != string.Empty)
            strResponse = GatewayManager.GetIndexSubscriptionResponse(strOMRespString, SessionManager.GetLoggedinUser.UserInfo.OFConString);
        return strResponse;
    }
    /// <summary>
    /// This method is used to log client side errors.
    /// </summary>
    /// <param name="strRequest"></param>
    /// <returns></returns>
    private string WriteErrorMessage(string strRequest)
    {
        // Logs the browser's class (sClass), function (sFunction) and error (sError) fields; the
        // reply is always empty.
        if (strRequest.Trim() != string.Empty)
        {
            // RAW string data is split as per delimiter.
            string[] strArr = strRequest.Split(Convert.ToChar('|'));
            string strClass = TradingBL.CommonMethods.FindValue(strArr, "sClass");
            string strFunction = TradingBL.CommonMethods.FindValue(strArr, "sFunction");
            string strError = TradingBL.CommonMethods.FindValue(strArr, "sError");
            GenericBL.ErrorLog.WriteLog(strClass, strFunction, strError);
        }
        return string.Empty;
    }
    /// <summary>
    /// This function returns the Response string to the browser
    /// </summary>
    /// <returns>Response time compressed string</returns>
    private string GetServerDateTime()
    {

        string strServerDateTime = string.Empty;

        string sProfileDBString = SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString;
        string strUserCode = SessionManager.GetLoggedinUser.UserCode.ToString();
        // Returns FinalDateTime from the first row of the date-time query for this user, or an
        // empty string when there are no rows.
        DataSet DSTime = CommonMethods.GetOCDateTime(sProfileDBString, strUserCode);
        if (DSTime.Tables[0].Rows.Count > 0)
        { strServerDateTime = DSTime.Tables[0].Rows[0]["FinalDateTime"].ToString(); }


        return strServerDateTime;

    }

    /// <summary>
    /// This function returns the Response string to the browser
    /// </summary>
    /// <returns>Response dynamicserverdatetimecompressed string</returns>
    private string GetDynamicServerDateTime()
    {

        string strServerDateTime = string.Empty;

        // The server offset is computed once per session and cached; later calls add it to the
        // local clock without querying the database.
        if ((HttpContext.Current.Session["ManagerDynamicDateTime"] == "" || HttpContext.Current.Session["ManagerDynamicDateTime"] == null) )
        {
            string sProfileDBString = SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString;
            string strUserCode = SessionManager.GetLoggedinUser.UserCode.ToString();
            DataSet DSTime = CommonMethods.GetLBSOCDateTime(sProfileDBString, strUserCode);
            if (DSTime.Tables[0].Rows.Count > 0)
            { strServerDateTime = DSTime.Tables[0].Rows[0]["FinalDateTime"].ToString(); }
            // With no rows the string stays empty and Convert.ToDateTime throws, which
            // ProcessRequest turns into "SessionExpired".
            DateTime dtServerDateTime = Convert.ToDateTime(strServerDateTime);
            TimeSpan tsSpanDiff = (dtServerDateTime - DateTime.Now);
            // Stores the offset in seconds as a double: server time minus the web server's clock
            // at the moment of the query.
            HttpContext.Current.Session["ManagerDynamicDateTime"] = (tsSpanDiff.TotalSeconds);
            //where tsSpanDiff contains diff time

        }
               
        double dblOffsetSeconds = Convert.ToDouble(HttpContext.Current.Session["ManagerDynamicDateTime"]);
        DateTime dt = DateTime.Now;
        string strdt = dt.AddSeconds(dblOffsetSeconds).ToString();

        // The culture's date-time text is split on spaces and element 1 is taken, so a time part
        // "09:15:30" becomes "091530"; this relies on the current culture printing the date, a
        // space, then the time.
        string[] timeSplit = strdt.Split(" ".ToCharArray());
        string resulttime = timeSplit[1].Replace(":", "");

        return resulttime;
    }
    /// <summary>
    /// This methods returns market status response to the client
    /// </summary>
    /// <returns></returns>
    private string GetMarketStatusResponse()
    {
        // response string will be returned finally to the browser
        string strResp = string.Empty;

        // Fetches the status table from the user's OF database into the page field; each key read
        // below must exist, because a missing key yields null and ToString throws.
        htMktStatus = CommonMethods.GetMarketStatus(SessionManager.GetLoggedinUser.UserInfo.OFConString); //assiging market status

        // Keys 1, 2, 3, 5 and 100 are general status values; the rest are read into their own
        // variables below.
        string lblSuctionStatusValue = htMktStatus[1].ToString();
        string lblOrderEntryStatusValue = htMktStatus[2].ToString();
        string lblOrderConfirmationstatusValue = htMktStatus[3].ToString();
        string lblOpeningStatusValue = htMktStatus[5].ToString();
        string lblReferenceRateTime = htMktStatus[100].ToString();
        string lblNSECMRStatusValue, lblNSECDStatusValue, lblNSECDOPENStatusValue,
            lblNSEFMRStatusValue, lblNSEFDStatusValue, lblNSEFDOPENStatusValue,
            lblNSECDSTStatusValue, lblNSECDSOPENStatusValue, lblNSECDSTSTATUSValue,
            lblNSEFGEMStatusValue,
            lblNSEFAAStatusValue, lblNSEFUSDStatusValue,
            lblNSEFPPFStatusValue, lblNSECDBStatusValue, lblNSECDBOPENStatusValue;

        lblNSECMRStatusValue = htMktStatus[4].ToString();
        lblNSECDStatusValue = htMktStatus[7].ToString();
        lblNSECDOPENStatusValue = htMktStatus[16].ToString();
        lblNSEFMRStatusValue = htMktStatus[9].ToString();
        lblNSEFDStatusValue = htMktStatus[11].ToString();
        lblNSEFDOPENStatusValue = htMktStatus[15].ToString();
        lblNSECDSTStatusValue = htMktStatus[13].ToString();
        lblNSECDSOPENStatusValue = htMktStatus[17].ToString();
        lblNSECDSTSTATUSValue = htMktStatus[19].ToString();
        lblNSEFGEMStatusValue = htMktStatus[21].ToString();
        lblNSEFAAStatusValue = htMktStatus[25].ToString();
        lblNSEFUSDStatusValue = htMktStatus[19].ToString();
        lblNSEFPPFStatusValue = htMktStatus[21].ToString();
        lblNSECDBStatusValue = htMktStatus[20].ToString();
        lblNSECDBOPENStatusValue = htMktStatus[18].ToString();

        string lblCSStatusevent = htMktStatus[33].ToString();

        #region Check if Empty

        // Every empty status is replaced by "Unavailable" so the client never receives an empty
        // value.
        if (lblSuctionStatusValue == "")
            lblSuctionStatusValue = "Unavailable";

        if (lblOrderEntryStatusValue == "")
            lblOrderEntryStatusValue = "Unavailable";

        if (lblOrderConfirmationstatusValue == "")
            lblOrderConfirmationstatusValue = "Unavailable";

        if (lblNSECMRStatusValue == "")
            lblNSECMRStatusValue = "Unavailable";

        if (lblOpeningStatusValue == "")
            lblOpeningStatusValue = "Unavailable";

        if (lblReferenceRateTime == "")
            lblReferenceRateTime = "Unavailable";

        if (lblNSECDStatusValue == "")
            lblNSECDStatusValue = "Unavailable";

        if (lblNSEFMRStatusValue == "")
            lblNSEFMRStatusValue = "Unavailable";

        if (lblNSEFDStatusValue == "")
            lblNSEFDStatusValue = "Unavailable";

        if (lblNSECDSTStatusValue == "")
            lblNSECDSTStatusValue = "Unavailable";

        if (lblNSEFDOPENStatusValue == "")
            lblNSEFDOPENStatusValue = "Unavailable";
        if (lblNSECDOPENStatusValue == "")
            lblNSECDOPENStatusValue = "Unavailable";
        if (lblNSECDSOPENStatusValue == "")
            lblNSECDSOPENStatusValue = "Unavailable";
        if (lblNSECDSTSTATUSValue == "")
            lblNSECDSTSTATUSValue = "Unavailable";

        if (lblNSEFGEMStatusValue == "")
            lblNSEFGEMStatusValue = "Unavailable";
        if (lblNSEFAAStatusValue == "")
            lblNSEFAAStatusValue = "Unavailable";
        if (lblNSEFUSDStatusValue == "")
            lblNSEFUSDStatusValue = "Unavailable";
        if (lblNSEFPPFStatusValue == "")
            lblNSEFPPFStatusValue = "Unavailable";
        if (lblNSECDBStatusValue == "")
            lblNSECDBStatusValue = "Unavailable";
        if (lblNSECDBOPENStatusValue == "")
            lblNSECDBOPENStatusValue = "Unavailable";
        if (lblCSStatusevent == "")
            lblCSStatusevent = "Unavailable";


        #endregion

        // Pairs are joined as "key=value|" in this fixed order, with "100=" last and no trailing
        // pipe; the client reads them by key id.
        strResp = "1=" + lblSuctionStatusValue + cRecordDelimeter[0]
            + "2=" + lblOrderEntryStatusValue + cRecordDelimeter[0]
            + "3=" + lblOrderConfirmationstatusValue + cRecordDelimeter[0]
            + "4=" + lblNSECMRStatusValue + cRecordDelimeter[0]
            + "5=" + lblOpeningStatusValue + cRecordDelimeter[0]
            + "7=" + lblNSECDStatusValue + cRecordDelimeter[0]
            + "9=" + lblNSEFMRStatusValue + cRecordDelimeter[0]
            + "11=" + lblNSEFDStatusValue + cRecordDelimeter[0]
            + "13=" + lblNSECDSTStatusValue + cRecordDelimeter[0]
            + "15=" + lblNSEFDOPENStatusValue + cRecordDelimeter[0]
            + "16=" + lblNSECDOPENStatusValue + cRecordDelimeter[0]
            + "17=" + lblNSECDSOPENStatusValue + cRecordDelimeter[0]
            + "19=" + lblNSECDSTSTATUSValue + cRecordDelimeter[0]
            + "21=" + lblNSEFPPFStatusValue + cRecordDelimeter[0]
            + "20=" + lblNSECDBStatusValue + cRecordDelimeter[0]
            + "18=" + lblNSECDBOPENStatusValue + cRecordDelimeter[0]
            + "21=" + lblNSEFGEMStatusValue + cRecordDelimeter[0]
            + "25=" + lblNSEFAAStatusValue + cRecordDelimeter[0]
            + "19=" + lblNSEFUSDStatusValue + cRecordDelimeter[0]
            + "33=" + lblCSStatusevent + cRecordDelimeter[0]
            + "100=" + lblReferenceRateTime;
        return strResp;
    }

    /// <summary>
    /// this method gets orderbookheadings and orderbook data from user control
    /// for Refresh grid request
    /// </summary>
    /// <returns>Returns ordderbook changes to client</returns>
    public string GetOrderBookData()
    {
        // Renders the order book control on a throwaway page, in the same way as
        // GetChangedProfile, and returns the inner XML of its DynamicUserControl wrapper.
        Page pDynamicUserControl = new Page();
        Control uc = pDynamicUserControl.LoadControl("~/UserControls/OrderBookUC.ascx");
        uc.ID = "OrderBookUC";
        HtmlForm form = new HtmlForm();
        HtmlGenericControl divMain = new HtmlGenericControl("DynamicUserControl");
        ((UserControls_OrderBookUC)uc).RegisterRowEvent();
        ((UserControls_OrderBookUC)uc).BindOrderBook();
        divMain.Controls.Add(uc);
        form.Controls.Add(divMain);
        pDynamicUserControl.Controls.Add(form);
        StringWriter sw = new StringWriter();
        // Server.Execute renders the page into the writer, so the control's markup never reaches
        // this response directly.
        Context.Server.Execute(pDynamicUserControl, sw, false);

        //After Render You Can Store Html to XMLDocument

        XmlDocument objXmlDoc = new XmlDocument();
        // Only "&nbsp;" is removed; any other entity that XML does not know makes LoadXml throw,
        // which ProcessRequest reports as "SessionExpired".
        string strControlHTML = sw.ToString();
        strControlHTML = strControlHTML.Replace("&nbsp;", "");
        objXmlDoc.LoadXml(strControlHTML);

        string strResulted = objXmlDoc.SelectSingleNode("//DynamicUserControl").InnerXml;
        return strResulted;
    }
    /// <summary>
    /// this method gets tradeBookheadings and trade go data from user control
    /// for Refresh grid request
    /// </summary>
    /// <returns>Returns tradeBook changes to client</returns>
    public string GetTradeBookData()
    {
        // Same render-and-extract pattern as GetOrderBookData, using the trade book control and
        // its own event registration and binding calls.
        Page pDynamicUserControl = new Page();
        Control uc = pDynamicUserControl.LoadControl("~/UserControls/TradeBookUC.ascx");
        uc.ID = "tradeBookUC";
        HtmlForm form = new HtmlForm();
        HtmlGenericControl divMain = new HtmlGenericControl("DynamicUserControl");
        ((UserControls_TradeBookUC)uc).RegisterEvents();
        ((UserControls_TradeBookUC)uc).BindTradeBook();
        divMain.Controls.Add(uc);
        form.Controls.Add(divMain);
        pDynamicUserControl.Controls.Add(form);
        StringWriter sw = new StringWriter();
        Context.Server.Execute(pDynamicUserControl, sw, false);

        //After Render You Can Store Html to XMLDocument

        XmlDocument objXmlDoc = new XmlDocument();
        string strControlHTML = sw.ToString();
        strControlHTML = strControlHTML.Replace("&nbsp;", "");
        objXmlDoc.LoadXml(strControlHTML);

        string strResulted = objXmlDoc.SelectSingleNode("//DynamicUserControl").InnerXml;
        return strResulted;
    }
    /// <summary>
    /// this methos validate user password to lock in console
    /// </summary>
    /// <param name="strPwdData">Request string</param>
    /// <returns>Returns resposne (true or false)</returns>
    public string ValidatePwdToUnlockConsole(string strPwdData)
    {
        // Replies "Y" when the password matches, "N" on a mismatch or an exception, and an empty
        // string when field 68 is absent.
        string strResponse = string.Empty;
        try
        {
            User objUser = SessionManager.GetLoggedinUser;
            char[] cArrSplitChar = { '|' };
            string[] cPwdStringData = strPwdData.Split(cArrSplitChar);
            // Drops the first three characters of the second pipe field, so for "68=xyz" the
            // encrypted text is "xyz"; the value is read by position, not by id.
            string strEncPwd = cPwdStringData[1].Substring(3, cPwdStringData[1].Length - 3);
            string strPwdVal = FindValue(cPwdStringData, "68");

            // Field 68 only guards the check; the value actually decrypted and tested is the one
            // taken by position above.
            if (strPwdVal.Trim() != string.Empty)
            {
                strPwdVal = CommonMethods.Decryption(strEncPwd);
                bool blnRetVal = objUser.AuthenticateUserPassword(strPwdVal);
                if (blnRetVal == true)
                    strResponse = "Y";
                else
                    strResponse = "N";

            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AjaxDataFetcher.aspx", "ValidatePwdToUnlockConsole", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            strResponse = "N";
        }
        return strResponse;
    }

    /// <summary>
    /// this methos is used to validate otp
    /// </summary>
    /// <param name="otpData">Request string</param>
    /// <returns>Returns resposne (true or false)</returns>
    /// 
    public string ValidateOtp(string otpData)
    {
        string strResponse = string.Empty;
        try
        {
            string userId = string.Empty;
            string groupId = string.Empty;
            User objUser = SessionManager.GetLoggedinUser;
            // Before login there is no user object, so the ids come from session keys UserID and
            // GroupId; if those are missing, ToString throws and the catch returns an empty
            // string.
            if (objUser == null)
            {
                userId = Session["UserID"].ToString();
                groupId = Session["GroupId"].ToString();
            }
            else
            {
                userId = objUser.UserId;
                groupId = objUser.GroupId;
            }
            char[] cArrSplitChar = { '|' };
            string[] otpDataparam = otpData.Split(cArrSplitChar);
            string strOtpVal = FindValue(otpDataparam, "68");
            // An empty OTP field skips authentication and returns an empty string.
            if (strOtpVal.Length > 0)
            {
                // SSO settings are sent only when a user object exists; otherwise false and nulls
                // are passed.
                strResponse = Utility.Authenticate(userId, groupId, strOtpVal, false, objUser != null && objUser.SSOEnabled, objUser?.SSOAPPId, objUser?.SSOInstanceId);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AjaxDataFetcher.aspx", "ValidateOtp", ex.Message);
        }
        return strResponse;
    }
    /// <summary>
    /// this method is used to re-generate cipher
    /// </summary>
    /// <param name="strRequest">Request string</param>
    /// <returns>Returns resposne (cipher value)</returns>
    public string GenerateCipher(string strRequest)
    {
        string strResponse = string.Empty;
        try
        {
            // Resolves the user and group the same way as ValidateOtp and regenerates the cipher
            // for the screen id in field 1118.
            string userId = string.Empty;
            string groupId = string.Empty;
            User objUser = SessionManager.GetLoggedinUser;
            if (objUser == null)
            {
                userId = Session["UserID"].ToString();
                groupId = Session["GroupId"].ToString();
            }
            else
            {
                userId = objUser.UserId;
                groupId = objUser.GroupId;
            }
            string[] strArr = strRequest.Split("|".ToCharArray());
            string screenId = FindValue(strArr, "1118");
            // The check is on the whole request string, which is never empty here, since dispatch
            // needs field 64.
            if (strRequest.Length > 0)
            {
                strResponse = Utility.ReGenerateCipherCode(userId, groupId, screenId);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AjaxDataFetcher.aspx", "ValidateOtp", ex.Message);
        }
        return strResponse;
    }
    /// <summary>
    /// this method is used to validate cipher
    /// </summary>
    /// <returns>Returns resposne (cipher value)</returns>
    public string ValidateCipher()
    {
        string strResponse = string.Empty;
        try
        {
            string userId = string.Empty;
            string groupId = string.Empty;
            User objUser = SessionManager.GetLoggedinUser;
            if (objUser == null)
            {
                userId = Session["UserID"].ToString();
                groupId = Session["GroupId"].ToString();
            }
            else
            {
                userId = objUser.UserId;
                groupId = objUser.GroupId;
            }
            // When no user is logged in, a User is built from the session ids only to read its
            // CipherValidity.
            strResponse = Utility.GenerateValidCipher(userId, groupId, (objUser ?? new User(userId, groupId)).CipherValidity);

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AjaxDataFetcher.aspx", "ValidateOtp", ex.Message);
        }
        return strResponse;
    }
    /// <summary>
    /// this method checks is second level auth is required
    /// </summary>
    /// <param name="param"></param>
    /// <returns>0 or 1 </returns>
    public string CheckAuthStatus(string param)
    {
        // Defaults to the FAILURE code, so exceptions and a disabled setting without a login both
        // reply with failure.
        string strResponse = ((int)TradingBL.Constants.TradingErrorCodes.FAILURE).ToString();
        try
        {
            string userId = string.Empty;
            string groupId = string.Empty;
            User user = SessionManager.GetLoggedinUser;
            // in this case checking for fund creation/customization, call web service
            if (user == null)
            {
                userId = Session["UserID"].ToString();
                groupId = Session["GroupId"].ToString();
                // Without a logged-in user, the remote service is called only when
                // CONST_SECONDLEVEL_AUTH_STATUS is "ON"; otherwise the default failure stands.
                if (ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")
                {
                    // Created once and kept in the field, so repeat calls on the same page
                    // instance reuse it.
                    if (authService == null)
                    {
                        authService = new Service();
                    }

                    string strResult = authService.CheckTokenAndAuthStatus(userId, groupId, 1);
                    string[] strArray = strResult.Split(Convert.ToChar("|"));
                    // Success requires the service reply's second pipe element to be "1"; a reply
                    // with no pipe makes index 1 throw and the catch keeps failure.
                    if (strArray[1] == "1")
                    {
                        strResponse = ((int)TradingBL.Constants.TradingErrorCodes.SUCCESS).ToString();
                    }
                }
            }
            else
            {
                userId = user.UserId;
                groupId = user.GroupId;
                string[] strArr = param.Split(Convert.ToChar("|"));
                // Field 1003 set to "Y" turns on the extra check flag passed to
                // CheckSeconLevelAuthStatus; any other value or absence passes false.
                string rmsChkReq = FindValue(strArr, "1003");
                bool blrmsChkReq = false;
                if (rmsChkReq == "Y")
                {
                    blrmsChkReq = true;
                }
                
                //This method checks whether seconlevel authentication required or not
                bool boolAuth = FT.Utility.CheckSeconLevelAuthStatus(userId, groupId, blrmsChkReq);
                if (boolAuth)
                {
                    strResponse = ((int)TradingBL.Constants.TradingErrorCodes.SUCCESS).ToString();
                }
                else
                {
                    strResponse = ((int)TradingBL.Constants.TradingErrorCodes.FAILURE).ToString();
                }
            }

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AjaxDataFetcher.aspx", "CheckAuthStatus", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return strResponse;
    }

    /// <summary>
    /// Resynchronises the user's OTP token from fields 68 and 111; any exception, including a null
    /// user, is logged and gives an empty reply.
    /// </summary>
    public string Synchronize(string data)
    {
        string strResponse = string.Empty;
        try
        {
            User objUser = SessionManager.GetLoggedinUser;
            char[] cArrSplitChar = { '|' };
            string[] otpDataparam = data.Split(cArrSplitChar);
            string strOtpVal = FindValue(otpDataparam, "68");
            string strCurrentCode = FindValue(otpDataparam, "111");
            strResponse = Utility.Synchronize(objUser.UserId, objUser.GroupId, strOtpVal, strCurrentCode);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AjaxDataFetcher.aspx", "Synchronize", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return strResponse;
    }

    /// <summary>
    /// Sends the completed order message to the user's message queue path and always replies with
    /// an empty string.
    /// </summary>
    public string SubmitOrder(string strParam)
    {
        string strResponse = "";
        // The token placeholder must be filled before the last separator is trimmed, since
        // FillOCToken works on the whole string.
        strParam = FillOCToken(strParam);
        // Cuts the message at its last '|', so "a|b|c" becomes "a|b"; a string with no pipe makes
        // Substring throw.
        strParam = strParam.Substring(0, strParam.LastIndexOf('|'));
        GatewayManager.SubmitOrderForCancellation(strParam, SessionManager.GetLoggedinUser.UserInfo.OCMsmqpath);
        return strResponse;
    }
    /// <summary>
    /// Replaces every "OCTOKEN" with the user's OC token and turns "AMP;" back into '&amp;'.
    /// </summary>
    public string FillOCToken(string strParam)
    {
        User objUser = SessionManager.GetLoggedinUser;
        String strMessage = "";
        String strOCToken = objUser.OCToken;
        strMessage = strParam.Replace("OCTOKEN", strOCToken);
        if (strMessage.IndexOf("AMP;") != -1)
            strMessage = strMessage.Replace("AMP;", "&");
        return strMessage;
    }
    /// <summary>
    /// Searches scrips by the upper-cased text in field 667 for market type 668 and returns
    /// "description - ISIN" entries joined by " | ".
    /// </summary>
    private string SearchScrips(string strParam)
    {
        char[] cArrSplitChar = { '|' };
        string[] strArrResponse = strParam.Split(cArrSplitChar);
        string strSearchText = FindValue(strArrResponse, "667").ToUpper();
        string strMarketType = FindValue(strArrResponse, "668").ToUpper();
        string strTextContent = string.Empty;
        DataTable objDs = null;
        if (strMarketType == "1")
        {
            #region Marker Type 1
            // Market type 1 searches only when the text has at least three characters; shorter
            // text returns an empty string.
            switch (strSearchText.Length)
            {
                case 0:
                case 1:
                case 2:
                    break;
                default:
                    objDs = TradingBL.CommonMethods.GetScripDetails(strSearchText, 1, SessionManager.GetLoggedinUser.UserInfo.OMConString);
                    break;
            }
            #endregion
        }
        else if (strMarketType == "2")
        {
            #region Marker Type 2
            // Market type 2 needs at least seven characters; any other market type never searches.
            switch (strSearchText.Length)
            {
                case 0:                    
                case 1:                    
                case 2:                    
                case 3:                    
                case 4:                    
                case 5:                    
                case 6:
                    break;                
                default:
                    objDs = TradingBL.CommonMethods.GetScripDetails(strSearchText, 2, SessionManager.GetLoggedinUser.UserInfo.OMConString);
                    break;
            }
            #endregion
        }
        if (objDs != null)
        {
            for (int i = 0; i < objDs.Rows.Count; i++)
            {
                // Every row adds "desc - isin | ", so two rows give "A - X | B - Y | " before the
                // trim below.
                strTextContent = strTextContent + (objDs.Rows[i]["sSecurityDesc"].ToString()).Trim() + " - " + (objDs.Rows[i]["sISINCode"].ToString()).Trim() + " | ";
            }
        }
        
        // Removes from the last pipe onward, leaving "A - X | B - Y " with one trailing space.
        if (strTextContent.LastIndexOf('|') >= 0)
        {
            strTextContent = strTextContent.Remove(strTextContent.LastIndexOf('|'));
        }
        return strTextContent;
    }
    /// <summary>
    /// Records a rejected notice (status 0) for the combined depth product from the notice id in
    /// field 7 and client IP in field 395; replies "0" on success and "1" otherwise.
    /// </summary>
    private string SubmitRejectedNoticeDetails(string strParam, User objUser)
    {
        string strRetResult = string.Empty;
        try
        {
            char[] cArrSplitChar = { '|' };
            string[] strArrResponse = strParam.Split(cArrSplitChar);
            string strNoticeId = FindValue(strArrResponse, "7").ToUpper();
            string strClientIP = FindValue(strArrResponse, "395").ToUpper();

            AddedumNotice objAddedum = new AddedumNotice();
            objAddedum.UserId = objUser.UserId;
            objAddedum.GroupID = objUser.GroupId;
            // A missing or non-numeric notice id throws here and is answered with "1".
            objAddedum.NoticeID = Convert.ToInt32(strNoticeId);
            objAddedum.AcceptOrRejectStatus = 0;
            objAddedum.ClientIPAddress = strClientIP;
            objAddedum.FromProduct = FT.Constant.Constants.AddendumNoticeProducts.COMBINED_DEPTH;
            GenericBL.GenericResponse objResponse = objAddedum.SaveNoticeStatusDetails();
            if(objResponse.ResponseStatus)
                strRetResult = "0";
            else
                strRetResult = "1";
        }
        catch (Exception)
        {
            strRetResult = "1";
        }
        return strRetResult;
    }
    /// <summary>
    /// Filters the cached DP master by the upper-cased text in field 666 and returns "id-name"
    /// entries joined by '|'; no cache or no match gives an empty string.
    /// </summary>
    private string SearchDP(string strParam)
    {
        char[] charDelim = { '|' };
        string[] strArrResponse = strParam.Split(charDelim);
        string strSearchText = FindValue(strArrResponse, "666").ToUpper();

        StringBuilder strDPData = new StringBuilder();
        string strRetResult = string.Empty;
        DataTable dtDPMaster = CacheManager.GetDPMasterFromCache();
        if (dtDPMaster != null && dtDPMaster.Rows.Count > 0)
        {
            DataView view = dtDPMaster.DefaultView;
            // Matches "IN" followed by one to six digits, such as "IN30"; those and all-numeric
            // texts search by DP id, anything else by DP name.
            string pattern = "^([I][N][0-9]{1,6})$";
            Regex regex = new Regex(pattern);
            // Single quotes are doubled so the text stays one string literal inside the RowFilter
            // expression.
            string strFilterText = strSearchText.Replace("'", "''");

            // Only rows with nStatus 1 are listed, and matching is by prefix through the trailing
            // '%'.
            if (Validation.IsNumeric(strSearchText) || regex.IsMatch(strSearchText))
                view.RowFilter = "nStatus = 1 and sDPId like '" + strFilterText + "%'";
            else
                view.RowFilter = "nStatus = 1 and sDPName like '" + strFilterText + "%'";

            if (view.Count > 0)
            {
                IEnumerator ie = view.GetEnumerator();
                while (ie.MoveNext())
                {
                    // Details of every row should be appended here..
                    DataRowView singleRow = (DataRowView)ie.Current;

                    // Each match adds "id-name|"; the closing pipe is dropped after the loop.
                    strDPData.Append(singleRow.Row["sDPId"].ToString() + "-" + singleRow.Row["sDPName"].ToString() + "|");
                }
            }
        }

        // Remove extra '|' from string
        strRetResult = (strDPData.Length > 1) ? strDPData.Remove(strDPData.Length - 1, 1).ToString() : strDPData.ToString();

        return strRetResult;
    }
    /// <summary>
    /// Reads security (7), segment (1) and expiry (43) and returns the first row's details and
    /// description as "details$description"; when nothing is found the reply is just "$".
    /// </summary>
    public string ProcessSORRequest(string strActualScripDtls)
    {
        string[] strDataSplit = null;
        string strMktSegId = string.Empty;
        string strSecCode = string.Empty;
        string strExpDate = string.Empty;
        string strScripDetails = string.Empty;
        string strScripDescription = string.Empty;
        string strResponse = string.Empty;

        if (strActualScripDtls.Length > 0)
        {
            strDataSplit = strActualScripDtls.Split(Convert.ToChar("|"));
            if (strDataSplit != null && strDataSplit.Length > 0)
            {
                strSecCode = FT.TradingBL.CommonMethods.FindValue(strDataSplit, "7");
                strMktSegId = FT.TradingBL.CommonMethods.FindValue(strDataSplit, "1");
                strExpDate = FT.TradingBL.CommonMethods.FindValue(strDataSplit, "43");
                // Both the security code and the segment must be present before the database is
                // queried; the expiry may be empty.
                if (strSecCode.Length > 0 && strMktSegId.Length > 0)
                {
                    DataSet objSORData = FT.TradingBL.CommonMethods.GetUnderlyingSORData(strSecCode, strMktSegId, strExpDate, SessionManager.GetLoggedinUser.UserInfo.OMConString);
                    if (objSORData != null && objSORData.Tables.Count > 0 && objSORData.Tables[0].Rows.Count > 0)
                    {
                        DataRow tblRow = objSORData.Tables[0].Rows[0];
                        strScripDetails = tblRow["sScripDetails"].ToString();
                        strScripDescription = tblRow["sScripDescription"].ToString();
                    }
                }
            }
        }
        strResponse = strScripDetails + "$" + strScripDescription;
        return strResponse;
    }
    /// <summary>
    /// Ignores the request and returns the user's highest SOR order number from the transaction
    /// database as text.
    /// </summary>
    public string ProcessSORIDGenerationRequest(string strRequest)
    {
        string strSORFlag = string.Empty;
        User objUser = SessionManager.GetLoggedinUser;
        strSORFlag = Convert.ToString(FT.TradingBL.Reports.GetMaxSOROrderNo(objUser.UserCode, SessionManager.GetLoggedinUser.UserInfo.OCTransactionDBConString));
        return strSORFlag;
    }
    /// <summary>
    /// Replaces every "SESSION" placeholder with the user's OC token, sends the message to the
    /// queue and replies with an empty string.
    /// </summary>
    public string ProcessSORDepthRequest(string strParam)
    {
        string strResponse = "";
        User objUser = SessionManager.GetLoggedinUser;
        strParam = strParam.Replace("SESSION", objUser.OCToken);
        GatewayManager.SubmitSORLogDepth(strParam, SessionManager.GetLoggedinUser.UserInfo.OCMsmqpath);
        return strResponse;
    }

    /// <summary>
    /// Passes field 1 and field 7 as integers to the bhav copy lookup; a missing field throws at
    /// Convert.ToInt32 and the client gets "SessionExpired".
    /// </summary>
    private string GetBhavCopyData(string strParam)
    {
        char[] cArrSplitChar = { '|' };
        string strBhavData = string.Empty;
        string id = string.Empty;
        string exchangetype = string.Empty;
        string[] cArrResp = strParam.Split(cArrSplitChar);
        id = FindValue(cArrResp, "1");
        exchangetype = FindValue(cArrResp, "7");
        
        strBhavData = CommonMethods.GetBhavCopyData(SessionManager.GetLoggedinUser.UserInfo.OMConString, Convert.ToInt32(id), Convert.ToInt32(exchangetype));
        return strBhavData;
    }
    //To check if Alertcondition is already present or not..
    private string IsDuplicateRecord(string strParam)
    {
        // Checks for an existing alert and returns the id that the duplicate check reports.
        char[] charRecDel = { '|' };
        char[] charCondDel = { '$' };
        string strScripAlertParam = string.Empty;
        string strOperatorId = string.Empty;
        string strValueParamId = string.Empty;
        int parameterId = 0;
        int operatorId = 0;
        int alertindId = 0;
        string strPredefId = string.Empty;
        double num = 0.0;
        string snum = string.Empty;
        string[] cArrResp = strParam.Split(charRecDel);
        // Takes the second pipe field by position and drops its first five characters; the rest
        // must split on '$' into at least seven parts.
        string strVal = cArrResp[1].Substring(5);
        string[] strSplit = strVal.Split(charCondDel);

        // Parts 0 and 2 are alert parameters and part 1 the operator, each turned into its id;
        // parts 4 and 5 are passed through as sent.
        parameterId = FT.TradingBL.CommonMethods.GetAlertParamValue(strSplit[0]);
        strScripAlertParam = parameterId.ToString();
        operatorId = FT.TradingBL.CommonMethods.GetOperatorValue(strSplit[1]);
        strOperatorId = operatorId.ToString();
        strValueParamId = FT.TradingBL.CommonMethods.GetAlertParamValue(strSplit[2]).ToString();
        snum = strSplit[3];
        // The value is normalised through double, so "10.50" becomes "10.5", and an empty value
        // becomes "0".
        if (snum.Length > 0)
        {
            num = Convert.ToDouble(snum);
            snum = num.ToString();
        }
        else
        {
            snum = "0";
        }
        strPredefId = strSplit[6];
        // When part 6 is "2", the predefined id is looked up from the three ids and the first row
        // is used for the duplicate check; the call throws if no row is returned.
        if (strPredefId=="2")
        {
            DataTable predefIds = null;
            SetAlerts setAlert = new SetAlerts();
            //get predefined id
            predefIds = setAlert.GetPreDefinedIds(FT.SessionManager.GetLoggedinUser.UserInfo.OMConString, Convert.ToInt32 (strScripAlertParam) ,Convert.ToInt32(strValueParamId),Convert.ToInt32(strOperatorId));
            strPredefId = predefIds.Rows[0]["nPredefinedId"].ToString();
           alertindId = FT.TradingBL.CommonMethods.IsDuplicateNesperRecord(FT.SessionManager.GetLoggedinUser.UserInfo.OMConString, strPredefId, snum, strSplit[4], strSplit[5], SessionManager.GetLoggedinUser.UserId);
        }
        else
        {
            alertindId = FT.TradingBL.CommonMethods.IsDuplicateRecord(FT.SessionManager.GetLoggedinUser.UserInfo.OMConString, strScripAlertParam, strOperatorId, strValueParamId, snum, strSplit[4], strSplit[5], SessionManager.GetLoggedinUser.UserId);
        }
        return alertindId.ToString();
    }

    private string CheckIfBannedScrip(string strParam)
    {
        // Replies "0" when the user has no banned scrip check or the scrip is allowed, "2" when it
        // is banned, and "1" on any exception.
        string strRetResult = "0";
        try
        {
            UserPreferences objUsrData = new UserPreferences();
            bool blnAccess = objUsrData.GetBannedScripUserConfig(SessionManager.GetLoggedinUser);
            if (blnAccess)
            {
                string strMarketSegmentId = string.Empty;
                string strSecurityCode = string.Empty;
                char[] charRecDel = { '|' };
                string[] cArrResp = strParam.Split(charRecDel);
                // The segment from field 1 is mapped first, and both it and the security code from
                // field 7 must parse as integers.
                strMarketSegmentId = CommonMethods.ConvertToMappedSegmentId(FindValue(cArrResp, "1"));
                strSecurityCode = FindValue(cArrResp, "7");
                bool blnBanned = CommonMethods.CheckIfBannedScrip(Convert.ToInt32(strMarketSegmentId), Convert.ToInt32(strSecurityCode), FT.SessionManager.GetLoggedinUser.UserInfo.OMConString);
                if (blnBanned)   // it means is a banned scrip
                    strRetResult = "2";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("AJAXDataFetcher.aspx.cs", "CheckIfBannedScrip", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            strRetResult = "1";
        }
        return strRetResult;
    }

    /// <summary>
    /// Returns the chart payload as bytes from the user's OF database; ProcessRequest writes it
    /// with BinaryWrite for message code -27.
    /// </summary>
    private byte[] GetChartData(string strParam, User objUser)
    {
        byte[] responseFC =null;
        Charts objChart = new Charts(objUser.UserInfo.OFConString);
        responseFC = objChart.GetHTMLChartData(strParam);
        return responseFC;
    }
    #endregion
    #endregion
}
