/*
 * Parses the company routes answer into RouteMenu entries, pairing each route's id with its title;
 * when error is true, the list stays empty.
 */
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
            JObject body = JObject.Parse(json);
            // A missing or non-bool error value throws here, and routes is read only once error is
            // false.
            error = (bool)body["error"];
            if (error)
                return;
            foreach (JObject route in (JArray)body["routes"])
            {
                routes.Add(new RouteMenu() { Value = (int)route["id"], Text = (string)route["title"] });
            }
        }
    }
}
