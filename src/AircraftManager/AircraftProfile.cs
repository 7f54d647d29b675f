namespace VELBELIX.AircraftManager
{
    public class AircraftProfile
    {
        public string AircraftLabel = "";
        public string AircraftCustomName = "";
        public string AircraftTail = "";
        public string AircraftIcao = "";
        public bool IsDefault = true;
        public bool ScoreGForceOverridesFPMScore;
        public int[] ScoreFPMLimits = new int[7];
        public double[] ScoreGForceLimits = new double[7];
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
