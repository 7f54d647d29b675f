/*
 * Sends the dep and arr query values to wxg.fshub.io to resolve identifiers for a departure and
 * arrival pair, and relays the JSON object returned.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_DepArrIdFinderHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string dep = null;
            string arr = null;
            // Both parameters are required; if either is absent the request ends with 400 and no
            // remote call is made. Their values share one path segment joined by a comma, e.g.
            // dep=EGLL and arr=KJFK give /g/i/EGLL,KJFK/ids.
            if (context.Request.QueryString.TryGetValue("dep", out dep) == false || context.Request.QueryString.TryGetValue("arr", out arr) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            var ids = await WxgProxy.DepartureArrivalIdFinderClient.GetResponse<JObject>("https://wxg.fshub.io/g/i/" + dep + "," + arr + "/ids");
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(ids.ToString());
            return true;
        }
    }
}
