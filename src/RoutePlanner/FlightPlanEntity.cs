/*
 * Turns JSON text into flight plan objects using Newtonsoft's JObject. The candidate entity reads
 * flat top-level keys. The full plan entity reads keys nested under "data", keeps the raw text for
 * Serialize and turns each element of the "log" array into a Leg appended to RouteLog. Both
 * constructors return early when the JSON fails to parse, leaving the parsed fields at their
 * defaults.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace VELBELIX.RoutePlanner
{
    public class FlightPlanCandidateEntity
    {
        public string CallSign;
        public string CruiseLevel;
        public string RouteDescription;
        public string Sbrid;
        public string DepTime;
        public string ArrTime;

        public FlightPlanCandidateEntity()
        {


        }

        public FlightPlanCandidateEntity(string json)
        {
            JObject candidate;
            try
            {              
                 candidate = JObject.Parse(json);
            }
            catch (Exception)
            {
                return;
            }
            // An empty flight level rejects the candidate, leaving every field null just as
            // malformed JSON does.
            if (candidate["flight_level"].ToString().Length < 1)
                return;
            CallSign = (string)candidate["callsign"];
            CruiseLevel = (string)candidate["flight_level"];
            RouteDescription = (string)candidate["route"];
            Sbrid = (string)candidate["sbrid"];
            DepTime = (string)candidate["dep_time"];
            ArrTime = (string)candidate["arr_time"];
        }

        /// <summary>
        /// Static, so it can be called without an existing candidate.
        /// </summary>
        public static FlightPlanCandidateEntity Deserialize(string serial)
        {
            return new FlightPlanCandidateEntity(serial);
        }

    }

    public class FlightPlanEntity
    {
        public string serial;
        /// <summary>
        /// Nullable, so it stays null when parsing fails or the plan is not set.
        /// </summary>
        public int? PlanId;
        public string Sbrid;
        public string CallSign;
        public string CruiseLevel;
        public string RouteDescription;
        public string DepIcao;
        public string ArrIcao;
        public string DepTime;
        public string ArrTime;
        public string Distance;
        public string TrackDistance;

        public string Overrides;
        public string IgnoredWaypoints;

        /// <summary>
        /// Initialized at declaration so it is an empty list, not null, even after an early return.
        /// </summary>
        public List<Leg> RouteLog = new List<Leg>();

        public FlightPlanEntity() { }
        public FlightPlanEntity(string json)
        {
            // Stored before parsing, so Serialize returns the input text even when it fails to
            // parse or is_set is false.
            serial = json;
            JObject plan;
            try
            {
                plan = JObject.Parse(json);
            }catch(Exception)
            {
                return;
            }

            // A plan with is_set false carries no data: every field except serial keeps its
            // default.
            if ((bool)plan["is_set"] == false)
                return;

            PlanId = (int)plan["data"]["id"];
            Sbrid = (string)plan["data"]["sbrid"];
            CallSign = (string)plan["data"]["callsign"];
            CruiseLevel = (string)plan["data"]["crz"];
            RouteDescription = (string)plan["data"]["route"];
            Overrides = (string)plan["data"]["waypoints_overrides"];
            IgnoredWaypoints = (string)plan["data"]["waypoints_ignore"];
            DepIcao = (string)plan["data"]["dep_icao"];
            ArrIcao = (string)plan["data"]["arr_icao"];
            DepTime = (string)plan["data"]["dep_time"];
            ArrTime = (string)plan["data"]["arr_time"];
            Distance = (string)plan["data"]["line_dist"];
            TrackDistance = (string)plan["data"]["track_dist"];

            JArray log = (JArray)plan["data"]["log"];

            // Each array element is cast to JObject, and legs are added in array order.
            foreach (JObject leg in log)
            {
                // ToString on a string token gives its text without quotes, while the dist fields
                // are converted to double.
                Leg l = new Leg()
                {
                    Ident = leg["ident"].ToString(),
                    Freq = leg["freq"].ToString(),
                    Dist = (double)leg["dist"],
                    Rdist = (double)leg["rdist"],
                    Gps = leg["gps"].ToString(),
                    Coords = leg["coords"].ToString(),
                    Remarks = leg["remarks"].ToString()
                };
                RouteLog.Add(l);
            }



        }

        public string Serialize()
        {
            return serial;
        }

        /// <summary>
        /// Instance method that ignores the current object and builds a fresh one from the given
        /// text.
        /// </summary>
        public FlightPlanEntity Deserialize(string serial)
        {
            return new FlightPlanEntity(serial);
        }


    }



    public class RouteLegs
    {
        public Dictionary<string , Leg> legs { get; set; }
    }

    public class Leg
    {
        public string Ident { get; set; }
        public string Freq { get; set; }
        public double Dist { get; set; }

        public double Rdist { get; set; }

        public string Gps { get; set; }
        public string Coords { get; set; }
        public string Remarks { get; set; }
         
    }
}
