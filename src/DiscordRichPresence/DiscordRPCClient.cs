using DiscordRPC;

namespace VELBELIX.DiscordRichPresence
{
    /// <summary>
    /// The pilot's flight shown as a presence in the Discord app, through the DiscordRichPresence
    /// package. The package connects on its own thread and sends the last presence once Discord answers.
    /// </summary>
    public class DiscordRPCClient
    {
        private DiscordRpcClient client;

        public void Init(string appId)
        {
            client = new DiscordRpcClient(appId);
            client.Initialize();
        }

        public bool isStarted()
        {
            return client != null && client.IsInitialized && !client.IsDisposed;
        }

        /// <summary>
        /// startUnixSeconds is shown by Discord as the time elapsed since then.
        /// </summary>
        public void UpdateStatus(string details, string state, string largeImageText, string largeImageKey, string smallImageKey, string smallImageText, ulong startUnixSeconds)
        {
            client.SetPresence(new RichPresence()
            {
                Details = details,
                State = state,
                Assets = new Assets()
                {
                    LargeImageKey = largeImageKey,
                    LargeImageText = largeImageText,
                    SmallImageKey = smallImageKey,
                    SmallImageText = smallImageText
                },
                Timestamps = new Timestamps() { StartUnixMilliseconds = startUnixSeconds * 1000 }
            });
        }

        public void CloseConnectionAndDispose()
        {
            client.ClearPresence();
            client.Dispose();
            client = null;
        }
    }
}
