using System;
using System.Globalization;
using System.IO;
using System.Threading;
using CompactExifLib;
using VELBELIX.Blackbox;

namespace VELBELIX.ScreenshotWatcher
{
    /// <summary>
    /// Geotags each new JPEG saved in path with the aircraft's position while the simulator is connected.
    /// </summary>
    public class Monitor
    {
        private const int WRITE_WAIT_MS = 10000;

        public string path;
        private DebugLogger logger;
        private DataRecorder blackbox;
        private FileSystemWatcher watcher;

        public Monitor(DebugLogger logger)
        {
            this.logger = logger;
        }

        public void Watch(DataRecorder blackbox)
        {
            this.blackbox = blackbox;
            watcher = new FileSystemWatcher(path);
            watcher.Created += (s, e) => tag(e.FullPath);
            watcher.EnableRaisingEvents = true;
            this.logger.Line(DebugLogger.TYPE_APP, "Watching " + path + " for new screenshots to geotag.");
        }

        /// <summary>
        /// Writes the current latitude and longitude into a new .jpg/.jpeg once it is fully written.
        /// </summary>
        private void tag(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if ((ext != ".jpg" && ext != ".jpeg") || !blackbox.connected)
                return;

            try
            {
                // The writer is done once the file opens exclusively and its size holds between two looks (on
                // Linux another process's open does not block ours).
                long size = -1;
                for (int waited = 0; ; waited += 200)
                {
                    try
                    {
                        using (FileStream fs = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                        {
                            if (fs.Length > 0 && fs.Length == size) break;
                            size = fs.Length;
                        }
                    }
                    catch (IOException)
                    {
                    }
                    if (waited >= WRITE_WAIT_MS) throw new IOException("the file is still being written or cannot be opened");
                    Thread.Sleep(200);
                }

                string lat = blackbox.data.getLat();
                string lng = blackbox.data.getLng();
                ExifData exif = new ExifData(file);
                exif.SetGpsLatitude(GeoCoordinate.FromDecimal(decimal.Parse(lat, NumberStyles.Float, CultureInfo.InvariantCulture), true));
                exif.SetGpsLongitude(GeoCoordinate.FromDecimal(decimal.Parse(lng, NumberStyles.Float, CultureInfo.InvariantCulture), false));
                exif.Save();
                this.logger.Line(DebugLogger.TYPE_APP, "Geotagged screenshot " + file + " at " + lat + ", " + lng);
            }
            catch (Exception ex)
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not geotag screenshot " + file + ": " + ex.Message);
            }
        }
    }
}
