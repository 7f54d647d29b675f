/*
 * Keeps one active aircraft profile, rebuilt each time updateActiveAircraft gets the simulator's
 * aircraft title. The title names a folder under the sound base path: a profile.json there
 * supplies the saved fields, and each velbelix_*.wav file found there sets its sound flag.
 * saveProfile writes only the JSON, so a saved profile becomes active only after
 * updateActiveAircraft reads it back.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using VELBELIX.Blackbox;

namespace VELBELIX.AircraftManager
{
    /// <summary>
    /// Holds the profile of the aircraft loaded in the simulator. Each profile lives in
    /// AIRCRAFT_SFX_BASE_PATH/&lt;label&gt;/profile.json, beside that aircraft's velbelix_*.wav sounds.
    /// </summary>
    public class AircraftManager
    {
        public const string PROFILE_FILE_NAME = "profile.json";

        private DebugLogger logger;

        /// <summary>
        /// Never null: the default profile until a saved one is loaded.
        /// </summary>
        public AircraftProfile activeAircraft = new AircraftProfile();

        public AircraftManager(DataRecorder blackbox, DebugLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// The aircraft's folder, the same one the sound handlers read &lt;label&gt;/&lt;sfx&gt;.wav from.
        /// </summary>
        public static string folderFor(string label)
        {
            // An empty label gives the base path itself, so callers check for "" before they use
            // this folder.
            return Path.Combine(Common.AIRCRAFT_SFX_BASE_PATH, label);
        }

        /// <summary>
        /// Loads the profile saved for the simulator aircraft title, or the default profile when
        /// there is none (or it cannot be read).
        /// </summary>
        public void updateActiveAircraft(string label)
        {
            // A null title counts as no aircraft. That skips both the profile file and the sound
            // scan, and every Sfx flag stays false.
            label = label ?? "";
            AircraftProfile profile = null;
            string folder = folderFor(label);
            string file = Path.Combine(folder, PROFILE_FILE_NAME);

            if (label != "" && File.Exists(file))
            {
                try
                {
                    // A file holding only null deserializes to null, so the next line throws. The
                    // catch below then falls back to the default profile, as it does for
                    // unreadable or malformed JSON.
                    profile = JsonConvert.DeserializeObject<AircraftProfile>(File.ReadAllText(file));
                    profile.IsDefault = false;
                }
                catch (Exception ex)
                {
                    this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not read the aircraft profile [" + file + "], the default profile is used instead: " + ex.Message);
                    profile = null;
                }
            }

            if (profile == null)
            {
                profile = new AircraftProfile();
            }
            // The label is not stored in the JSON, so it is set here on loaded and default
            // profiles alike. saveProfile uses it to pick the folder.
            profile.AircraftLabel = label;

            if (label != "")
            {
                // Only checks that the file exists, using the name plus .wav. For example, label
                // "A320" and "velbelix_react_good" look for <base>/A320/velbelix_react_good.wav.
                // The flags are rescanned on every call, so sounds added or removed take effect on
                // the next update.
                Func<string, bool> has = sfx => File.Exists(Path.Combine(folder, sfx + ".wav"));
                profile.SfxGoodLandingCheers = has("velbelix_react_good");
                profile.SfxBadLandingFear = has("velbelix_react_bad");
                profile.SfxPilotPrepareStart = has("velbelix_board_prep");
                profile.SfxPilotPrepareComplete = has("velbelix_board_completed");
                profile.SfxPilotWelcome = has("velbelix_board_welcome");
                profile.SfxCabinSafetyAnnoucement = has("velbelix_board_safety");
                profile.SfxCabinTakeoffPrepDay = has("velbelix_take_prep_day");
                profile.SfxCabinTakeoffPrepNight = has("velbelix_take_prep_night");
                profile.SfxCabinAfterTakeoff = has("velbelix_take_after_takeoff");
                profile.SfxCabinTaxiWaiting = has("velbelix_taxi_waiting");
                profile.SfxCabinTaxiCleared = has("velbelix_taxi_clearance");
                profile.SfxPilotCabinStartingDecent = has("velbelix_land_decent");
                profile.SfxPilotCabinCrewPrepareForLandingDay = has("velbelix_land_prep_day");
                profile.SfxPilotCabinCrewPrepareForLandingNight = has("velbelix_land_prep_night");
                profile.SfxPilotArrivialAnnoucement = has("velbelix_land_arrival");
                profile.SfxSeatBeltsOn = has("velbelix_misc_fasten_seat");
                profile.SfxSeatBeltsOff = has("velbelix_misc_remove_seat");
                profile.SfxCabinFoodService = has("velbelix_misc_food_snacks");
                profile.SfxCabinDutyFree = has("velbelix_misc_duty_free");
                profile.SfxEmergencyOxygen = has("velbelix_misc_oxygen");
                profile.SfxEmergencyLanding = has("velbelix_misc_emer_land");
            }

            // The profile is replaced only after it is fully built, so activeAircraft never holds
            // one whose label or sound flags are still unset.
            this.activeAircraft = profile;
            this.logger.Line(DebugLogger.TYPE_APP, "Active aircraft is [" + label + "]" + (profile.IsDefault ? " using the default profile." : " using its saved profile."));
        }

        /// <summary>
        /// Writes the profile to its aircraft's folder, creating the folder.
        /// </summary>
        public void saveProfile(AircraftProfile profile)
        {
            string folder = folderFor(profile.AircraftLabel);
            // CreateDirectory does nothing when the folder exists, so saving works for new and
            // existing aircraft alike.
            Directory.CreateDirectory(folder);
            // Only the JsonProperty members are written. The label and sound flags are left out
            // and rebuilt on load.
            File.WriteAllText(Path.Combine(folder, PROFILE_FILE_NAME), JsonConvert.SerializeObject(profile, Formatting.Indented));
            this.logger.Line(DebugLogger.TYPE_APP, "Saved the aircraft profile for [" + profile.AircraftLabel + "].");
        }
    }
}
