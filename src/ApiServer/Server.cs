using System.Threading;
using VELBELIX.Blackbox;
using VELBELIX.Entities;
using VELBELIX.entities;

namespace VELBELIX.ApiServer
{
    public class Server
    {
        public static DataRecorder data;
        public static PilotStatus pilotStatus;
        public static AircraftManager.AircraftManager aicraftManager;
        public static AirlineEntity airlineEntity;
        public CancellationTokenSource tcs = new CancellationTokenSource();

        public Server(DataRecorder recorder, DebugLogger logger, AircraftManager.AircraftManager manager, AirlineEntity airline, PilotStatus status) { }
        public void Start() { throw new System.NotImplementedException(); }
        public void Stop() { throw new System.NotImplementedException(); }
    }
}
