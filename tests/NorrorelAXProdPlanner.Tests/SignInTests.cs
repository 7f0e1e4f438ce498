/*
 * Runs LogonForm against a StandInServer started on a free loopback port. Before any dialog opens,
 * the sign-in, token, redirect and subscription addresses in SubscriptionParameters are pointed at
 * that server. The page renders its links as LinkLabels inside the WebView2 control; tests wait
 * for a link by its text and click it. Outcomes are read from the header and message labels,
 * CurrentUserEmail, Entitlement and DialogResult. Every test disposes the server through using
 * when it ends.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Web.WebView2.WinForms;
using Norrorel.AX.ProdPlanner.Forms;
using Norrorel.AX.ProdPlanner.Utils;
using Norrorel.StandIn;
using Xunit;

namespace Norrorel.AX.ProdPlanner.Tests
{
    /// <summary>
    /// The sign-in dialog against the stand-in sign-in service and subscription API.
    /// </summary>
    public class SignInTests
    {
        internal static StandInServer StartServices()
        {
            // Binding to port 0 makes the OS pick a free port; the listener is stopped at once so
            // the server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The server reads its data from erp-data.json in the test output folder.
            var server = new StandInServer(port, "prodplanner", "stand-in-secret", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "erp-data.json"));
            server.Start();
            string address = server.BaseAddress;
            // The {0} and {1} placeholders stay in the strings for the sign-in code to fill; the
            // authorize, token and redirect addresses all start with the server's base address.
            SubscriptionParameters.B2CBaseUri = address + "{1}/oauth2/v2.0/authorize?p={0}";
            SubscriptionParameters.B2CTokenUri = address + "{1}/oauth2/v2.0/token?p={0}";
            SubscriptionParameters.B2CRedirectUri = address + "{0}/signin-callback";
            SubscriptionParameters.SubscriptionApiUri = address + "subscription/";
            return server;
        }

        static LogonForm OpenSignIn(string email)
        {
            // The settings are new for each dialog; a null email means that no email is stored.
            Settings.AppSettings = new ApplicationSettings();
            Settings.AppSettings.UserOptions.Email = email;
            var logon = new LogonForm();
            logon.Show();
            return logon;
        }

        /// <summary>
        /// Finds the LinkLabel with the given text among the WebView2 control's children. not skips
        /// a given instance, so a test can wait for a new link with the same text to replace one it
        /// already has.
        /// </summary>
        static LinkLabel WaitForLink(Form form, string text, LinkLabel not = null)
        {
            var browser = Ui.Find<WebView2>(form, "webBrowserConnect");
            LinkLabel link = null;
            Ui.WaitFor(() => (link = browser.Controls.OfType<LinkLabel>().FirstOrDefault(l => l.Text == text && l != not)) != null);
            return link;
        }

        static void Click(LinkLabel link)
        {
            // OnLinkClicked is not public, so it is called through reflection with the label's
            // first link, raising LinkClicked as a real click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        static string Header(Form form) => Ui.Find<LabelControl>(form, "lblInvalidLoginHeader").Text;

        [Fact]
        public void StartShowsTheSignInDialogAndEndsWhenItIsClosed() => Ui.Run(() =>
        {
            using (StartServices())
            {
                Settings.AppSettings = new ApplicationSettings();
                bool shown = false;
                // The handler cancels the sign-in dialog as soon as it is shown.
                Ui.OnDialog<LogonForm>(logon =>
                {
                    shown = true;
                    logon.DialogResult = DialogResult.Cancel;
                });
                // Runs the program's own entry point, which returns once the cancelled dialog
                // closes; no planner window may be open afterwards.
                typeof(LogonForm).Assembly.EntryPoint.Invoke(null, null);
                Assert.True(shown);
                Assert.Empty(Application.OpenForms.OfType<PlanOrdersForm>());
            }
        });

        [Fact]
        public void SignInEndsInTheLicenceRefusal() => Ui.Run(() =>
        {
            using (StartServices())
            {
                // For an email without a subscription, sign-in ends with a refusal. The dialog
                // stays open and grows to show the message and the settings button, and it keeps
                // the email with an unauthorized Entitlement.
                var logon = OpenSignIn("planner@example.com");
                var signIn = WaitForLink(logon, "Sign in");
                Assert.False(Ui.Find<SimpleButton>(logon, "btnSettings").Visible);
                // The height is taken before the click so the test can show that the dialog grows
                // when the refusal appears.
                int height = logon.ClientSize.Height;
                Click(signIn);
                Ui.WaitFor(() => Header(logon) == "Not authorized");
                Assert.Equal("No valid subscription found for planner@example.com.", Ui.Find<LabelControl>(logon, "lblInvalidLogin").Text);
                Assert.True(Ui.Find<SimpleButton>(logon, "btnSettings").Visible);
                Assert.True(logon.ClientSize.Height > height);
                Assert.NotEqual(DialogResult.OK, logon.DialogResult);
                Assert.True(logon.Visible);
                Assert.Equal("planner@example.com", logon.CurrentUserEmail);
                Assert.False(logon.Entitlement.Authorized);
                // A new Sign in link, distinct from the one clicked, must appear so the user can
                // try again.
                WaitForLink(logon, "Sign in", signIn);
            }
        });

        [Fact]
        public void SignInWithoutEmailIsRefused() => Ui.Run(() =>
        {
            using (StartServices())
            {
                // With no email stored, sign-in ends with the "Cannot find email" header and
                // CurrentUserEmail is an empty string.
                var logon = OpenSignIn(null);
                Click(WaitForLink(logon, "Sign in"));
                Ui.WaitFor(() => Header(logon) == "Cannot find email");
                Assert.Equal("No email received in authentication token!", Ui.Find<LabelControl>(logon, "lblInvalidLogin").Text);
                Assert.Equal("", logon.CurrentUserEmail);
            }
        });

        [Fact]
        public void ForgottenPasswordLeadsThroughTheResetBackToSignIn() => Ui.Run(() =>
        {
            using (StartServices())
            {
                // The reset path goes through two links and then shows Sign in again, with the
                // header empty and the dialog open.
                var logon = OpenSignIn("planner@example.com");
                Click(WaitForLink(logon, "Forgot your password?"));
                Click(WaitForLink(logon, "Complete the reset"));
                WaitForLink(logon, "Sign in");
                Assert.Equal("", Header(logon));
                Assert.True(logon.Visible);
            }
        });

        [Fact]
        public void RefusedTokenRequestIsShownAndNoSignIn() => Ui.Run(() =>
        {
            using (var services = StartServices())
            {
                var logon = OpenSignIn("planner@example.com");
                var signIn = WaitForLink(logon, "Sign in");
                // The token request now names another redirect URI than the authorize request did.
                SubscriptionParameters.B2CRedirectUri = services.BaseAddress + "{0}/signin-call";
                Click(signIn);
                Ui.WaitFor(() => Header(logon) == "Authorization error.");
                Assert.Equal("The redirect_uri does not match the authorize request.", Ui.Find<LabelControl>(logon, "lblInvalidLogin").Text);
                // When the token request is refused, no email is kept, Entitlement is never set
                // and the dialog does not end with OK.
                Assert.Equal("", logon.CurrentUserEmail);
                Assert.Null(logon.Entitlement);
                Assert.NotEqual(DialogResult.OK, logon.DialogResult);
            }
        });
    }
}
