/*
 * Keeps a map from airline token to display name and stores it in one application setting as
 * "token:name;" pairs. Set swaps in a new map and saves it at once. ReadFromDisk parses the
 * setting into a new dictionary and leaves the in-memory map unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELBELIX
{
    public class AirlineCache
    {
        private Dictionary<string, string> airlines = new Dictionary<string, string>();

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, string> Get()
        {
            return airlines;
        }

        public void Add(string token, string displayName)
        {
            // Dictionary.Add throws ArgumentException if the token is already present.
            airlines.Add(token, displayName);
        }

        public void Set(Dictionary<string, string> airlines)
        {
            this.airlines = airlines;
            ToDisk();
        }

        public Dictionary<string, string> ReadFromDisk()
        {
            string cache = "";
            try
            {
                if (Properties.Settings.Default.airline_cache != null) {
                    cache = Properties.Settings.Default.airline_cache;
                }
            }
            catch (NullReferenceException) { } //not found, do nothing
            catch (Exception) { }
            Dictionary<string, string> d = new Dictionary<string, string>();
            // The trailing ";" written by ToDisk leaves an empty piece whose split has no kv[1],
            // so the catch below skips it. An empty setting gives an empty dictionary the same
            // way.
            foreach (string[] kv in cache.Split(';').Select(s => s.Split(':')))
            {
                try
                {
                    d.Add(kv[0], kv[1]);
                }
                catch (IndexOutOfRangeException) { }
            }
            return d;
        }

        public void ToDisk()
        {
            string str = "";
            foreach(var kv in airlines)
            {
                str = str + kv.Key + ":" + kv.Value + ";";
            }
            Properties.Settings.Default.airline_cache = str;
            Properties.Settings.Default.Save();
        }
    }
}
