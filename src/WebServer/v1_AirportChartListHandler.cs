/*
 * Lists the cached chart files for one airport, given by the icao query parameter, as a JSON array
 * of objects with icao, name, file and an open link. The entries are built from the names of the
 * files in the charts cache folder.
 */
using Ceen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_AirportChartListHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string icao = null;
            if(context.Request.QueryString.TryGetValue("icao", out icao) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            var files = Directory.GetFiles(Common.CHARTS_CACHE_PATH);
            JArray cArray = new JArray();
            foreach (string fp in files)
            {
                string fn = Path.GetFileName(fp);
                // File names are split on '-'. "EGLL-01-ILS27L.pdf" gives icao EGLL and name
                // ILS27L.pdf, while "EGLL-01-ILS-27L.pdf" gives name ILS. The second part is never
                // used, and names with fewer than three parts are skipped.
                string[] spl = fn.Split('-');
                if (spl.Length < 3)
                {
                    continue;
                }
                // The match is ordinal and case-sensitive, so icao=egll does not match EGLL files.
                if (spl[0] != icao)
                {
                    continue;
                }
                JObject j = new JObject();
                j.Add("icao", spl[0]);
                j.Add("name", spl[2]);
                j.Add("file", fn);
                // Escaping keeps spaces or '&' in a file name inside the single file query value.
                j.Add("link", "/v1/c/open?file=" + System.Uri.EscapeDataString(fn));
                cArray.Add(j);
            }
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(cArray));
            return true;
        }
    }
}
