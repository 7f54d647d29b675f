using System.IO;

namespace VELBELIX.FlightRecorder
{
    /// <summary>
    /// Writes each report the client sends as its own file under logDir/<recording id> while a
    /// recording is open (TELNETRA_RECORD_MODE=1, Start recording menu).
    /// </summary>
    public class FlightRecorderWriter
    {
        /// <summary>
        /// The value the stop menu passes: it ends the recording.
        /// </summary>
        private const string STOP_RECORDING = "\\";

        private DebugLogger logger;
        private string logDir;
        private string recordingPath;
        private int sequence;

        public FlightRecorderWriter(DebugLogger logger, string logDir)
        {
            this.logger = logger;
            this.logDir = logDir;
        }

        /// <summary>
        /// Writes the report as "0001-gps.json" and so on; nothing is written when no recording is open.
        /// </summary>
        public void record(string name, string json)
        {
            if (recordingPath == null)
            {
                return;
            }
            sequence++;
            File.WriteAllText(Path.Combine(recordingPath, sequence.ToString("0000") + "-" + name + ".json"), json);
        }

        /// <summary>
        /// Opens the folder of a new recording id, or ends the recording when given "\\".
        /// </summary>
        public void setNewLoggerPath(string id)
        {
            if (id == STOP_RECORDING)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "Flight recording stopped: " + recordingPath);
                recordingPath = null;
                return;
            }
            recordingPath = Path.Combine(logDir, id);
            sequence = 0;
            Directory.CreateDirectory(recordingPath);
            this.logger.Line(DebugLogger.TYPE_APP, "Flight recording started: " + recordingPath);
        }
    }
}
