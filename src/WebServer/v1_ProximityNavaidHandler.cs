/*
 * Fetches details for one navaid relative to a position by forwarding the id, lat and lng query
 * values to wxg.fshub.io and relaying the JSON object returned. It shares the
 * ProximityLocaleInfoClient proxy client with the airport variant and differs from it only in the
 * /g/n/ path.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_ProximityNavaidHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string lat = null;
            string lng = null;
            string id = null;
            // Every parameter must be present. A missing one answers 400, with the cross-origin
            // and no-cache headers set first, and no remote request is made.
            if (context.Request.QueryString.TryGetValue("lat", out lat) == false || context.Request.QueryString.TryGetValue("lng", out lng) == false || context.Request.QueryString.TryGetValue("id", out id) == false)
            {
                context.Response.AddHeader("Access-Control-Allow-Origin", "*");
                context.Response.SetNonCacheable();
                context.Response.AddHeader("Cache-Control", "no-store");
                context.Response.AddHeader("Cache-Control", "no-cache");
                context.Response.AddHeader("Cache-Control", "max-age=1");
                context.Response.AddHeader("Cache-Control", "s-maxage=1");
                context.Response.AddHeader("Pragma", "no-store");
                context.Response.AddHeader("Expires", "-1");
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            // Example: id=BNN, lat=51.7 and lng=-0.5 give /g/n/BNN/pos:51.7,-0.5/details.
            var loc = await WxgProxy.ProximityLocaleInfoClient.GetResponse<JObject>("https://wxg.fshub.io/g/n/" + id + "/pos:" + lat + "," + lng + "/details");
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(loc.ToString());
            return true;
        }
    }
}
