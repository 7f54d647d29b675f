using System.Collections.Generic;
using VELBELIX.Entities;

namespace VELBELIX.Airlines
{
    public class AirlineIconDownloader
    {
        public AirlineIconDownloader(DebugLogger logger) { }
        public void DownloadAll(Dictionary<string, AirlineEntity> airlines) { throw new System.NotImplementedException(); }
    }
}
