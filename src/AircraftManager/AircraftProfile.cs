using Newtonsoft.Json;

namespace VELBELIX.AircraftManager
{
    /// <summary>
    /// The pilot's settings for one simulator aircraft. Only the members marked JsonProperty are
    /// saved; the label is the aircraft's folder name and the Sfx* flags come from the .wav files
    /// in that folder.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AircraftProfile
    {
        public string AircraftLabel = "";
        [JsonProperty] public string AircraftCustomName = "";
        [JsonProperty] public string AircraftTail = "";
        [JsonProperty] public string AircraftIcao = "";
        public bool IsDefault = true;
        [JsonProperty] public bool ScoreGForceOverridesFPMScore;

        /// <summary>
        /// Upper limits of the seven bands, in the Data Connector's scoreSchema order: new,
        /// remarkable, smooth, acceptable, hard, very_hard, failed. A value at a limit is in that
        /// band; anything above the very_hard limit is failed.
        /// </summary>
        [JsonProperty] public int[] ScoreFPMLimits = new int[] { 60, 120, 180, 300, 500, 750, 1000 };
        [JsonProperty] public double[] ScoreGForceLimits = new double[] { 1.05, 1.15, 1.3, 1.5, 1.8, 2.2, 2.6 };

        public bool SfxBadLandingFear;
        public bool SfxCabinAfterTakeoff;
        public bool SfxCabinDutyFree;
        public bool SfxCabinFoodService;
        public bool SfxCabinSafetyAnnoucement;
        public bool SfxCabinTakeoffPrepDay;
        public bool SfxCabinTakeoffPrepNight;
        public bool SfxCabinTaxiCleared;
        public bool SfxCabinTaxiWaiting;
        public bool SfxEmergencyLanding;
        public bool SfxEmergencyOxygen;
        public bool SfxGoodLandingCheers;
        public bool SfxPilotArrivialAnnoucement;
        public bool SfxPilotCabinCrewPrepareForLandingDay;
        public bool SfxPilotCabinCrewPrepareForLandingNight;
        public bool SfxPilotCabinStartingDecent;
        public bool SfxPilotPrepareComplete;
        public bool SfxPilotPrepareStart;
        public bool SfxPilotWelcome;
        public bool SfxSeatBeltsOff;
        public bool SfxSeatBeltsOn;
    }
}
