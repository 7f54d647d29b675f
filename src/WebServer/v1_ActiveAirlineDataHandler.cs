/*
 * Reports the airline set on the shared ApiServer as JSON, with its name, abbreviation,
 * background, foreground and icon URL, or an error object when none is set. Either way the same
 * open CORS and no-cache headers are added, and the response goes out with the default status.
 */
using Ceen;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class v1_ActiveAirlineDataHandler : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            context.Response.SetNonCacheable();
            var activeAirline = ApiServer.Server.airlineEntity;

            // The error payload is built first and replaced only when an airline exists. A null
            // airline therefore still gets a body, carrying error true in the JSON rather than an
            // HTTP error status.
            var output_s = JsonConvert.SerializeObject(new
            {
                error   = true,
                message = "No active airline is set!"
            });
            if (activeAirline != null)
            {
                output_s = JsonConvert.SerializeObject(new
                {
                    error      = false,
                    name       = activeAirline.name,
                    abbr       = activeAirline.abbr,
                    meta       = new
                    {
                        background = activeAirline.background,
                        foreground = activeAirline.foreground,
                        iconUrl    = activeAirline.iconUrl
                    }
                });
            }

            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(output_s);
            return true;
        }
    }
}
