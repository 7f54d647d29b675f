/*
 * Plain data holder for an airline record: an integer id plus string fields, including a token and
 * an icon URL.
 */
namespace VELBELIX.Entities
{
    public class AirlineEntity
    {
        public int id { get; set; }
        public string name { get; set; }
        public string abbr { get; set; }
        public string token { get; set; }
        public string foreground { get; set; }
        public string background { get; set; }
        public string iconUrl { get; set; }
    }
}
