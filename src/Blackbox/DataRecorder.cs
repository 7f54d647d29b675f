namespace VELBELIX.Blackbox
{
    public class DataRecorder
    {
        public FDRData data = new FDRData();
        public bool connected = false;
        public void read() { }
        public void message(string text, int seconds) { }
    }
}
