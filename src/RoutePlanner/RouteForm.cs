using System.Timers;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELBELIX.RoutePlanner
{
    /// <summary>
    /// Text is what the route selection menu shows; Value is the number behind it.
    /// </summary>
    internal class RouteMenu
    {
        public string Text { get; set; }
        public int Value { get; set; }
    }

    public class RouteBuilderEntity
    {
        public string CallSign;
        public string CruiseLevel;
        public string Routing;
        public string Overrides;
        public string DepTime;
        public string ArrTime;
        public string Sbrid;

        public JObject ToJson()
        {
            // Property order matches the field order the app's own JSON uses; null fields still
            // become properties holding JSON null rather than being left out.
            var json = new JObject(
                new JProperty("FlightNo", CallSign),
                new JProperty("CruiseLevel", CruiseLevel),
                new JProperty("Routing", Routing),
                new JProperty("WaypointOverrides", Overrides),
                new JProperty("Sbrid", Sbrid),
                new JProperty("DepTime", DepTime),
                new JProperty("ArrTime", ArrTime)
            );

            return json;
        }

        /// <summary>
        /// Same values as ToJson, but under the short snake_case keys of the flight-tracking
        /// service's request body, so renaming a key here changes what that service receives.
        /// </summary>
        public JObject ToFsHubJsonRequest()
        {
            var json = new JObject(
                new JProperty("fno", CallSign),
                new JProperty("crz", CruiseLevel),
                new JProperty("routing", Routing),
                new JProperty("overrides", Overrides),
                new JProperty("sbrid", Sbrid),
                new JProperty("dep_time", DepTime),
                new JProperty("arr_time", ArrTime)
            );

            return json;
        }
    }
}
