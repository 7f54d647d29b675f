/*
 * Serialises a full snapshot of the simulator flight data held by the API server into one JSON
 * object. It includes speeds, altitudes in feet, true and magnetic heading, attitude, position,
 * radio frequencies and transponder. It also includes weights in both kilograms and pounds and the
 * state flags, plus the connection state and program version.
 */
using Ceen;
using VELBELIX.ApiServer;
using VELBELIX.Blackbox;
using VELBELIX.Webserver;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_SimulatorDataHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            // The FDRData reference is read once, so every field below comes from the same object
            // instance.
            FDRData d = Server.data.data;
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            // Member names become JSON keys, so renaming one changes what clients receive. lat and
            // lon arrive as strings and are parsed to double, and a value that does not parse
            // makes double.Parse throw before anything is written. Frequencies are sent as strings
            // from each value's ToString.
            await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(new
            {
                connected = Server.data.connected,
                aircraft_name = d.getAircraftName(),
                aircraft_type = d.getAircraftType(),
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
                freq_com1 = d.getFreqCom1().ToString(),
                freq_com2 = d.getFreqCom2().ToString(),
                freq_nav1 = d.getFreqNav1().ToString(),
                freq_nav2 = d.getFreqNav2().ToString(),
                transponder = d.getXpnder(),
                oew_kgs = d.getOew().toKgs(),
                oew_lbs = d.getOew().toLbs(),
                zfw_kgs = d.getZfw().toKgs(),
                zfw_lbs = d.getZfw().toLbs(),
                trip_fuel_kgs = d.getFuel().toKgs(),
                trip_fuel_lbs = d.getFuel().toLbs(),
                is_autopilot = d.getIsAutoPilot(),
                is_gear_up = d.getIsGearUp(),
                is_parking_brake_on = d.getIsParkBrk(),
                is_spoiler_on = d.getIsSpdBrk(),
                is_pushback = d.getIsPushback(),
                is_paused = d.getIsPaused()
            }));
            return true;
        }
    }
}
