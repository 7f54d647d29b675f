using System.Diagnostics;

namespace VELBELIX.SimulatorVersonDetect
{
    /// <summary>
    /// Which simulator is running and how the client reaches it. detect() is called while the simulator link
    /// answers, so a simulator not found among the processes is still reached, as "Unknown".
    /// </summary>
    public class SimulatorProcess
    {
        public string FlightSim = OFFLINE;
        public string ConnectionMethod = OFFLINE;

        private const string OFFLINE = "Offline";

        // Process name, simulator name; X-Plane is reached through XPUIPC, the others through FSUIPC.
        private static readonly string[,] KNOWN = {
            { "FlightSimulator2024", "Microsoft Flight Simulator 2024" },
            { "FlightSimulator", "Microsoft Flight Simulator 2020" },
            { "Prepar3D", "Lockheed Martin Prepar3D" },
            { "fsx", "Microsoft Flight Simulator X" },
            { "fs9", "Microsoft Flight Simulator 2004" },
            { "X-Plane", "X-Plane" }
        };

        public void detect()
        {
            FlightSim = "Unknown";
            ConnectionMethod = "FSUIPC";

            for (int i = 0; i < KNOWN.GetLength(0); i++)
            {
                if (Process.GetProcessesByName(KNOWN[i, 0]).Length > 0)
                {
                    FlightSim = KNOWN[i, 1];
                    ConnectionMethod = KNOWN[i, 0] == "X-Plane" ? "XPUIPC" : "FSUIPC";
                    return;
                }
            }
        }

        public void setOfflineMode()
        {
            FlightSim = OFFLINE;
            ConnectionMethod = OFFLINE;
        }
    }
}
