/*
 * Returns airports near a position. The lat and lng query values are forwarded to wxg.fshub.io
 * through the NearbyNavaidsClient proxy client, and the JSON array received is relayed unchanged.
 * Both parameters are required.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_NearbyAirportsHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string lat = null;
            string lng = null;
            // Unlike the lookup handlers, the 400 reply here also carries the cross-origin and
            // no-cache headers, which are set before the status.
            if (context.Request.QueryString.TryGetValue("lat", out lat) == false || context.Request.QueryString.TryGetValue("lng", out lng) == false)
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
            // The coordinates go into the path as sent, e.g. lat=51.47&lng=-0.45 gives
            // /a/near/51.47,-0.45/a. The reply is read as an array, not an object.
            var near = await WxgProxy.NearbyNavaidsClient.GetResponse<JArray>("https://wxg.fshub.io/a/near/" + lat + "," + lng + "/a");
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(near.ToString());
            return true;
        }
    }
}
