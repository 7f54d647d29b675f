/*
 * Returns a fixed HTML page that hosts the plugin panel. It links the Bootstrap and interface
 * stylesheets and the shared icons and manifest, and shows a loading spinner inside the #apps
 * container. It loads the Bootstrap bundle, the SDK script and the plugins script at the end of
 * the body. The only dynamic value is the program version in the footer.
 */
using Ceen;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class PluginPage : IHttpModule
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

            // The ?v=1 suffix is part of each shared-asset URL, so changing it makes browsers
            // treat the asset as a new address instead of reusing a cached copy. The scripts sit
            // after #wrap at the end of the body, so the #apps element already exists when they
            // run, and they run in the order listed.
            var mainPageText = "<!doctype html>\n<html lang=\"en\">\n  <head>\n    <meta charset=\"utf-8\">\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n    <link href=\"/sdk/assets/css/bootstrap.min.css\" rel=\"stylesheet\">\n    <link href=\"/sdk/assets/css/velbelix-web-interface.css\" rel=\"stylesheet\">\n    <title>AeroPad</title>\n" +
                "<link rel=\"apple-touch-icon\" sizes=\"180x180\" href=\"/shared-assets/apple-touch-icon.png?v=1\">\n<link rel=\"icon\" type=\"image/png\" sizes=\"32x32\" href=\"/shared-assets/favicon-32x32.png?v=1\">\n<link rel=\"icon\" type=\"image/png\" sizes=\"16x16\" href=\"/shared-assets/favicon-16x16.png?v=1\">\n<link rel=\"manifest\" href=\"/shared-assets/site.webmanifest?v=1\">\n<link rel=\"mask-icon\" href=\"/shared-assets/safari-pinned-tab.svg?v=1\" color=\"#201c2b\">\n<link rel=\"shortcut icon\" href=\"/shared-assets/favicon.ico?v=1\">\n<meta name=\"msapplication-TileColor\" content=\"#201c2b\">\n<meta name=\"msapplication-TileImage\" content=\"/shared-assets/mstile-144x144.png?v=1\">\n<meta name=\"msapplication-config\" content=\"/shared-assets/browserconfig.xml?v=1\">\n<meta name=\"theme-color\" content=\"#201c2b\">" +
                "  </head>\n  <body>\n" +
                "      <div id=\"wrap\">\n    <div id=\"apps\" class=\"container app-panel\">\n        <div class=\"d-flex justify-content-center mt-5\">\n            <div class=\"spinner-border text-light\" role=\"status\">\n              <span class=\"visually-hidden\">Loading...</span>\n            </div>\n          </div>\n    </div>\n</div>\n" +
                "    <div class=\"footer small\">Powered by VELBELIX (v" + Common.VERSION + ") and FsHub</div>\n    <script src=\"/sdk/assets/js/bootstrap.bundle.min.js\"></script>\n    <script src=\"/sdk/assets/js/velbelix-sdk-v1.js\"></script>\n    <script src=\"/sdk/assets/js/velbelix-plugins.js\"></script>\n" +
                "  </body>\n</html>";
            await context.Response.WriteAllAsync(mainPageText);
            // Returning true tells the server that this module fully handled the request.
            return true;
        }
    }
}
