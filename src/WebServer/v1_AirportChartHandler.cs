/*
 * Streams one cached chart file named by the file query parameter, after confirming that the
 * resolved path stays inside the charts cache folder. A missing parameter, a path that escapes the
 * folder and a file that does not exist all answer 400 Bad Request.
 */
using Ceen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_AirportChartHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string fileName = null;
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            if (context.Request.QueryString.TryGetValue("file", out fileName) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            // An unset cache path falls back to the current working directory, resolved to an
            // absolute path.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(Common.CHARTS_CACHE_PATH) ? "." : Common.CHARTS_CACHE_PATH);
            string filePath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // The trailing separator makes the prefix test match whole folder names. With base
            // C:\charts, the path C:\charts2\a.pdf does not start with C:\charts\ and is refused,
            // and "../x.pdf" resolves above the base and is refused too.
            string basePrefix = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (filePath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            if(File.Exists(filePath) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            // FileShare.Read lets other readers open the file while it is streamed; the using
            // block closes it once the write finishes.
            using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                context.Response.SetNonCacheable();
                await context.Response.WriteAllAsync(fs);
            }
            return true;
        }
    }
}
