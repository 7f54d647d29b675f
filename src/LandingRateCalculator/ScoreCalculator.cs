using System;
using System.Collections.Generic;
using VELBELIX.AircraftManager;

namespace VELBELIX.LandingRateCalculator
{
    /// <summary>
    /// Rates a touchdown by the first of the profile's seven bands whose upper limit it does not
    /// exceed; anything above the very_hard limit is "Failed".
    /// </summary>
    public class ScoreCalculator
    {
        /// <summary>
        /// The ratings in the order of the bands (scoreSchema: new, remarkable, smooth, acceptable,
        /// hard, very_hard, failed).
        /// </summary>
        public static readonly string[] ratings = { "New", "Remarkable", "Smooth", "Acceptable", "Hard", "Very Hard", "Failed" };

        /// <summary>
        /// Ratings that play the cheering sound.
        /// </summary>
        public static List<string> goodLandings = new List<string> { "New", "Remarkable", "Smooth" };

        /// <summary>
        /// Ratings that play the screaming sound.
        /// </summary>
        public static List<string> badLandings = new List<string> { "Very Hard", "Failed" };

        private DebugLogger logger;
        private AircraftProfile profile;

        public ScoreCalculator(DebugLogger logger, AircraftProfile profile)
        {
            this.logger = logger;
            this.profile = profile;
        }

        /// <summary>
        /// fpm comes signed (negative when descending); its magnitude is rated. With
        /// gforceOverridesFpm the g-force band decides instead.
        /// </summary>
        public string getResult(int fpm, double gforce, bool gforceOverridesFpm)
        {
            int band = 0;
            if (gforceOverridesFpm)
            {
                while (band < 6 && gforce > profile.ScoreGForceLimits[band]) band++;
            }
            else
            {
                while (band < 6 && Math.Abs(fpm) > profile.ScoreFPMLimits[band]) band++;
            }

            this.logger.Line(DebugLogger.TYPE_FLIGHT, "Landing at " + fpm + " fpm and " + gforce + "g rated [" + ratings[band] + "]" + (gforceOverridesFpm ? " by g-force." : " by rate of descent."));
            return ratings[band];
        }
    }
}
