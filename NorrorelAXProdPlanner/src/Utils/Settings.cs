/*
 * Loads the user's ApplicationSettings from settings.json on first access and caches them in a
 * static field, so every reader shares one object until Save writes it back. Service addresses
 * come instead from App.config through SubscriptionParameters' static properties, and the
 * application icon comes from an embedded resource.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using Newtonsoft.Json;

namespace Norrorel.AX.ProdPlanner.Utils
{
    /// <summary>
    /// The user's settings, kept as a JSON file in settingsFolder; plain defaults when there is none.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Public and static: changing it before the first AppSettings access moves both the load
        /// and every later save.
        /// </summary>
        public static string settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Norrorel", "ProdPlanner");

        static ApplicationSettings appSettings;

        static string SettingsFile { get { return Path.Combine(settingsFolder, "settings.json"); } }

        public static ApplicationSettings AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    // Read once; Json.NET builds the object with its initializers first, so
                    // properties missing from the file keep their defaults.
                    appSettings = File.Exists(SettingsFile) ? JsonConvert.DeserializeObject<ApplicationSettings>(File.ReadAllText(SettingsFile)) : new ApplicationSettings();
                }
                return appSettings;
            }
            set { appSettings = value; }
        }

        public static void Save()
        {
            Directory.CreateDirectory(settingsFolder);
            // Going through the getter means a save before any read first loads the file; the
            // folder is created if needed and the file is overwritten as indented JSON.
            File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(AppSettings, Formatting.Indented));
        }

        public static Icon GetApplicationImage()
        {
            using (var stream = typeof(Settings).Assembly.GetManifestResourceStream("Norrorel.AX.ProdPlanner.Resources.Application.ico"))
            {
                return new Icon(stream);
            }
        }
    }

    public class ApplicationSettings
    {
        public SubscriptionParameters SubscriptionInfo { get; set; } = new SubscriptionParameters();
        public UserOptions UserOptions { get; set; } = new UserOptions();

        /// <summary>
        /// Kept out of the file and read from the assembly version on each access.
        /// </summary>
        [JsonIgnore]
        public string ApplicationVersion { get { return typeof(Settings).Assembly.GetName().Version.ToString(); } }
    }

    public class UserOptions
    {
        /// <summary>
        /// Offered to the sign-in page as the account to sign in.
        /// </summary>
        public string Email { get; set; }
        public bool ReadLines { get; set; }
        public bool DoNotShowFinshedOrders { get; set; }
    }

    /// <summary>
    /// The subscriber's sign-in and subscription settings; the service addresses come from App.config.
    /// </summary>
    public class SubscriptionParameters
    {
        /// <summary>
        /// Json.NET skips static properties, so these are never stored in settings.json; a key
        /// missing from App.config leaves the value null.
        /// </summary>
        public static string B2CBaseUri { get; set; } = ConfigurationManager.AppSettings["B2CBaseUri"];
        public static string B2CRedirectUri { get; set; } = ConfigurationManager.AppSettings["B2CRedirectUri"];
        public static string B2CTokenUri { get; set; } = ConfigurationManager.AppSettings["B2CTokenUri"];
        public static string SubscriptionApiUri { get; set; } = ConfigurationManager.AppSettings["SubscriptionApiUri"];
        public static string UpdateFeedUri { get; set; } = ConfigurationManager.AppSettings["UpdateFeedUri"];

        public string SignInPolicy { get; set; } = "B2C_1_signin";
        public string ResetPasswordPolicy { get; set; } = "B2C_1_passwordreset";
        public string TenantName { get; set; } = "norrorel";
        public string ApplicationId { get; set; } = "prodplanner";
        /// <summary>
        /// Empty until set in the subscriber dialog.
        /// </summary>
        public string SubscriptionEnvironment { get; set; } = "";
        public string SubscriberCode { get; set; } = "";
        public string Provider { get; set; } = "B2C";
    }
}
