/*
 * Asks SfxPlayer to play a fixed stop sound file, passing the flag true and an empty aircraft,
 * then answers with a JSON object holding only error false.
 */
using Ceen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_SoundFxStopPlayerHander : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            // No query parameters are read, so every request takes this same path. The play
            // handler passes false where this call passes true.
            SfxPlayer.Play("sfx\\misc\\stop.wav", true, "");

            JObject responsePacket = new JObject();
            responsePacket.Add("error", false);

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
