namespace VELBELIX.JoinFs
{
    public class JoinFsIntegration
    {
        public JoinFsIntegration(DebugLogger logger) { }
        public void AutoConnect() { }
        public void CheckAndConnect() { }
        public void CheckAndDisconnect() { }
        public void ForceQuit() { }
        public bool CheckIsRunningByProcessFilePath(string exePath) { return false; }
        public bool isClientAvailable() { return false; }
    }
}
