/*
 * Starts the application: it runs Velopack's startup hook, offers an update to an installed copy,
 * then shows the sign-in dialog and runs the planner for the signed-in user.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norrorel.AX.ProdPlanner.Forms;
using Norrorel.AX.ProdPlanner.Utils;
using Velopack;

namespace Norrorel.AX.ProdPlanner
{
    internal static class Program
    {
        /// <summary>
        /// Updates an installed build first, then signs the user in and opens the planner for the
        /// first of the user's tenants.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Velopack's hook runs before anything else so it can handle its install and update
            // commands.
            VelopackApp.Build().Run();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var updates = new UpdateManager(SubscriptionParameters.UpdateFeedUri);
            // A copy not installed by Velopack, such as one run from the build folder, skips the
            // update check.
            if (updates.IsInstalled)
            {
                var update = updates.CheckForUpdates();
                if (update != null)
                {
                    Application.Run(new UpdateForm(SubscriptionParameters.UpdateFeedUri, updates.CurrentVersion.ToString(), update.TargetFullRelease.Version.ToString(), update));
                }
            }

            using (var logon = new LogonForm())
            {
                if (logon.ShowDialog() != DialogResult.OK) return;
                Application.Run(new PlanOrdersForm(logon.CurrentUserEmail, logon.CurrentUserName, logon.Tenants.First()));
            }
        }
    }
}
