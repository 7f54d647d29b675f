using VELBELIX.Blackbox;

namespace VELBELIX.ScreenshotWatcher
{
    public class Monitor
    {
        public string path;
        public Monitor(DebugLogger logger) { }
        public void Watch(DataRecorder blackbox) { }
    }
}
