namespace VELBELIX.entities
{
    /// <summary>
    /// The landing report; fpm is zero or below and time is whole seconds of flight time.
    /// </summary>
    public class LandingData
    {
        public string guid;
        public string name;
        public string icao;
        public string tail;
        public string type;
        public string jfsn;
        public double lat;
        public double lng;
        public double hdg_true;
        public double hdg_mag;
        public double spd_tas;
        public double wind_direction;
        public double wind_speed;
        public double pitch;
        public double bank;
        public int fpm;
        public string gforce;
        public int time;
        public double fuel;
        public double zfw;
        public string cliver;
        public string simver;
        public string simtype;
        public string contype;
        public bool isf;
    }
}
