/*
 * Returns navaids near a position by forwarding the lat and lng query values to wxg.fshub.io and
 * relaying the JSON array that comes back.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_NearbyNavaidsHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string lat = null;
            string lng = null;
            // Both coordinates are required; a missing one ends with a bare 400 and no remote
            // call.
            if (context.Request.QueryString.TryGetValue("lat", out lat) == false || context.Request.QueryString.TryGetValue("lng", out lng) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            // The path has the same form as the airport search but sits under /n/, e.g.
            // /n/near/51.47,-0.45/a.
            var nn = await WxgProxy.NearbyNavaidsClient.GetResponse<JArray>("https://wxg.fshub.io/n/near/"+lat+","+lng+"/a");
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(nn.ToString());
            return true;
        }
    }
}
