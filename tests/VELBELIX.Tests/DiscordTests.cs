using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using VELBELIX.Properties;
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
            // Each take waits up to 20 seconds, so the whole wait can run longer while unrelated
            // lines keep arriving. A null line, as the handler passes at end of output, is
            // skipped. Null comes back only after 20 quiet seconds.
            while (log.TryTake(out line, TimeSpan.FromSeconds(20)))
            {
                if (line != null && line.StartsWith(prefix)) return line.Substring(prefix.Length);
            }
            return null;
        }

        /// <summary>
        /// The first simulator tick starts a flight; the position the gps loop sends then gets the
        /// server's 201 status, which goes to Discord.
        /// </summary>
        private void fly(MainForm form)
        {
            StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
            StandIns.Call(form, "gpsLoop_Tick", form, EventArgs.Empty);
        }

        [Fact]
        public void ThePilotStatusFromAPositionReachesDiscordUnlessDisabledAndClosingTheSimulatorClearsIt()
        {
            StandIns.LinkPilot();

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
                    Assert.NotNull(WaitFor("listening on "));

                    Settings.Default.drpc_disabled = true;
                    string sim = StandIns.Simulator(File.ReadAllText(Path.Combine(StandIns.RepoRoot, "stubs", "FSUIPC", "parked.json")));
                    using (var form = new MainForm(new string[0]))
                    {
                        fly(form);
                        // With presence disabled, the flight still runs but no client is created.
                        Assert.Null(StandIns.Field<object>(form, "discordRPClient"));
                    }

                    Settings.Default.drpc_disabled = false;
                    // The second form runs on a new simulator file holding the same parked state;
                    // sim now names that file, which is deleted further down.
                    sim = StandIns.Simulator(File.ReadAllText(sim));
                    using (var form = new MainForm(new string[0]))
                    {
                        long started = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        fly(form);

                        // Clients left running by earlier tests' windows may reach the stand-in too:
                        // this flight's presence is the one that starts now.
                        JToken presence;
                        do presence = JToken.Parse(WaitFor("presence: "));
                        while (presence.Type != JTokenType.Object || (long)presence["timestamps"]["start"] / 1000 < started);
                        Assert.Equal("Ada Lindqvist near EGLL (1 km)", (string)presence["details"]);
                        // An absent state is compared as an empty status line.
                        Assert.Equal(form.pilotStatus.status_line2, (string)presence["state"] ?? "");
                        Assert.Equal("fshub_logo_1", (string)presence["assets"]["large_image"]);
                        Assert.Equal("FsHub", (string)presence["assets"]["large_text"]);

                        File.Delete(sim);
                        StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                        Assert.NotNull(WaitFor("closed"));
                        Assert.Null(StandIns.Field<object>(form, "discordRPClient"));
                    }
                }
                finally
                {
                    discord.Kill();
                    Settings.Default.Reload();
                }
            }
        }
    }
}
