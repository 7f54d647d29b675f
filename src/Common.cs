using System;

namespace VELBELIX
{
	/// <summary>
	/// Here we store common stuff between the VELBELIX classes. This helps prevent circular dependancies!
	/// </summary>
	class Common
	{
        public const string VERSION = "5.8.0";

        internal const string DISCORD_APP_ID = "YOUR_DISCORD_APP_ID";

        /// <summary>
        /// hostname of the joinfs server
        /// </summary>
        internal const string JOINFS_DN = "planet.eldavik.io";

        /// <summary>
        /// The base URL for VELBELIX Client https links
        /// </summary>
        public const string VELBELIX_CLIENT_BASE_URL = "https://client.example/";

        /// <summary>
        /// Prod base url
        /// </summary>
        internal const string PROD_BASE_URL = "https://eldavik.io/";

        /// <summary>
        /// Url to the community fbg pack
        /// </summary>
        public const string COMMUNITY_PACK_URL = "https://eldavik.io/a/3/kacsaya9ed";


        #region Some located URI's
        /// <summary>
        /// URI for the registration page.
        /// </summary>
        public const string REGISTRATION_URI = "auth/register";

        /// <summary>
        /// URI for the password recovery.
        /// </summary>
        public const string FORGOT_PASSWORD_URI = "auth/recover";

        /// <summary>
        /// URI for the live map
        /// </summary>
        public const string LIVE_URI = "radar";

        /// <summary>
        /// URI for the GPS-archive
        /// </summary>
        public const string GPS_URI = "gps";

        /// <summary>
        /// URI for profile stats
        /// </summary>
        public const string PROFILE_URI = "profile";

        /// <summary>
        /// URI for Logbook
        /// </summary>
        public const string LOGBOOK_URI = "logbook";

        /// <summary>
        /// URI for Awards/achievements
        /// </summary>
        public const string ACHIEVEMENTS_URI = "achievements";

        /// <summary>
        /// Donation page uri
        /// </summary>
        public const string DONATE_URI = "donate";

        /// <summary>
        /// URI for the about page
        /// </summary>
        public const string ABOUT_URI = "about";

        /// <summary>
        /// Config integrations settings page
        /// </summary>
        public const string SETTINGS_INTEGRATION_URL = "settings/integrations";

        /// <summary>
        /// Constant for string that appears in VA drop down when no VA is selected
        /// </summary>
        public const string NO_VA_MENU_NAME = "None (Personal Flight)";
        #endregion

        #region Constants for EldaVik Links (external)

        /// <summary>
        /// These links are absolute, so ELDAVIK_BASEURL_OVERRIDE does not redirect them.
        /// </summary>
        internal const string PAYPAL_DONATE_URL = "https://www.paypal.me/exampleuser";
        internal const string FORUMS_URL = "https://eldavik.io/a/4/boc819brga";
        internal const string DISCORD_URL = "https://eldavik.io/a/5/olgqz4l3lv";
        internal const string JOINFS_WEBSITE_URL = "https://eldavik.io/a/36/qwnnopl";
        internal const string ROUTE_PLANNER_URL = "https://eldavik.io/a/6/u5dcenkwsn";
        internal const string LINK_PLANNER_HOW_DO_I_USE_THIS = "https://eldavik.io/a/7/7nyy96mcrc";
        internal const string LINK_PLANNER_WHAT_IS_THIS = "https://eldavik.io/a/8/36gqr0d85y";
        internal const string LINK_PLANNER_WHY_TRACK_TIMES = "https://eldavik.io/a/76/whytimet";
        internal const string LINK_MAPPING_API_KEY_SETUP = "https://eldavik.io/a/2/0af482qy";
        internal const string GEOTAG_MORE_INFO_URI = "https://eldavik.io/a/9/pqeththxyv";
        internal const string LEARN_MORE_IGNORE_SHORT_FLIGHT_URI = "https://eldavik.io/a/27/yhdoijqw";
        internal const string VELBELIX_DOCUMENTATION_URI = "https://eldavik.io/a/10/qoj2n8co8g";
        internal const string VELBELIX_GETTING_STARTED_GUIDE = "https://eldavik.io/a/77/lrmgetst";
        internal const string CHARTS_LEARN_MORE_URI = "https://eldavik.io/a/1/nbaxlg5s";
        internal const string LEARN_MORE_MSFS_INSIM_NOTIFICATIONS = "https://eldavik.io/a/34/ujiossqa";
        internal const string LEARN_MORE_MAIN_JOINFS = "https://eldavik.io/a/35/qmkioop";
        internal const string CONFIG_JOINFS_FEATURE = "https://eldavik.io/a/37/hyuulopk";
        internal const string NOT_CONNECTED_URL = "https://eldavik.io/a/51/gfttpolq";
        #endregion

        #region Constants accessed via API
        /// <summary>
        /// The first three are paths relative to BASE_URL with no leading slash. PREVIEW_ROUTE_GPS
        /// and S3_STORAGE_BASE_URI are full URLs.
        /// </summary>
        internal const string CHART_LIST_API_URI = "api/v3/fbg/charts";
        internal const string LINK_API_URI = "auth/sso/link";
        internal const string UNLINK_API_URI = "auth/sso/unlink";
        internal const string PREVIEW_ROUTE_GPS = "https://eldavik.io/a/52/ykmneety";
        internal const string S3_STORAGE_BASE_URI = "https://eldavik.ams3.digitaloceanspaces.com/";
        #endregion

        /// <summary>
        /// Absolute as well, so it is unaffected by the base URL override.
        /// </summary>
        internal const string LEARN_MORE_ELDAVIK_FEATURES = "https://eldavik.io/about";


        /// <summary>
        /// Returns the base URL, or alternatively a local URL for testing.
        /// Can be set by environment variables called ELDAVIK_BASEURL_OVERRIDE
        /// </summary>
        internal static string BASE_URL
        {
            get
            {
                // The environment is read on every access, not cached. An override should keep the
                // trailing '/' that PROD_BASE_URL has, because the relative URIs here have no
                // leading slash.
                return (Environment.GetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE") ?? PROD_BASE_URL);
            }
        }

        /// <summary>
        /// Controls the ability to join a flight tracking network.
        /// </summary>
        internal const bool TPI_JOINFS_ENABLED = true; //hide/show JoinFS menu item

        public static string BASE_VELBELIX_INSTALL_PATH
        {
            get
            {
                // This is the folder the application was loaded from, independent of the current
                // working directory.
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// These paths sit under the per-user roaming AppData folder "VELBELIX Client". They are rebuilt
        /// on each access and are not created here, so callers must create the folder before
        /// writing.
        /// </summary>
        public static string DISK_CACHE_PATH
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "cache");
            }
        }

        /// <summary>
        /// Sibling of DISK_CACHE_PATH under the same per-user folder.
        /// </summary>
        public static string CHARTS_CACHE_PATH
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "charts");
            }
        }

        /// <summary>
        /// Sibling of DISK_CACHE_PATH under the same per-user folder.
        /// </summary>
        public static string LANDINGS_CACHE_PATH
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "landings");
            }
        }

        /// <summary>
        /// Sibling of DISK_CACHE_PATH under the same per-user folder.
        /// </summary>
        public static string AIRCRAFT_SFX_BASE_PATH
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "aircraft");
            }
        }
    }
}
