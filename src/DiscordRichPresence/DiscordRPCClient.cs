namespace VELBELIX.DiscordRichPresence
{
    public class DiscordRPCClient
    {
        public void Init(string appId) { }
        public bool isStarted() { return false; }
        public void UpdateStatus(string details, string state, string largeImageText, string largeImageKey, string smallImageKey, string smallImageText, ulong startUnixSeconds) { }
        public void CloseConnectionAndDispose() { }
    }
}
