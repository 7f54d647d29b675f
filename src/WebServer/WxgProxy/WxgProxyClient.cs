using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VELBELIX.Properties;

namespace VELBELIX.Webserver.WxgProxy
{
    /// <summary>
    /// Fetches a weather/navigation data service address with the client guid and pilot token and
    /// parses the answer as the JSON type the handler asks for. WXG_BASEURL_OVERRIDE, read on every
    /// call like Common.BASE_URL reads its override, puts its scheme and host in place of the
    /// address's own.
    /// </summary>
    public class WxgProxyClient
    {
        public static async Task<T> GetResponse<T>(string url) where T : JToken
        {
            string overrideUrl = Environment.GetEnvironmentVariable("WXG_BASEURL_OVERRIDE");
            if (!string.IsNullOrEmpty(overrideUrl))
            {
                var target = new Uri(url);
                var local = new Uri(overrideUrl);
                url = local.GetLeftPart(UriPartial.Authority) + target.PathAndQuery;
            }

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 30 * 1000;
            request.Method = "GET";
            request.Headers["X-Client-Guid"] = Settings.Default.guid.ToString();
            request.Headers["X-Pilot-Token"] = Settings.Default.live_token;
            request.Accept = "application/json";

            using (var response = await request.GetResponseAsync())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var token = JToken.Parse(await reader.ReadToEndAsync());
                // The GPS handlers ask for an array from the address the proximity handlers read as one object.
                if (typeof(T) == typeof(JArray) && token is JObject)
                {
                    token = new JArray(token);
                }
                return (T)token;
            }
        }
    }

    public class AirportInformationtClient : WxgProxyClient { }
    public class WeatherReportClient : WxgProxyClient { }
    public class DepartureArrivalIdFinderClient : WxgProxyClient { }
    public class NearbyNavaidsClient : WxgProxyClient { }
    public class ProximityLocaleInfoClient : WxgProxyClient { }
    public class ProximityScanClient : WxgProxyClient { }
    public class PoiInformationClient : WxgProxyClient { }
}
