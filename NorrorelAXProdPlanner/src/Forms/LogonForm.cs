 /*
  * Runs an Azure AD B2C sign-in in an embedded WebView2 browser using the authorization-code flow,
  * then looks up the signed-in user's subscription entitlement and tenants. On load,
  * InitAuthenticationB2C reads the subscription settings, and ConnectToB2C builds the authorize
  * URL with a fresh nonce. The first call sets up the browser; later calls only navigate it. Every
  * navigation passes through WebView21_NavigationStarting, which watches for the redirect URI,
  * exchanges the code for tokens and checks the nonce claim. On success it fills the user,
  * entitlement and tenant properties and closes the dialog with OK; on failure it shows the error
  * labels, resizes the window and starts sign-in again.
  */
 using System;
 using System.Collections.Generic;
 using System.Data;
 using System.Drawing;
 using System.Globalization;
 using System.IdentityModel.Tokens.Jwt;
 using System.IO;
 using System.Linq;
 using System.Net.Http;
 using System.Net;
 using System.Security.Claims;
 using System.Threading.Tasks;
 using System.Web;
 using System.Windows.Forms;

 using DevExpress.Utils;
 using DevExpress.XtraEditors;
 using DevExpress.XtraLayout;
 using DevExpress.XtraLayout.Utils;
 using Padding = DevExpress.XtraLayout.Utils.Padding;

 using Microsoft.Web.WebView2.Core;

 using Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models;
 using Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models.Extensions;
 using Norrorel.AX.ProdPlanner.Utils;

 using IdentityModel.Client;

 using log4net;
 using Newtonsoft.Json;
 using RestSharp;
 using static Norrorel.AX.ProdPlanner.Utils.Settings;
 using Velopack;

