using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json.Linq;
using VELBELIX.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELBELIX.Tests
{
    /// <summary>
    /// Starts the stand-ins from stubs/ the way the README's start command does, and reaches the
    /// program's private handlers as its own events would.
    /// </summary>
    internal static class StandIns
    {
        private static Process server;

        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>
        /// The EldaVik stand-in on a free port, once per run; both base-URL overrides point at it.
        /// </summary>
        public static string Server()
        {
            if (server == null)
            {
                var psi = new ProcessStartInfo("python3", "\"" + Path.Combine(RepoRoot, "stubs", "eldavik-server", "server.py") + "\" --port 0")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                server = Process.Start(psi);
                // The test runner unloads its AppDomain rather than ending the process.
                AppDomain.CurrentDomain.DomainUnload += (s, e) => { try { server.Kill(); } catch (Exception) { } };
                string line = server.StandardOutput.ReadLine();
                string url = line.Substring(line.IndexOf("http://"));
                Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", url);
                Environment.SetEnvironmentVariable("WXG_BASEURL_OVERRIDE", url.TrimEnd('/'));
                new System.Threading.Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            }
            return Environment.GetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE");
        }

        /// <summary>
        /// Runs body with the EldaVik web API pointed at a closed port, then points it back at the server stand-in.
        /// </summary>
        public static void WithServiceUnreachable(Action body)
        {
            string url = Server();
            Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", "http://127.0.0.1:9/");
            try
            {
                body();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", url);
            }
        }

        /// <summary>
        /// Links the pilot with this e-mail at the server stand-in and keeps the token, as the Preferences link does.
        /// </summary>
        public static void LinkPilot(string email = "ada@example.com")
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                Settings.Default.live_token = (string)JObject.Parse(web.UploadString(Server() + "auth/sso/link", "{\"email\": \"" + email + "\", \"password\": \"secret\"}"))["token"];
            }
            Settings.Default.live_enabled = true;
        }

        /// <summary>
        /// Opens Edit > Preferences from the main window; Save is then save() and Close(), as its button does.
        /// </summary>
        public static PreferencesForm OpenPreferences(MainForm form)
        {
            Call(form, "preferencesToolStripMenuItem_Click", form, EventArgs.Empty);
            return System.Windows.Forms.Application.OpenForms.OfType<PreferencesForm>().Single();
        }

        public static void SavePreferences(PreferencesForm prefs)
        {
            Assert.Null(Call(prefs, "save"));
            prefs.Close();
        }

        /// <summary>
        /// Points the simulator stand-in at a copy of the given JSON offsets file text.
        /// </summary>
        public static string Simulator(string json)
        {
            string file = Path.Combine(Path.GetTempPath(), "fsuipc-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, json);
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", file);
            return file;
        }

        /// <summary>
        /// Calls a private method (an event handler, a timer tick) as the form's own events do.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
