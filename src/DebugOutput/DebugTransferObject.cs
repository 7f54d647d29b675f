/*
 * Holds a snapshot of simulator and flight state as settable properties, mostly text values plus
 * boolean flags, for passing to debug output. It has no behaviour: a producer fills the properties
 * and a reader consumes them. String properties stay null until they are set.
 */
namespace VELBELIX.DebugOutput
{
    public class DebugTransferObject
    {
        public string AircraftLabel { get; set; }
        public string AircraftType { get; set; }
        public bool FsuipcConnected { get; set; }
        /// <summary>
        /// Numeric readings such as this one are stored as strings, so units, rounding and
        /// formatting are whatever the producer chose.
        /// </summary>
        public string Gforce { get; set; }
        public string Vsi { get; set; }
        public string AltAsl { get; set; }
        public string AltAgl { get; set; }
        public string SpdTas { get; set; }
        public string SpdIas { get; set; }
        public string SpdGs { get; set; }
        public string Pitch { get; set; }
        public string Bank { get; set; }
        public string HdgTrue { get; set; }
        public string HdgMag { get; set; }
        public string WindDir { get; set; }
        public string WindSpd { get; set; }
        public string ActiveAirline { get; set; }
        public string ActiveAircraft { get; set; }
        /// <summary>
        /// These are kept separately from HdgMag and HdgTrue above, and nothing here keeps the two
        /// pairs in step.
        /// </summary>
        public string HeadingMag { get; set; }
        public string HeadingTrue { get; set; }
        public string WeightOew { get; set; }
        public string WeightZfw { get; set; }
        public string WeightFuel { get; set; }
        public string Lat { get; set; }
        public string Lng { get; set; }
        public string VersionFsuipc { get; set; }
        public string VersionSimulator { get; set; }
        public string VersionConnection { get; set; }
        public string RadioCom1 { get; set; }
        public string RadioCom2 { get; set; }
        public string RadioNav1 { get; set; }
        public string RadioNav2 { get; set; }
        public string Xpndr { get; set; }
        /// <summary>
        /// flapsTotal and flapsSelected are not tied to this flag, so they can hold values even
        /// when it is false.
        /// </summary>
        public bool flapsHas { get; set; }
        public string flapsTotal { get; set; }
        public string flapsSelected { get; set; }
        public bool speedbrake { get; set; }
        public bool parkbrake { get; set; }
        public bool gearUp { get; set; }
        public bool onGround { get; set; }
        /// <summary>
        /// isPushingBack and pushbackState are independent, and the class enforces no agreement
        /// between them.
        /// </summary>
        public bool isPushingBack { get; set; }
        public bool isPaused { get; set; }
        public string pushbackState { get; set; }
        public bool autopilot { get; set; }
        public bool readyToFly { get; set; }
        public bool inMenus { get; set; }
        public bool isCrashed { get; set; }
        public bool HasTakenOff { get; set; }
        public bool CaptureLanding { get; set; }
        public bool CaptureTakeOff { get; set; }
        public string CurrentFlightTime { get; set; }
        public string CurrentGpsInterval { get; set; }
    }
}
