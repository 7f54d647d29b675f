namespace VELBELIX.FlightRecorder
{
    public class FlightRecorderWriter
    {
        public FlightRecorderWriter(DebugLogger logger, string logDir) { }
        public void record(string name, string json) { throw new System.NotImplementedException(); }
        public void setNewLoggerPath(string path) { throw new System.NotImplementedException(); }
    }
}
