namespace VELBELIX.entities
{
    /// <summary>
    /// Pilot details sent back by the first position report of a flight (201).
    /// </summary>
    public class PilotStatus
    {
        public int? pilot_id;
        public string pilot_name;
        public string plan_id;
        public string near_icao;
        public int? near_icao_km;
        public string status_line1;
        public string status_line2;
    }
}
