using Newtonsoft.Json.Linq;

namespace VELBELIX.RoutePlanner
{
    /// <summary>
    /// One company route as the builder takes it: {"error": false, "callsign", "flight_level", "route",
    /// "dep_time", "arr_time"}.
    /// </summary>
    public class AirlineRouteImport
    {
        public bool error;
        public string CallSign;
        public string CruiseLevel;
        public string RouteDescription;
        public string DepTime;
        public string ArrTime;

        public AirlineRouteImport(string json)
        {
            JObject b = JObject.Parse(json);
            error = (bool)b["error"];
            if (error)
                return;
            CallSign = (string)b["callsign"];
            CruiseLevel = (string)b["flight_level"];
            RouteDescription = (string)b["route"];
            DepTime = (string)b["dep_time"];
            ArrTime = (string)b["arr_time"];
        }
    }
}
