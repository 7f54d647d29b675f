namespace VELBELIX.entities
{
    public class TakeoffData
    {
        public string guid;
        public string name;
        public string icao;
        public string tail;
        public string type;
        public string jfsn;
        public double fuel;
        public double zfw;
        public double oew;
        public double lat;
        public double lng;
        public double hdg_true;
        public double hdg_mag;
        public double spd_tas;
        public double wind_direction;
        public double wind_speed;
        public double pitch;
        public double bank;
    }
}
