using VELBELIX.Properties;

namespace VELBELIX.JoinFs
{
    public static class JoinFSHelper
    {
        /// <summary>
        /// Whether the live-traffic menu is offered at all.
        /// </summary>
        public static bool FeatureIsEnabled()
        {
            return Common.TPI_JOINFS_ENABLED;
        }

        /// <summary>
        /// Enabled, the account linked, and the JoinFS program path and nickname set in its preferences.
        /// </summary>
        public static bool FeatureCanBeUsed()
        {
            return FeatureIsEnabled() &&
                Settings.Default.live_enabled &&
                !string.IsNullOrWhiteSpace(Settings.Default.jfs_exe_path) &&
                !string.IsNullOrWhiteSpace(Settings.Default.jfs_nickname);
        }
    }
}
