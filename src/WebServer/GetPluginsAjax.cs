/*
 * Builds a JSON array of installed plugins by scanning each subfolder of the ws/plugins folder
 * under the install path for a velbelix-plugin.json manifest. Each manifest that can be read is
 * reduced to a fixed set of string fields plus the folder name. The array is sent as a JSON
 * response that any origin may read and that is marked not to be cached. Folders without a
 * manifest, or whose manifest is not valid JSON, are left out.
 */
using Ceen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;

namespace VELBELIX.WebServer
{
    public class GetPluginsAjax : IHttpModule
    {
        public async Task<bool> HandleAsync(IHttpContext context)
        {
            string pluginsPath = Path.Combine(Common.BASE_VELBELIX_INSTALL_PATH, "ws", "plugins");
            var dirs = Directory.GetDirectories(pluginsPath);
            JArray pluginArray = new JArray();
            foreach (var dir in dirs)
            {
                // Only this exact file name marks a folder as a plugin; other subfolders are
                // ignored.
                string jsonPath = Path.Combine(dir, "velbelix-plugin.json");
                if(File.Exists(jsonPath))
                {
                    JObject json = new JObject();
                    JObject jsonCopy = new JObject();
                    // A manifest that fails to read or parse skips only its own folder, so one bad
                    // plugin does not empty the whole list.
                    try
                    {
                        json = JObject.Parse(File.ReadAllText(jsonPath));
                    }
                    catch(Exception)
                    {
                        continue;
                    }
                    // Only the listed keys are copied and any other manifest content is dropped; a
                    // missing key becomes a JSON null.
                    jsonCopy.Add("name", (string)json["name"]);
                    // plugin_path is the folder name, e.g. "maps" for .../ws/plugins/maps, not a
                    // value taken from the manifest.
                    jsonCopy.Add("plugin_path", new DirectoryInfo(dir).Name);
                    jsonCopy.Add("icon", (string)json["icon"]);
                    jsonCopy.Add("developer", (string)json["developer"]);
                    jsonCopy.Add("url", (string)json["url"]);
                    jsonCopy.Add("version", (string)json["version"]);
                    jsonCopy.Add("description", (string)json["description"]);
                    jsonCopy.Add("open_mode", (string)json["open_mode"]);
                    jsonCopy.Add("remote_app_url", (string)json["remote_app_url"]);
                    pluginArray.Add(jsonCopy);
                }
            }

            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.SetNonCacheable();
            context.Response.AddHeader("Cache-Control", "no-store");
            context.Response.AddHeader("Cache-Control", "no-cache");
            context.Response.AddHeader("Cache-Control", "max-age=1");
            context.Response.AddHeader("Cache-Control", "s-maxage=1");
            context.Response.AddHeader("Pragma", "no-store");
            context.Response.AddHeader("Expires", "-1");
            await context.Response.WriteAllJsonAsync(JsonConvert.SerializeObject(pluginArray));
            return true;
        }
    }
}