namespace Norrorel.AX.ProdPlanner.Forms;
internal sealed class LogonForm : XtraForm
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(LogonForm));
    /// <summary>
    /// Set after the first InitBrowser call, so that later ConnectToB2C calls navigate the existing
    /// CoreWebView2 instead of creating another environment and attaching another
    /// NavigationStarting handler.
    /// </summary>
    private bool webBrowserEventCreated = false;

    private enum ChangeFormSize { None, Expand, Collapse }

    /// <summary>
    /// True only while LogonForm_Load runs; ChangeWindowSize checks it so it does not open a second
    /// BeginUpdate/EndUpdate pair inside the one Load already holds.
    /// </summary>
    public bool IsFormLoading { get; set; }
    /// <summary>
    /// Client size captured by InitializeLogonForm right after the designer layout is applied.
    /// </summary>
    private int ClientSizeHeight { get; set; }
    private int ClientSizeWidth { get; set; }
    /// <summary>
    /// Foreground colour given to both error labels when a sign-in attempt fails.
    /// </summary>
    private Color BestmixRedColor = Color.FromArgb(215, 0, 60);
    /// <summary>
    /// Current user email
    /// </summary>
    public string CurrentUserEmail { get; set; } = string.Empty;
    /// <summary>
    /// Current user name
    /// </summary>
    public string CurrentUserName { get; set; } = string.Empty;

    /// <summary>
    /// Filled only after a successful entitlement check; DoLogon is reached only when it holds at
    /// least one tenant.
    /// </summary>
    public IEnumerable<TenantInfo> Tenants { get; set; }

    /// <summary>
    /// Result of the subscription lookup for CurrentUserEmail; when the lookup throws, it holds
    /// Authorized false, FailedToLoad true and the exception message.
    /// </summary>
    public EntitlementUser Entitlement { get; set; }

    /// <summary>
    /// InitializeComponent must run first, because InitializeLogonForm changes the layout items it
    /// creates.
    /// </summary>
    public LogonForm()
    {
        InitializeComponent();
        InitializeLogonForm();
    }

    /// <summary>
    /// Stays false unless DoLogon runs, so a dialog closed any other way reports no sign-in.
    /// </summary>
    bool mSuccess = false;
    public bool Success
    {
        get { return mSuccess; }
        set { mSuccess = value; }
    }

    /// <summary>
    /// Environment tag copied from the settings on each ConnectToB2C call and added as the env
    /// parameter when it is not blank.
    /// </summary>
    string envB2C;
    /// <summary>
    /// A new GUID for each authorize request; it is compared ordinally with the nonce claim of the
    /// returned ID token, so a token issued for an earlier request fails the check.
    /// </summary>
    string nonce;
    /// <summary>
    /// Policy of the latest authorize request; the navigation handler uses it to tell a sign-in
    /// redirect from a redirect after a password reset.
    /// </summary>
    string currentPolicyID;
    /// <summary>
    /// Subscription settings loaded by InitAuthenticationB2C; every B2C method reads it, so it must
    /// be set before any of them runs.
    /// </summary>
    SubscriptionParameters settings;

    /// <summary>
    /// Suspends layout around the first sign-in request; the finally block resumes layout and
    /// clears IsFormLoading even if loading the settings throws.
    /// </summary>
    private void LogonForm_Load(object sender, EventArgs e)
    {
        try
        {
            Icon = Settings.GetApplicationImage();

            IsFormLoading = true;
            SuspendLayout();
            lcBase.BeginUpdate();

            InitAuthenticationB2C();
        }
        finally
        {
            lcBase.EndUpdate();
            ResumeLayout();

            IsFormLoading = false;
        }
    }

    /// <summary>
    /// Marks the sign-in as successful and closes the modal dialog with OK.
    /// </summary>
    private bool DoLogon(string userEmail = "", bool isReadOnlyUser = false)
    {
        Success = true;
        DialogResult = DialogResult.OK;
        Close();

        return true;
    }

    #region InitializeLogonForm
    /// <summary>
    /// Hides the tab header and the Flexnet group so only the browser page shows, removes padding,
    /// and gives the browser a minimum height of 500 pixels. Any error is logged and rethrown, so
    /// the constructor fails.
    /// </summary>
    private void InitializeLogonForm()
    {
        try
        {
            tabbedControlGroupLoginLicense.ShowTabHeader = DefaultBoolean.False;
            layoutControlGroupFlexnet.HideToCustomization();
            layoutControlGroupFlexnet.ShowInCustomizationForm = false;
            tabbedControlGroupLoginLicense.Padding = new Padding(0);
            lcBase.Root.Padding = new Padding(0);

            layoutControlItemWebBrowser.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItemWebBrowser.MinSize = new Size(layoutControlItemWebBrowser.Size.Width, 500);

            ClientSizeHeight = ClientSize.Height;
            ClientSizeWidth = ClientSize.Width;

            // UseForeColor must be on, or the red ForeColor set after a failed sign-in would not
            // show.
            lblInvalidLoginHeader.Appearance.Options.UseForeColor = true;
            lblInvalidLogin.Appearance.Options.UseForeColor = true;
        }
        catch(Exception ex)
        {
            logger.Error("Error on InitializeLogonForm", ex);
            throw;
        }
    }

    /// <summary>
    /// Fits the layout, then sets the client height to the root group's minimum height plus 54
    /// while keeping the width; for example, a minimum height of 488 gives a client height of 542.
    /// Passing suspendLayout wraps this in BeginUpdate/EndUpdate, except during Load, which already
    /// holds an update.
    /// </summary>
    private void ChangeWindowSize(bool suspendLayout)
    {
        try
        {
            if (!IsFormLoading && suspendLayout) { lcBase.BeginUpdate(); }

            lcBase.BestFit();
            ClientSize = new Size(ClientSize.Width, lcBase.Root.MinSize.Height + 54);
        }
        finally
        {
            if (!IsFormLoading && suspendLayout) { lcBase.EndUpdate(); }
        }
    }

    /// <summary>
    /// Reloads the subscription settings and starts over with the sign-in policy; it is called on
    /// load and after each failed attempt.
    /// </summary>
    private void InitAuthenticationB2C()
    {
        settings = Settings.AppSettings.SubscriptionInfo;

        ConnectToB2C(settings.SignInPolicy);
    }

    /// <summary>
    /// Fills the base URI template with the policy and tenant, then adds the client id, the openid
    /// scope, the redirect URI, response_type=code, the new nonce and prompt=login. Version and
    /// provider are always added; env, subscriber and login_hint are added only when not blank.
    /// Only login_hint is escaped.
    /// </summary>
    private void ConnectToB2C(string policyID)
    {
        currentPolicyID = policyID;
        nonce = Guid.NewGuid().ToString();
        envB2C = settings.SubscriptionEnvironment;

        string link = string.Format(CultureInfo.InvariantCulture, SubscriptionParameters.B2CBaseUri,
            policyID, settings.TenantName);
        string clientId = settings.ApplicationId;
        string b2cRedirectUri = string.Format(CultureInfo.InvariantCulture, SubscriptionParameters.B2CRedirectUri, settings.TenantName);
        string scopeId = "openid";

        link = link + $"&client_id={clientId}&scope={scopeId}&redirect_uri={b2cRedirectUri}&response_type=code&nonce={nonce}&prompt=login";
        link += "&version=" + AppSettings.ApplicationVersion;

        if (!string.IsNullOrWhiteSpace(envB2C))
        {
            link += "&env=" + envB2C;
        }
        link += "&provider=B2C";

        if (!string.IsNullOrWhiteSpace(settings.SubscriberCode))
        {
            link += "&subscriber=" + settings.SubscriberCode;
        }

        string loginHint = Settings.AppSettings.UserOptions.Email;
        if (!string.IsNullOrWhiteSpace(loginHint))
        {
            link += "&login_hint=" + Uri.EscapeDataString(loginHint);
        }

        // The first call creates the browser asynchronously and navigates once it is ready; later
        // calls navigate directly.
        if (!webBrowserEventCreated)
        {
            InitBrowser(link);
            webBrowserEventCreated = true;
        }
        else
        {
            webBrowserConnect.CoreWebView2.Navigate(link);
        }
    }

    /// <summary>
    /// Creates the WebView2 environment with its user-data folder in the settings folder, creating
    /// that folder if it is missing. It waits for the core to be ready and attaches the handler
    /// before the first Navigate, so the redirect of that first request is seen.
    /// </summary>
    async void InitBrowser(string uri)
    {
        #region for webView

        string settingsFolder = Settings.settingsFolder;

        if (!Directory.Exists(settingsFolder))
        {
            Directory.CreateDirectory(settingsFolder);
        }

        CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(userDataFolder: settingsFolder);

        await webBrowserConnect.EnsureCoreWebView2Async(environment);

        webBrowserConnect.NavigationStarting += async (o, e) =>
        {
            await WebView21_NavigationStarting(o, e);
        };

        webBrowserConnect.CoreWebView2.Navigate(uri);

        #endregion
    }

    /// <summary>
    /// Runs on every navigation. An error_description starting with AADB2C90118 restarts sign-in
    /// with the reset-password policy. A URL that starts with the redirect URI (case-insensitive)
    /// ends the attempt: under the sign-in policy it is handled as a code or an error, and under
    /// any other policy it returns to sign-in. Other URLs load unchanged.
    /// </summary>
    async Task WebView21_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
        string sRedirectUri = string.Format(CultureInfo.InvariantCulture, SubscriptionParameters.B2CRedirectUri, settings.TenantName);
        Uri uri = new(e.Uri);
        string errDescr = HttpUtility.ParseQueryString(uri.Query).Get("error_description");
        if ((errDescr != null) && (!string.IsNullOrWhiteSpace(errDescr)) && (errDescr.StartsWith("AADB2C90118", true, CultureInfo.InvariantCulture)))
        {
            ConnectToB2C(settings.ResetPasswordPolicy);
        }
        else
        {
            if (uri.AbsoluteUri.StartsWith(sRedirectUri, true, CultureInfo.InvariantCulture))
            {
                if (currentPolicyID.Equals(settings.SignInPolicy, StringComparison.Ordinal))
                {
                    string errMsg = String.Empty;
                    string errDescription = String.Empty;

                    // With no error description, the redirect is expected to carry the
                    // authorization code in its code parameter.
                    if (string.IsNullOrWhiteSpace(errDescr))
                    {
                        string authorizationCode = HttpUtility.ParseQueryString(uri.Query).Get("code");

                        #region Authenticate via Azure AD B2C

                        string azureB2CTokenUri = string.Format(CultureInfo.InvariantCulture, SubscriptionParameters.B2CTokenUri,
                            settings.SignInPolicy, settings.TenantName);
                        string clientId = settings.ApplicationId;
                        var client = new HttpClient();
                        // Request a token for the specified scope
                        var requester = new AuthorizationCodeTokenRequest()
                        {
                            Address = azureB2CTokenUri,
                            ClientId = clientId,
                            Code = authorizationCode,
                            RedirectUri = sRedirectUri
                        };
                        // Exchanges the code at the token endpoint of the sign-in policy, sending
                        // the same redirect URI as the authorize request.
                        TokenResponse tokenResponse = await client.RequestAuthorizationCodeTokenAsync(requester);

                        //https://docs.microsoft.com/en-us/dotnet/api/system.identitymodel.tokens.jwt.jwtsecuritytokenhandler
                        var handler = new JwtSecurityTokenHandler();
                        // A refused or failed token request brings no ID token to read.
                        JwtSecurityToken jsonToken = tokenResponse.IsError ? null : handler.ReadJwtToken(tokenResponse.IdentityToken);
                        bool nonceValid = true;

                        // A missing token, a missing or blank nonce claim, or an ordinal mismatch
                        // with the stored nonce all fail the check. A failed token request also
                        // lands here with nonceValid false, and the branches below use IsError to
                        // tell it from a changed nonce.
                        var tokenNonceClaim = jsonToken?.Claims.Where(t => t.Type.Equals("nonce")).FirstOrDefault();
                        if ((tokenNonceClaim == null) || (string.IsNullOrWhiteSpace(tokenNonceClaim.Value)) || (!tokenNonceClaim.Value.Equals(nonce, StringComparison.Ordinal)))
                        {
                            nonceValid = false;
                        }

                        if (nonceValid)
                        {
                            string externalUserId = string.Empty;
                            // The email claim becomes the user id for the entitlement lookup; a
                            // missing or blank claim leaves it empty and ends in the "Cannot find
                            // email" error.
                            var emailClaim = jsonToken.Claims.Where(t => t.Type.Equals("email")).FirstOrDefault();
                            if (emailClaim != null && (!string.IsNullOrWhiteSpace(emailClaim.Value)))
                            {
                                externalUserId = emailClaim.Value;
                            }

                            logger.InfoFormat("License user email in token: {0}!", externalUserId.Length > 0 ? externalUserId : "Missing in token");

                            if (!string.IsNullOrWhiteSpace(externalUserId))
                            {
                                CurrentUserEmail = externalUserId;
                                // GetUserEntitlement reads CurrentUserEmail, so it must be set on
                                // the line above first.
                                Entitlement = GetUserEntitlement();

                                if (Entitlement.Authorized)
                                {
                                    var nameClaim = jsonToken.Claims.Where(t => t.Type.Equals("name")).FirstOrDefault();
                                    // Falls back to the email when the token has no name claim.
                                    CurrentUserName = nameClaim?.Value ?? CurrentUserEmail;

                                    Tenants = GetEnvironmentsTenants(Entitlement);
                                    // A null tenant list and an empty one both fall through to the
                                    // "No tenants found" error.
                                    if (Tenants?.Count() > 0)
                                    {
                                        DoLogon(externalUserId);
                                    }
                                    else
                                    {
                                        errMsg = "Not authorized.";
                                        errDescription = $"No tenants found for user {CurrentUserName}!";
                                    }
                                }
                                else
                                {
                                    errMsg = "Not authorized";
                                    errDescription = Entitlement.ErrorMessage ?? "Access to Production Planner denied. No valid subscription found.";
                                    // Shows the settings button so the user can change the
                                    // subscriber details before the next attempt.
                                    lciSettings.Visibility = LayoutVisibility.Always;
                                }
                            }
                            else
                            {
                                logger.Error("Email received in token is null!");
                                errMsg = "Cannot find email";
                                errDescription = "No email received in authentication token!";
                            }
                        }
                        else if (tokenResponse.IsError)
                        {
                            errMsg = "Authorization error.";
                            errDescription = tokenResponse.ErrorDescription ?? tokenResponse.Error;
                        }
                        else
                        {
                            errMsg = "Not authorized";
                            errDescription = "Token response nonce is altered! Authentication failed!";
                        }
                        #endregion
                    }
                    else
                    {
                        errMsg = "Authorization error.";
                        errDescription = errDescr;
                    }

                    // errMsg stays empty only on the DoLogon path, so every failure shows both
                    // labels in red and the settings button, refits the window, and restarts
                    // sign-in with a fresh nonce in the existing browser.
                    if (errMsg.Length > 0)
                    {
                        lblInvalidLoginHeader.Text = errMsg;
                        lblInvalidLogin.Text = errDescription;

                        lblInvalidLoginHeader.Visible = true;
                        lblInvalidLogin.Visible = true;
                        lblInvalidLogin.Appearance.ForeColor = BestmixRedColor;
                        lblInvalidLoginHeader.Appearance.ForeColor = BestmixRedColor;

                        lciInvalidLogon.Visibility = LayoutVisibility.Always;
                        lciConStrInvalid.Visibility = LayoutVisibility.Always;
                        lciSettings.Visibility = LayoutVisibility.Always;

                        ChangeWindowSize(true);
                        InitAuthenticationB2C();
                    }
                }
                else
                {
                    // if password reset was executed, then redirect to signin policy
                    ConnectToB2C(settings.SignInPolicy);
                }
            }
        }
    }

    /// <summary>
    /// Queries the subscription API for CurrentUserEmail. Any exception becomes an unauthorized
    /// result that carries the message instead of propagating into the navigation handler.
    /// </summary>
    private EntitlementUser GetUserEntitlement()
    {
        EntitlementUser res = new();
        try
        {
            var subscriptionApi = new Utils.Api.SubscriptionApiCaller(settings);
            res = subscriptionApi.GetSubscriptionEntitlements(CurrentUserEmail, settings.SubscriberCode,
                AppSettings.ApplicationVersion, settings.Provider);
        }
        catch (Exception ex)
        {
            res.Authorized = false;
            res.FailedToLoad = true;
            res.ErrorMessage = ex.Message;
        }
        return res;
    }

    /// <summary>
    /// Copies the entitlement's tenants into a new list; a null or empty source gives an empty
    /// list, never null.
    /// </summary>
    private IEnumerable<TenantInfo> GetEnvironmentsTenants(EntitlementUser entitlement)
    {
        List<TenantInfo> tenants = new();
        var ent = entitlement.GetTenants();
        if (ent != null && ent.Count() > 0)
        {
            tenants.AddRange(ent);
        }

        return tenants;
    }
    #endregion InitializeLogonForm

    /// <summary>
    /// Refits the window once the form is visible; passing false skips the extra update bracket.
    /// </summary>
    private void LogonForm_Shown(object sender, EventArgs e)
    {
        ChangeWindowSize(false);
    }

    /// <summary>
    /// Nothing is read back from the dialog here; the next sign-in attempt reloads the settings
    /// through InitAuthenticationB2C.
    /// </summary>
    private void btnSettings_Click(object sender, EventArgs e)
    {
        SubscriberInfoForm frm = new SubscriberInfoForm();
        frm.ShowDialog();
    }

    #region Designer

    private System.ComponentModel.IContainer components = null;
    private LabelControl lblInvalidLogin;
    private LabelControl lblInvalidLoginHeader;
    private LayoutControlGroup layoutControlGroup1;
    private LayoutControlGroup layoutControlGroup2;
    private LayoutControlItem lciConStrInvalid;
    private LayoutControlItem lciInvalidLogon;
    private EmptySpaceItem emptySpaceItem1;
    private TabbedControlGroup tabbedControlGroupLoginLicense;
    private LayoutControlGroup layoutControlGroupFlexnet;
    private LayoutControlGroup layoutControlGroupSubscription;
    private Microsoft.Web.WebView2.WinForms.WebView2 webBrowserConnect;
    private LayoutControlItem layoutControlItemWebBrowser;
    private LayoutControl lcBase;
    private LayoutControlGroup lcgBase;
    private LayoutControlGroup lcgMain;
    private SimpleButton btnSettings;
    private LayoutControlItem lciSettings;
    private EmptySpaceItem emptySpaceItem2;

    /// <summary>
    /// Disposes the designer component container only when it was created and disposal comes from
    /// Dispose rather than a finalizer.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout tree Root, lcgMain, layoutControlGroup1, layoutControlGroup2. The last
    /// group holds the tabbed browser page, the two error-label items, the settings button and a
    /// spacer. The error items and the button start with Visibility Never until a sign-in fails.
    /// Load and Shown are wired here.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogonForm));
        lcBase = new LayoutControl();
        btnSettings = new SimpleButton();
        webBrowserConnect = new Microsoft.Web.WebView2.WinForms.WebView2();
        lblInvalidLogin = new LabelControl();
        lblInvalidLoginHeader = new LabelControl();
        layoutControlGroupFlexnet = new LayoutControlGroup();
        lcgBase = new LayoutControlGroup();
        lcgMain = new LayoutControlGroup();
        layoutControlGroup1 = new LayoutControlGroup();
        layoutControlGroup2 = new LayoutControlGroup();
        tabbedControlGroupLoginLicense = new TabbedControlGroup();
        layoutControlGroupSubscription = new LayoutControlGroup();
        layoutControlItemWebBrowser = new LayoutControlItem();
        lciInvalidLogon = new LayoutControlItem();
        lciConStrInvalid = new LayoutControlItem();
        lciSettings = new LayoutControlItem();
        emptySpaceItem2 = new EmptySpaceItem();
        emptySpaceItem1 = new EmptySpaceItem();
        ((System.ComponentModel.ISupportInitialize)lcBase).BeginInit();
        lcBase.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)webBrowserConnect).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroupFlexnet).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lcgBase).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lcgMain).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)tabbedControlGroupLoginLicense).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroupSubscription).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemWebBrowser).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciInvalidLogon).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciConStrInvalid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciSettings).BeginInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
        SuspendLayout();
        // 
        // lcBase
        // 
        lcBase.AllowCustomization = false;
        lcBase.Controls.Add(btnSettings);
        lcBase.Controls.Add(webBrowserConnect);
        lcBase.Controls.Add(lblInvalidLogin);
        lcBase.Controls.Add(lblInvalidLoginHeader);
        resources.ApplyResources(lcBase, "lcBase");
        lcBase.HiddenItems.AddRange(new BaseLayoutItem[] { layoutControlGroupFlexnet });
        lcBase.Name = "lcBase";
        lcBase.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1217, 411, 700, 500);
        lcBase.OptionsCustomizationForm.ShowLoadButton = false;
        lcBase.OptionsCustomizationForm.ShowSaveButton = false;
        lcBase.OptionsFocus.AllowFocusControlOnActivatedTabPage = true;
        lcBase.OptionsFocus.AllowFocusControlOnLabelClick = true;
        lcBase.OptionsSerialization.RestoreAppearanceItemCaption = true;
        lcBase.OptionsSerialization.RestoreAppearanceTabPage = true;
        lcBase.OptionsSerialization.RestoreLayoutGroupAppearanceGroup = true;
        lcBase.OptionsSerialization.RestoreLayoutItemCustomizationFormText = false;
        lcBase.OptionsSerialization.RestoreLayoutItemText = false;
        lcBase.OptionsSerialization.StoreAppearance = DefaultBoolean.False;
        lcBase.OptionsView.UseDefaultDragAndDropRendering = false;
        lcBase.Root = lcgBase;
        // 
        // btnSettings
        // 
        resources.ApplyResources(btnSettings, "btnSettings");
        btnSettings.Name = "btnSettings";
        btnSettings.StyleController = lcBase;
        btnSettings.Click += btnSettings_Click;
        // 
        // webBrowserConnect
        // 
        webBrowserConnect.AllowExternalDrop = false;
        webBrowserConnect.CreationProperties = null;
        webBrowserConnect.DefaultBackgroundColor = Color.White;
        resources.ApplyResources(webBrowserConnect, "webBrowserConnect");
        webBrowserConnect.Name = "webBrowserConnect";
        webBrowserConnect.ZoomFactor = 1D;
        // 
        // lblInvalidLogin
        // 
        lblInvalidLogin.ImageAlignToText = ImageAlignToText.LeftCenter;
        resources.ApplyResources(lblInvalidLogin, "lblInvalidLogin");
        lblInvalidLogin.Name = "lblInvalidLogin";
        lblInvalidLogin.StyleController = lcBase;
        // 
        // lblInvalidLoginHeader
        // 
        lblInvalidLoginHeader.ImageAlignToText = ImageAlignToText.LeftCenter;
        resources.ApplyResources(lblInvalidLoginHeader, "lblInvalidLoginHeader");
        lblInvalidLoginHeader.Name = "lblInvalidLoginHeader";
        lblInvalidLoginHeader.StyleController = lcBase;
        // 
        // layoutControlGroupFlexnet
        // 
        layoutControlGroupFlexnet.EnableIndentsWithoutBorders = DefaultBoolean.False;
        layoutControlGroupFlexnet.GroupBordersVisible = false;
        layoutControlGroupFlexnet.Location = new Point(0, 0);
        layoutControlGroupFlexnet.Name = "layoutControlGroupFlexnet";
        layoutControlGroupFlexnet.OptionsItemText.TextToControlDistance = 4;
        layoutControlGroupFlexnet.Size = new Size(521, 327);
        // 
        // lcgBase
        // 
        lcgBase.GroupBordersVisible = false;
        lcgBase.Items.AddRange(new BaseLayoutItem[] { lcgMain });
        lcgBase.Name = "Root";
        lcgBase.OptionsItemText.TextToControlDistance = 4;
        lcgBase.Size = new Size(541, 488);
        // 
        // lcgMain
        // 
        resources.ApplyResources(lcgMain, "lcgMain");
        lcgMain.EnableIndentsWithoutBorders = DefaultBoolean.False;
        lcgMain.GroupBordersVisible = false;
        lcgMain.Items.AddRange(new BaseLayoutItem[] { layoutControlGroup1 });
        lcgMain.Location = new Point(0, 0);
        lcgMain.Name = "lcgMain";
        lcgMain.OptionsItemText.TextToControlDistance = 4;
        lcgMain.Size = new Size(541, 488);
        lcgMain.TextVisible = false;
        // 
        // layoutControlGroup1
        // 
        layoutControlGroup1.GroupBordersVisible = false;
        layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { layoutControlGroup2 });
        layoutControlGroup1.Location = new Point(0, 0);
        layoutControlGroup1.Name = "layoutControlGroup1";
        layoutControlGroup1.OptionsItemText.TextToControlDistance = 4;
        layoutControlGroup1.Size = new Size(541, 488);
        layoutControlGroup1.TextVisible = false;
        // 
        // layoutControlGroup2
        // 
        layoutControlGroup2.GroupBordersVisible = false;
        layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { tabbedControlGroupLoginLicense, lciInvalidLogon, lciConStrInvalid, lciSettings, emptySpaceItem2 });
        layoutControlGroup2.Location = new Point(0, 0);
        layoutControlGroup2.Name = "layoutControlGroup2";
        layoutControlGroup2.OptionsItemText.TextToControlDistance = 4;
        layoutControlGroup2.Size = new Size(541, 488);
        layoutControlGroup2.TextVisible = false;
        // 
        // tabbedControlGroupLoginLicense
        // 
        tabbedControlGroupLoginLicense.Location = new Point(0, 0);
        tabbedControlGroupLoginLicense.Name = "tabbedControlGroupLoginLicense";
        tabbedControlGroupLoginLicense.SelectedTabPage = layoutControlGroupSubscription;
        tabbedControlGroupLoginLicense.Size = new Size(541, 406);
        tabbedControlGroupLoginLicense.Spacing = new Padding(0, 0, 0, 0);
        tabbedControlGroupLoginLicense.TabPages.AddRange(new BaseLayoutItem[] { layoutControlGroupSubscription });
        // 
        // layoutControlGroupSubscription
        // 
        layoutControlGroupSubscription.GroupBordersVisible = false;
        layoutControlGroupSubscription.Items.AddRange(new BaseLayoutItem[] { layoutControlItemWebBrowser });
        layoutControlGroupSubscription.Location = new Point(0, 0);
        layoutControlGroupSubscription.Name = "layoutControlGroupSubscription";
        layoutControlGroupSubscription.Size = new Size(521, 363);
        // 
        // layoutControlItemWebBrowser
        // 
        layoutControlItemWebBrowser.Control = webBrowserConnect;
        layoutControlItemWebBrowser.Location = new Point(0, 0);
        layoutControlItemWebBrowser.Name = "layoutControlItemWebBrowser";
        layoutControlItemWebBrowser.Padding = new Padding(0, 0, 0, 0);
        layoutControlItemWebBrowser.Size = new Size(521, 363);
        layoutControlItemWebBrowser.TextVisible = false;
        // 
        // lciInvalidLogon
        // 
        lciInvalidLogon.Control = lblInvalidLogin;
        lciInvalidLogon.Location = new Point(0, 434);
        lciInvalidLogon.Name = "lciInvalidLogon";
        lciInvalidLogon.Size = new Size(541, 28);
        lciInvalidLogon.TextVisible = false;
        lciInvalidLogon.Visibility = LayoutVisibility.Never;
        // 
        // lciConStrInvalid
        // 
        lciConStrInvalid.Control = lblInvalidLoginHeader;
        lciConStrInvalid.Location = new Point(0, 406);
        lciConStrInvalid.Name = "lciConStrInvalid";
        lciConStrInvalid.Size = new Size(541, 28);
        lciConStrInvalid.TextVisible = false;
        lciConStrInvalid.Visibility = LayoutVisibility.Never;
        // 
        // lciSettings
        // 
        lciSettings.Control = btnSettings;
        lciSettings.Location = new Point(415, 462);
        lciSettings.Name = "lciSettings";
        lciSettings.Size = new Size(126, 26);
        lciSettings.TextVisible = false;
        lciSettings.Visibility = LayoutVisibility.Never;
        // 
        // emptySpaceItem2
        // 
        emptySpaceItem2.Location = new Point(0, 462);
        emptySpaceItem2.MaxSize = new Size(415, 26);
        emptySpaceItem2.MinSize = new Size(415, 26);
        emptySpaceItem2.Name = "emptySpaceItem2";
        emptySpaceItem2.Size = new Size(415, 26);
        emptySpaceItem2.SizeConstraintsType = SizeConstraintsType.Custom;
        // 
        // emptySpaceItem1
        // 
        emptySpaceItem1.Location = new Point(0, 0);
        emptySpaceItem1.Name = "emptySpaceItem1";
        emptySpaceItem1.Size = new Size(407, 313);
        // 
        // LogonForm
        // 
        AutoScaleMode = AutoScaleMode.None;
        resources.ApplyResources(this, "$this");
        Controls.Add(lcBase);
        Name = "LogonForm";
        Load += LogonForm_Load;
        Shown += LogonForm_Shown;
        ((System.ComponentModel.ISupportInitialize)lcBase).EndInit();
        lcBase.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)webBrowserConnect).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroupFlexnet).EndInit();
        ((System.ComponentModel.ISupportInitialize)lcgBase).EndInit();
        ((System.ComponentModel.ISupportInitialize)lcgMain).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).EndInit();
        ((System.ComponentModel.ISupportInitialize)tabbedControlGroupLoginLicense).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlGroupSubscription).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemWebBrowser).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciInvalidLogon).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciConStrInvalid).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciSettings).EndInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
        ResumeLayout(false);
    }

    #endregion
}
