using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using VELBELIX.DiscordRichPresence;
using Xunit;

namespace VELBELIX.Tests
{
    public class DiscordTests
    {
        private readonly BlockingCollection<string> log = new BlockingCollection<string>();

        /// <summary>
        /// Takes the Discord stand-in's log lines until one starts with the prefix.
        /// </summary>
        private string WaitFor(string prefix)
        {
            string line;
            while (log.TryTake(out line, TimeSpan.FromSeconds(20)))
            {
                if (line != null && line.StartsWith(prefix)) return line.Substring(prefix.Length);
            }
            throw new Exception("the Discord stand-in never logged " + prefix);
        }

        [Fact]
        public void PresenceFromSendPositionReachesDiscordAndIsClearedOnClose()
        {
            string dir = Path.Combine(Path.GetTempPath(), "discord-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", dir);
            var psi = new ProcessStartInfo("python3", "\"" + Path.Combine(StandIns.RepoRoot, "stubs", "discord", "discord.py") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var discord = Process.Start(psi))
            {
                discord.OutputDataReceived += (s, e) => log.Add(e.Data);
                discord.BeginOutputReadLine();
                try
                {
                    WaitFor("listening on ");
                    var client = new DiscordRPCClient();
                    client.Init("1234567890");
                    Assert.True(client.isStarted());

                    // The arguments sendPosition passes: the server's two status lines, then its own.
                    client.UpdateStatus("EGLL - KJFK", "Cruising at FL350", "FsHub", "fshub_logo_1", null, null, 1700000000UL);

                    JObject presence = JObject.Parse(WaitFor("presence: "));
                    Assert.Equal("EGLL - KJFK", (string)presence["details"]);
                    Assert.Equal("Cruising at FL350", (string)presence["state"]);
                    Assert.Equal("fshub_logo_1", (string)presence["assets"]["large_image"]);
                    Assert.Equal("FsHub", (string)presence["assets"]["large_text"]);
                    Assert.Equal(1700000000000L, (long)presence["timestamps"]["start"]);

                    client.CloseConnectionAndDispose();
                    WaitFor("closed");
                    Assert.False(client.isStarted());
                }
                finally
                {
                    discord.Kill();
                }
            }
        }
    }
}
