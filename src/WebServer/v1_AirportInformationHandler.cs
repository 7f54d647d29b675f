/*
 * Looks up airport details for the icao query parameter from wxg.fshub.io and passes the JSON
 * object through. A missing parameter gives 400, and a reply without an icao field gives 404.
 */
using Ceen;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_AirportInformationHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string icao = null;
            if (context.Request.QueryString.TryGetValue("icao", out icao) == false)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.BadRequest);
                return true;
            }
            var wx = await WxgProxy.AirportInformationtClient.GetResponse<JObject>("https://wxg.fshub.io/m/" + icao + "/a");
            // A null or absent icao field in the reply is taken as an unknown airport. In this
            // case, and in the 400 case above, no caching or cross-origin headers are added.
            if ((string)wx["icao"] == null)
            {
                ResponseUtility.SetStatus(context.Response, HttpStatusCode.NotFound);
                return true;
            }
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(wx.ToString());
            return true;
        }
    }
}
