using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace VELBELIX.RoutePlanner
{
    /// <summary>
    /// The active airline's company routes: {"error": false, "routes": [{"id": 1, "title": "..."}, ...]}.
    /// </summary>
    public class AirlineRoutes
    {
        public bool error;
        internal List<RouteMenu> routes = new List<RouteMenu>();

        public AirlineRoutes(string json)
        {
            JObject b = JObject.Parse(json);
            error = (bool)b["error"];
            if (error)
                return;
            foreach (JObject r in (JArray)b["routes"])
            {
                routes.Add(new RouteMenu() { Value = (int)r["id"], Text = (string)r["title"] });
            }
        }
    }
}
