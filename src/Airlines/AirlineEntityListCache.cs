using System.Collections.Generic;
using VELBELIX.Entities;

namespace VELBELIX.Airlines
{
    public class AirlineEntityListCache
    {
        public AirlineEntityListCache(DebugLogger logger) { }
        public AirlineEntity Get(string abbr) { return null; }
        public void Write(string json) { throw new System.NotImplementedException(); }
        public Dictionary<string, AirlineEntity> All() { return new Dictionary<string, AirlineEntity>(); }
    }
}
