/*
 * Serves a reduced flight-data JSON object holding only connection, version, speeds, altitudes,
 * headings, attitude, vertical speed, ground state and position. It leaves out the aircraft,
 * radio, weight and flag fields of the full simulator data handler.
 */
using Ceen;
using VELBELIX.ApiServer;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_SimulatorLiteDataHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            var d = Server.data.data;
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(new
            {
                connected = Server.data.connected,
                simdata_version = Common.VERSION,
                tas = d.getSpdTas(),
                ias = d.getSpdIas(),
                gs = d.getSpdGs(),
                agl = d.getAltAgl().toFeet(),
                asl = d.getAltAsl().toFeet(),
                heading_true = d.getHeading().usingTrue().degrees(),
                heading_magnetic = d.getHeading().usingMagnetic().degrees(),
                pitch = d.getPitch(),
                bank = d.getBank(),
                vsi = d.getVsi(),
                on_ground = d.getOnGround(),
                lat = double.Parse(d.getLat()),
                lon = double.Parse(d.getLng()),
            }));
            return true;
        }
    }
}
