/*
 * Runs a proximity scan around a position and relays the JSON object returned by wxg.fshub.io. The
 * type query value decides whether airports, navaids or both are included. lat, lng and type are
 * all required, and a missing one answers 400 with the no-cache headers.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_ProximityScanHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string lat = null;
            string lng = null;
            string type = null;
            if (context.Request.QueryString.TryGetValue("lat", out lat) == false || context.Request.QueryString.TryGetValue("lng", out lng) == false || context.Request.QueryString.TryGetValue("type", out type) == false)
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
            // type is compared in lower case, so Airports and AIRPORTS both select airports only.
            // navaids selects navaids only, and any other value, including an empty one, turns
            // both on.
            string type_inject = "";
            if(type.ToLower() == "airports")
            {
                type_inject = "with:airports1,navaids0";
            }
            else if(type.ToLower() == "navaids")
            {
                type_inject = "with:airports0,navaids1";
            }
            else
            {
                type_inject = "with:airports1,navaids1";
            }
            // Example: lat=51.5, lng=-0.4 and type=navaids give
            // /g/a/pos:51.5,-0.4/with:airports0,navaids1/scan; the /g/a/ prefix is used for every
            // type.
            var scan = await WxgProxy.ProximityScanClient.GetResponse<JObject>("https://wxg.fshub.io/g/a/pos:" + lat + "," + lng + "/"+type_inject+"/scan");
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(scan.ToString());
            return true;
        }
    }
}
