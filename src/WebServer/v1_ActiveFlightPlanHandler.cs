/*
 * Fetches the current flight plan from the fshub.io v3 fpx endpoint through a shared proxy client
 * and relays the returned JSON object unchanged, with headers that forbid caching and allow any
 * origin.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_ActiveFlightPlanHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            // No query parameters are read, so the remote request is identical on every call.
            var fp = await WxgProxy.AirportInformationtClient.GetResponse<JObject>("https://fshub.io/api/v3/fpx/current");
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(fp.ToString());
            return true;
        }
    }
}
