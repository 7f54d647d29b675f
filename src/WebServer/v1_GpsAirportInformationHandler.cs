/*
 * Proxies airport details for a position. The request's id, lat and lng are placed into a remote
 * lookup URL, PoiInformationClient fetches the result as a JSON array, and that array is written
 * back unchanged as text. A request missing any of the three parameters gets 400 with no body, and
 * no remote call is made.
 */
using Ceen;
using VELBELIX.Webserver.WxgProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_GpsAirportInformationHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string id = null;
            string lat = null;
            string lng = null;

            var hasId = context.Request.QueryString.TryGetValue("id", out id);
            var hasLat = context.Request.QueryString.TryGetValue("lat", out lat);
            var hasLng = context.Request.QueryString.TryGetValue("lng", out lng);

            // Only presence is checked, not format, so the values go into the remote URL exactly
            // as sent.
            if (!hasId || !hasLat || !hasLng)
            {
                context.Response.AddHeader("Access-Control-Allow-Origin", "*");
                context.Response.SetNonCacheable();
                context.Response.AddHeader("Cache-Control", "no-store");
                context.Response.AddHeader("Cache-Control", "no-cache");
                context.Response.AddHeader("Cache-Control", "max-age=1");
                context.Response.AddHeader("Cache-Control", "s-maxage=1");
                context.Response.AddHeader("Pragma", "no-store");
                context.Response.AddHeader("Expires", "-1");
                context.Response.SetStatus(HttpStatusCode.BadRequest);
                return true;
            }

            // This handler uses the a path segment where the navaid handler uses n; the URL shape
            // is otherwise the same. Nothing here catches errors, so an exception from GetResponse
            // propagates out of HandleAsync before any header is added.
            var responsePacket = await PoiInformationClient.GetResponse<JArray>($"https://wxg.fshub.io/g/a/{id}/pos:{lat},{lng}/details");

            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(responsePacket.ToString());
            return true;
        }
    }
}
