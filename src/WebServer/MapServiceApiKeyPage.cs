/*
 * Serves a small JavaScript snippet that declares the map tile size and the map service API token
 * from the application settings, so a page can load it as a script.
 */
using Ceen;
using VELBELIX.Properties;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class MapServiceApiKeyPage : IHttpModule
    {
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
            string text = "";
            // The high-res setting selects 512-pixel tiles and anything else 256; the value is
            // emitted as a quoted string, e.g. const tile_size = "512";
            if (Settings.Default.map_services_use_highres)
            {
                text += "const tile_size = \"512\";\r";
            }
            else
            {
                text += "const tile_size = \"256\";\r";
            }
            // The token is placed between double quotes to form a JavaScript string literal.
            text += "const velbelix_map_service_api_key = \"" + Settings.Default.map_service_api_token + "\";";
            await context.Response.WriteAllAsync(text);
            return true;
        }
    }
}
