using System.Collections.Generic;
using System.IO;
using System.Net;
using VELBELIX.Entities;

namespace VELBELIX.Airlines
{
    /// <summary>
    /// Saves each airline's logo as Common.DISK_CACHE_PATH/&lt;abbr&gt;.png, where the main window
    /// reads it when the airline is chosen.
    /// </summary>
    public class AirlineIconDownloader
    {
        private DebugLogger logger;

        public AirlineIconDownloader(DebugLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Airlines without an iconUrl are skipped; a failed download is logged and the rest go on.
        /// </summary>
        public void DownloadAll(Dictionary<string, AirlineEntity> airlines)
        {
            Directory.CreateDirectory(Common.DISK_CACHE_PATH);
            using (var client = new WebClient())
            {
                foreach (AirlineEntity airline in airlines.Values)
                {
                    if (string.IsNullOrEmpty(airline.iconUrl))
                    {
                        this.logger.Line(DebugLogger.TYPE_APP, "No icon configured for airline [" + airline.abbr + "], skipping");
                        continue;
                    }
                    try
                    {
                        client.DownloadFile(airline.iconUrl, Path.Combine(Common.DISK_CACHE_PATH, airline.abbr + ".png"));
                        this.logger.Line(DebugLogger.TYPE_APP, "Downloaded icon for airline [" + airline.abbr + "]");
                    }
                    catch (WebException ex)
                    {
                        this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not download the icon for airline [" + airline.abbr + "] from " + airline.iconUrl + ": " + ex.Message);
                    }
                }
            }
        }
    }
}
