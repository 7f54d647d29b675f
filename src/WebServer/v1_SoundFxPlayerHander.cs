/*
 * Plays a sound effect for an aircraft on request. The query supplies the aircraft (ac) and sound
 * name (sx), which the handler maps to a .wav file under the aircraft sound base path. That path
 * must resolve inside the base path and exist; otherwise a 400 JSON error is returned and nothing
 * plays. On success SfxPlayer.Play is called, and the ac and sx values are echoed back as JSON.
 * The URIs built by the aircraft config handler point here.
 */
using Ceen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_SoundFxPlayerHander : IHttpModule
    {
        /// <summary>
        /// Compares fully resolved paths, so .. segments in filePath are collapsed before the
        /// prefix check.
        /// </summary>
        private static bool IsWithinBasePath(string basePath, string filePath)
        {
            try
            {
                // An empty or null base path is treated as the current directory.
                var root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
                // The trailing separator stops a sibling folder from matching by prefix. With root
                // C:\sfx, the path C:\sfx2\a.wav would pass a plain StartsWith, but it fails
                // against C:\sfx\.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any exception from GetFullPath, such as an invalid path, counts as outside the
                // base path.
                return false;
            }
        }
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");

            string ac = null;
            string sx = null;

            var getSx = context.Request.QueryString.TryGetValue("sx", out sx);
            var getAc = context.Request.QueryString.TryGetValue("ac", out ac);

            // Both parameters are required; a missing one ends the request with 400 and an
            // explanatory JSON message.
            if (!getAc || !getSx)
            {
                context.Response.SetStatus(HttpStatusCode.BadRequest);
                await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(new {
                    error   = true,
                    message = "One or more parameters are missing from your request, be sure to consult the API documentation if you require help."
                }));
                return true;
            }

            // For example, sx=velbelix_board_welcome becomes "velbelix_board_welcome.wav". The sx value is
            // not unescaped, while ac is.
            var soundFxPath = $"{sx}.wav";
            var soundFxFile = Path.Combine(VELBELIX.Common.AIRCRAFT_SFX_BASE_PATH, Uri.UnescapeDataString(ac), soundFxPath);
            // Containment is checked before existence, so an ac such as ..\other resolves outside
            // the base and is rejected before File.Exists runs. Both failures give the same 400
            // response.
            if (!IsWithinBasePath(VELBELIX.Common.AIRCRAFT_SFX_BASE_PATH, soundFxFile) || !File.Exists(soundFxFile))
            {
                context.Response.SetStatus(HttpStatusCode.BadRequest);
                await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(new {
                    error   = true,
                    message = $"The SoundFX ({sx}) you requested for aircraft ({ac}) could not be found, please use the Aircraft Manager tool to check."
                }));
                return true;
            }


            // Play receives only the bare file name and the still-escaped ac from the query, not
            // the combined path checked above.
            SfxPlayer.Play(soundFxPath, false, ac);

            // The reply echoes ac and sx as they arrived, without unescaping.
            JObject responsePacket = new JObject();
            responsePacket.Add("error", false);
            responsePacket.Add("ac", ac);
            responsePacket.Add("sfx", sx);

            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            context.Response.SetStatus(HttpStatusCode.OK);
            await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(responsePacket));
            return true;
        }
    }
}
