using System.Collections.Generic;
using VELBELIX.AircraftManager;

namespace VELBELIX.LandingRateCalculator
{
    public class ScoreCalculator
    {
        public static List<string> goodLandings = new List<string>();
        public static List<string> badLandings = new List<string>();
        public ScoreCalculator(DebugLogger logger, AircraftProfile profile) { }
        public string getResult(int fpm, double gforce, bool gforceOverridesFpm) { throw new System.NotImplementedException(); }
    }
}
