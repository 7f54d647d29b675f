using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using VELBELIX.Entities;

namespace VELBELIX.Airlines
{
    /// <summary>
    /// The pilot's virtual airlines as the server last listed them, keyed by abbreviation. The list
    /// is kept in airlines.json under Common.DISK_CACHE_PATH, so a new instance (after a restart)
    /// reads it back.
    /// </summary>
    public class AirlineEntityListCache
    {
        private DebugLogger logger;
        private Dictionary<string, AirlineEntity> airlines = new Dictionary<string, AirlineEntity>();

        private static string cacheFile
        {
            get { return Path.Combine(Common.DISK_CACHE_PATH, "airlines.json"); }
        }

        public AirlineEntityListCache(DebugLogger logger)
        {
            this.logger = logger;
            if (File.Exists(cacheFile))
            {
                try
                {
                    index(File.ReadAllText(cacheFile));
                }
                catch (JsonException ex)
                {
                    this.logger.Line(DebugLogger.TYPE_EXCEPTION, "The airline cache file could not be read, sync your airlines again: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Parses the server's list (a JSON array of airlines) and saves it to the cache file.
        /// </summary>
        public void Write(string json)
        {
            index(json);
            Directory.CreateDirectory(Common.DISK_CACHE_PATH);
            File.WriteAllText(cacheFile, json);
            this.logger.Line(DebugLogger.TYPE_APP, "Airline cache written with " + airlines.Count + " airline(s)");
        }

        public Dictionary<string, AirlineEntity> All()
        {
            return airlines;
        }

        /// <summary>
        /// Null when no cached airline has that abbreviation.
        /// </summary>
        public AirlineEntity Get(string abbr)
        {
            AirlineEntity airline;
            airlines.TryGetValue(abbr, out airline);
            return airline;
        }

        private void index(string json)
        {
            var byAbbr = new Dictionary<string, AirlineEntity>();
            foreach (AirlineEntity airline in JsonConvert.DeserializeObject<List<AirlineEntity>>(json))
            {
                byAbbr[airline.abbr] = airline;
            }
            airlines = byAbbr;
        }
    }
}
