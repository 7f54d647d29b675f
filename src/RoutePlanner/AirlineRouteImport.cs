namespace VELBELIX.RoutePlanner
{
    public class AirlineRouteImport
    {
        public AirlineRouteImport(string json) { throw new System.NotImplementedException(); }
    }
}
