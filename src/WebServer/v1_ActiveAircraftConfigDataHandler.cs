/*
 * Builds a JSON description of the currently active aircraft for a web client: its names, tail and
 * ICAO code, a set of sound-effect play URLs, and landing-score limits. HandleAsync reads the
 * shared active aircraft once and URL-escapes its label. It then turns each enabled sound flag
 * into a relative URI served by the sound player handler, or null when the flag is off. Four of
 * those sounds go through getSfxBaseUri, which also blanks them for the default aircraft; the
 * others are emitted whenever their flag is set. The serialized object is written with open CORS
 * and no-cache headers.
 */
using Ceen;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_ActiveAircraftConfigDataHandler : IHttpModule
    {
        /// <summary>
        /// Returns "" when the sound is not enabled, or when the aircraft is the default one. In
        /// both cases the caller turns "" into null. For example, ac "A320%20Neo" with sfx
        /// velbelix_react_good gives "/v1/s/play?ac=A320%20Neo&amp;sx=velbelix_react_good".
        /// </summary>
        private string getSfxBaseUri(string ac, bool isDefaultAircraft, string sfx, bool isSet)
        {
            if (!isSet)
            {
                return "";
            }

            // ac arrives already escaped by HandleAsync and is inserted as is. The sound player
            // handler unescapes it once to find the aircraft folder, so escaping it again here
            // would turn "A320%20Neo" into "A320%2520Neo" and that lookup would miss.
            var uri = $"/v1/s/play?ac={ac}&sx={sfx}";
            // The default-aircraft check runs after the URI is built, so it overrides an enabled
            // flag: isSet true with isDefaultAircraft true still yields "".
            if (isDefaultAircraft)
            {
                uri = "";
            }
            return uri;
        }

        public async Task<bool> HandleAsync(IHttpContext context)
        {
            context.Response.SetNonCacheable();

            // The active aircraft is read once into craft, so every field below comes from the
            // same object. A null here throws on the label access before any response is written.
            var craft = ApiServer.Server.aicraftManager.activeAircraft;
            // EscapeDataString also encodes & and =, so a label containing them cannot split the
            // query string into extra parameters.
            var ac = System.Uri.EscapeDataString(craft.AircraftLabel);

            // Only these four sounds are suppressed for the default aircraft. The remaining
            // sfxSchema entries check just their own flag and build the same URI shape inline.
            var goodLandingUri = getSfxBaseUri(ac, craft.IsDefault, "velbelix_react_good", craft.SfxGoodLandingCheers);
            var badLandingUri = getSfxBaseUri(ac, craft.IsDefault, "velbelix_react_bad", craft.SfxBadLandingFear);
            var safetyUri = getSfxBaseUri(ac, craft.IsDefault, "velbelix_board_safety", craft.SfxCabinSafetyAnnoucement);
            var arrivalUri = getSfxBaseUri(ac, craft.IsDefault, "velbelix_land_arrival", craft.SfxPilotArrivialAnnoucement);

            // Null URIs stay in the output as JSON null, which is Json.NET's default null
            // handling, so clients see every key. scoreSchema reads indices 0 to 6 of
            // ScoreFPMLimits and ScoreGForceLimits and pairs each index into one named band. Both
            // arrays therefore need at least seven entries; a shorter one throws
            // IndexOutOfRangeException before any header or body is sent.
            var output_s = JsonConvert.SerializeObject(new
            {
                error      = false,
                customName = craft.AircraftCustomName,
                label      = craft.AircraftLabel,
                tail       = craft.AircraftTail,
                icaoCode   = craft.AircraftIcao,
                sfxSchema  = new
                {
                    sfx_good_landing = string.IsNullOrEmpty(goodLandingUri) ? null : goodLandingUri,
                    sfx_bad_landing = string.IsNullOrEmpty(badLandingUri) ? null : badLandingUri,
                    sfx_pilot_welcome_pre_flight_prepare_start = craft.SfxPilotPrepareStart ? $"/v1/s/play?ac={ac}&sx=velbelix_board_prep" : null,
                    sfx_pilot_welcome_pre_flight_prepare_complete = craft.SfxPilotPrepareComplete ? $"/v1/s/play?ac={ac}&sx=velbelix_board_completed" : null,
                    sfx_pilot_welcome = craft.SfxPilotWelcome ? $"/v1/s/play?ac={ac}&sx=velbelix_board_welcome" : null,
                    sfx_cabin_crew_safety_announcement = string.IsNullOrEmpty(safetyUri) ? null : safetyUri,
                    sfx_cabin_crew_preparing_takeoff_day = craft.SfxCabinTakeoffPrepDay ? $"/v1/s/play?ac={ac}&sx=velbelix_take_prep_day" : null,
                    sfx_cabin_crew_preparing_takeoff_night = craft.SfxCabinTakeoffPrepNight ? $"/v1/s/play?ac={ac}&sx=velbelix_take_prep_night" : null,
                    sfx_cabin_crew_preparing_after_takeoff = craft.SfxCabinAfterTakeoff ? $"/v1/s/play?ac={ac}&sx=velbelix_take_after_takeoff" : null,
                    sfx_cabin_crew_taxi_waiting = craft.SfxCabinTaxiWaiting ? $"/v1/s/play?ac={ac}&sx=velbelix_taxi_waiting" : null,
                    sfx_cabin_crew_taxi_cleared = craft.SfxCabinTaxiCleared ? $"/v1/s/play?ac={ac}&sx=velbelix_taxi_clearance" : null,
                    sfx_pilot_cabin_start_decent = craft.SfxPilotCabinStartingDecent ? $"/v1/s/play?ac={ac}&sx=velbelix_land_decent" : null,
                    sfx_pilot_cabin_crew_preparing_landing_day = craft.SfxPilotCabinCrewPrepareForLandingDay ? $"/v1/s/play?ac={ac}&sx=velbelix_land_prep_day" : null,
                    sfx_pilot_cabin_crew_preparing_landing_night = craft.SfxPilotCabinCrewPrepareForLandingNight ? $"/v1/s/play?ac={ac}&sx=velbelix_land_prep_night" : null,
                    sfx_pilot_arrivial_announcement = string.IsNullOrEmpty(arrivalUri) ? null : arrivalUri,
                    sfx_pilot_fasten_seat_belts = craft.SfxSeatBeltsOn ? $"/v1/s/play?ac={ac}&sx=velbelix_misc_fasten_seat" : null,
                    sfx_pilot_remove_seat_belts = craft.SfxSeatBeltsOff ? $"/v1/s/play?ac={ac}&sx=velbelix_misc_remove_seat" : null,
                    sfx_cabin_food_snacks = craft.SfxCabinFoodService ? $"/v1/s/play?ac={ac}&sx=velbelix_misc_food_snacks" : null,
                    sfx_cabin_duty_free = craft.SfxCabinDutyFree ? $"/v1/s/play?ac={ac}&sx=velbelix_misc_duty_free" : null,
                    sfx_emergency_oxygen = craft.SfxEmergencyOxygen ? $"/v1/s/play?ac={ac}&sx=velbelix_misc_oxygen" : null,
                    sfx_emergency_landing = craft.SfxEmergencyLanding ? $"/v1/s/play?ac={ac}&sx=velbelix_misc_emer_land" : null
                },
                scoreSchema = new
                {
                    @new       = new { fpm = craft.ScoreFPMLimits[0], gforce = craft.ScoreGForceLimits[0] },
                    remarkable = new { fpm = craft.ScoreFPMLimits[1], gforce = craft.ScoreGForceLimits[1] },
                    smooth     = new { fpm = craft.ScoreFPMLimits[2], gforce = craft.ScoreGForceLimits[2] },
                    acceptable = new { fpm = craft.ScoreFPMLimits[3], gforce = craft.ScoreGForceLimits[3] },
                    hard       = new { fpm = craft.ScoreFPMLimits[4], gforce = craft.ScoreGForceLimits[4] },
                    very_hard  = new { fpm = craft.ScoreFPMLimits[5], gforce = craft.ScoreGForceLimits[5] },
                    failed     = new { fpm = craft.ScoreFPMLimits[6], gforce = craft.ScoreGForceLimits[6] }
                },
                gforce_overrides_fpm_score = craft.ScoreGForceOverridesFPMScore
            });

            // Headers are added before the body. Access-Control-Allow-Origin * lets a page from
            // any origin read this JSON, and the cache headers keep clients from reusing an older
            // aircraft config after a switch.
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            // output_s is already a JSON string, so it is written as is; returning true marks the
            // request as handled.
            await context.Response.WriteAllJsonAsync(output_s);
            return true;
        }
    }
}
