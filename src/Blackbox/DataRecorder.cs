using FSUIPC;

namespace VELBELIX.Blackbox
{
    /// <summary>
    /// The link to the simulator through FSUIPC. read() runs every second from the main loop; data holds the
    /// aircraft as last read.
    /// </summary>
    public class DataRecorder
    {
        public FDRData data = new FDRData();

        /// <summary>
        /// True while the simulator answers. False (and the link closed) as soon as it does not, so the next
        /// read() opens the link again.
        /// </summary>
        public bool connected = false;

        private readonly Offset<string> messageText = new Offset<string>(0x3380, 128);
        private readonly Offset<short> messageSeconds = new Offset<short>(0x32FA);

        /// <summary>
        /// Opens the link when it is closed, then refreshes data from the simulator.
        /// </summary>
        public void read()
        {
            try
            {
                if (!connected)
                {
                    // Closing first drops a link this recorder no longer trusts (or another left open).
                    FSUIPCConnection.Close();
                    FSUIPCConnection.Open();
                }

                FSUIPCConnection.Process();
                data.received = true;
                connected = true;
            }
            catch (FSUIPCException)
            {
                FSUIPCConnection.Close();
                connected = false;
            }
        }

        /// <summary>
        /// Shows text on the simulator's screen for the given seconds. Nothing happens while disconnected.
        /// </summary>
        public void message(string text, int seconds)
        {
            if (!connected)
            {
                return;
            }

            messageText.Value = text;
            messageSeconds.Value = (short)seconds;
            read();
        }
    }
}
