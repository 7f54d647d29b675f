/*
 * Reports the pilot and connection state held in the API server's shared state as a flat JSON
 * object, read fresh on each request.
 */
using Ceen;
using VELBELIX.ApiServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_PilotDataHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            // The anonymous object's member names become the JSON keys, so renaming one changes
            // what clients receive. connected comes from Server.data and the rest from
            // Server.pilotStatus, so each reply copies values from two shared objects at the
            // moment of serialising.
            await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(new
            {
                connected = Server.data.connected,
                pilot_id = Server.pilotStatus.pilot_id,
                pilot_name = Server.pilotStatus.pilot_name,
                plan_id = Server.pilotStatus.plan_id,
                near_icao = Server.pilotStatus.near_icao,
                near_icao_km = Server.pilotStatus.near_icao_km,
                status_line1 = Server.pilotStatus.status_line1,
                status_line2 = Server.pilotStatus.status_line2
            }));
            return true;
        }
    }
}
