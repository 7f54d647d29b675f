namespace VELBELIX.entities
{
    /// <summary>
    /// One position report; time is whole seconds of flight time as text.
    /// </summary>
    public class GpsData
    {
        public string guid;
        public string oguid;
        public string jfsn;
        public string time;
        public double lat;
        public double lng;
        public double hdg_true;
        public double hdg_mag;
        public double alt_asl;
        public double alt_agl;
        public double spd_tas;
        public double spd_ias;
        public double spd_gs;
        public int flaps_cur;
        public int flaps_tot;
        public string com1;
        public string com2;
        public string nav1;
        public string nav2;
        public string tran;
        public int vsi;
        public double bank;
        public double pitch;
        public bool is_ground;
        public bool is_parked;
        public bool gearup;
    }
}
