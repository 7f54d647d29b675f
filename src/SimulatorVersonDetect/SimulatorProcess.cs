namespace VELBELIX.SimulatorVersonDetect
{
    public class SimulatorProcess
    {
        public string FlightSim;
        public string ConnectionMethod;
        public void detect() { }
        public void setOfflineMode() { }
    }
}
