namespace VELBELIX.RoutePlanner
{
    public class AirlineRoutes
    {
        public AirlineRoutes(string json) { throw new System.NotImplementedException(); }
    }
}
