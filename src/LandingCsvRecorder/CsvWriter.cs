namespace VELBELIX.LandingCsvRecorder
{
    public class CsvWriter
    {
        public void writeLandingToFile(string customName, string tail, string fpm, string gforce, string rating, string tas, string pitch, string bank, string simAircraftName) { throw new System.NotImplementedException(); }
    }
}
