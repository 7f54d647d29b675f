using VELBELIX.Blackbox;

namespace VELBELIX.AircraftManager
{
    public class AircraftManager
    {
        public AircraftProfile activeAircraft = new AircraftProfile();
        public AircraftManager(DataRecorder blackbox, DebugLogger logger) { }
        public void updateActiveAircraft(string label) { }
    }
}
