/*
 * Fetches a JSON array from a remote chart-list endpoint, makes sure the local charts cache
 * directory exists, and streams single files to disk. GetResponse and DownloadFile each build
 * their own HttpWebRequest and share no fields, but GetResponse changes the process-wide
 * ServicePointManager protocol set, which every later request uses. If DownloadFile writes under
 * the cache path, the directory must exist first: File.Create does not create missing folders. Its
 * DirectoryNotFoundException is an IOException, so DownloadFile would return false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELBELIX.Properties;

using Newtonsoft.Json.Linq;

namespace VELBELIX.Charts
{
    class ChartConnectorClient
    {

        public static async Task<JArray> GetResponse<T>()
        {
            // Both cultures stay set on the calling thread after the method returns, so later
            // culture-sensitive formatting and parsing on that thread also use en-US rules.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // This replaces the process-wide protocol set rather than adding to it, so from here
            // on all requests in the process offer only TLS 1.1 and 1.2.
            ServicePointManager.SecurityProtocol =
                           SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            JArray charts;

            var request = (HttpWebRequest)WebRequest.Create(Common.BASE_URL + Common.CHART_LIST_API_URI);
            // The timeout is 30 * 1000 = 30,000 ms, which is 30 seconds.
            request.Timeout = 30 * 1000;
            request.Method = "GET";
            // The client is identified by the stored settings guid, the version constant and the
            // live token, all sent as custom headers.
            request.Headers["X-Client-Guid"] = Settings.Default.guid.ToString();
            request.Headers["X-Client-Version"] = Common.VERSION;
            request.Headers["X-Pilot-Token"] = Settings.Default.live_token.ToString();
            request.ContentType = "application/json; charset=utf-8";
            request.Accept = "application/json";
            Thread.Sleep(10);

            // FromAsync wraps the Begin/End pair in a Task so the call awaits without blocking. An
            // error HTTP status comes out of EndGetResponse as a WebException, and disposing the
            // reader also closes the response stream.
            using (var reader = new StreamReader(((HttpWebResponse)await Task.Factory.FromAsync<WebResponse>(request.BeginGetResponse, request.EndGetResponse, null)).GetResponseStream()))
            {
                // JArray.Parse throws if the body is not a JSON array, for example when it is a
                // JSON object.
                charts = JArray.Parse(reader.ReadToEnd());
            }
            return charts;
        }

        public static void createChartsFolderIfNotExists(DebugLogger logger)
        {
            // The log lines are written only when the directory is missing; an existing directory
            // is left as is and nothing is logged.
            if (!Directory.Exists(Common.CHARTS_CACHE_PATH))
            {
                logger.Line(DebugLogger.TYPE_APP, "Charts directory does not exist so creating it now...");
                // CreateDirectory also creates any missing parent directories of the path.
                Directory.CreateDirectory(Common.CHARTS_CACHE_PATH);
                logger.Line(DebugLogger.TYPE_APP, "Charts directory created successfully!");
            }
        }

        /// <summary>
        /// Streams the response into destination, overwriting any existing file. Network failures
        /// throw; an IOException while writing (disk full, file locked) returns false.
        /// </summary>
        public static bool DownloadFile(Uri uri, String destination)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            // These headers ask intermediate caches not to serve a stored copy, so each download
            // fetches fresh content.
            request.Headers.Add("Cache-Control", "no-store");
            request.Headers.Add("Cache-Control", "no-cache");
            request.Headers.Add("Cache-Control", "max-age=1");
            request.Headers.Add("Cache-Control", "s-maxage=1");
            request.Headers.Add("Pragma", "no-store");
            request.Headers.Add("Expires", "-1");
            request.AllowWriteStreamBuffering = true;
            request.Timeout = 30000;
            // These settings apply to the ServicePoint shared by requests to this host. Pooled
            // connections there are therefore recycled after about 5,000 ms, for other requests
            // too.
            request.ServicePoint.ConnectionLeaseTimeout = 5000;
            request.ServicePoint.MaxIdleTime = 5000;

            using (var response = (HttpWebResponse)request.GetResponseAsync().Result)
            using (Stream responseStream = response.GetResponseStream())
            {
                try
                {
                    // File.Create truncates an existing file. If an IOException comes partway
                    // through the copy, the partly written file stays on disk.
                    using (Stream output = File.Create(destination))
                    {
                        byte[] buffer = new byte[1024 * 1024];

                        // Read may return fewer bytes than the 1,048,576-byte buffer holds, so
                        // each pass writes exactly read bytes. A return of 0 marks the end of the
                        // stream and ends the loop.
                        int read = responseStream.Read(buffer, 0, buffer.Length);
                        while (read > 0)
                        {
                            output.Write(buffer, 0, read);

                            read = responseStream.Read(buffer, 0, buffer.Length);
                        }
                    }
                }
                catch (IOException)
                {
                    return false;
                }
            }

            return true;
        }

    }
}
