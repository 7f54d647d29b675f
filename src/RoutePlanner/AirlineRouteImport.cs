namespace VELBELIX.RoutePlanner
{
    /// <summary>
    /// One company route as the builder takes it: the same keys as a SimBrief import ("callsign",
    /// "flight_level", "route", "dep_time", "arr_time").
    /// </summary>
    public class AirlineRouteImport : FlightPlanCandidateEntity
    {
        public AirlineRouteImport(string json) : base(json)
        {
        }
    }
}
