using System;
using System.Globalization;
using FSUIPC;

namespace VELBELIX.Blackbox
{
    /// <summary>
    /// The aircraft as the simulator last reported it through the standard FSUIPC offsets, refreshed by
    /// DataRecorder.read(). The values stay as last read after a disconnect; before the first read every
    /// getter gives a neutral value (zero, empty, false).
    /// </summary>
    public class FDRData
    {
        private const double TWO_POW_32 = 65536.0 * 65536.0;

        private readonly Offset<long> lat = new Offset<long>(0x0560);          // *90/(10001750*2^32)
        private readonly Offset<long> lng = new Offset<long>(0x0568);          // *360/2^64
        private readonly Offset<long> altitude = new Offset<long>(0x0570);     // metres *2^32
        private readonly Offset<int> groundAltitude = new Offset<int>(0x0020); // metres *256
        private readonly Offset<int> pitch = new Offset<int>(0x0578);          // *360/2^32, negative is nose up
        private readonly Offset<int> bank = new Offset<int>(0x057C);           // *360/2^32, negative is right
        private readonly Offset<uint> heading = new Offset<uint>(0x0580);      // true, *360/2^32
        private readonly Offset<short> magVar = new Offset<short>(0x02A0);     // *360/65536, negative is west
        private readonly Offset<int> spdGs = new Offset<int>(0x02B4);          // metres per second *65536
        private readonly Offset<int> spdTas = new Offset<int>(0x02B8);         // knots *128
        private readonly Offset<int> spdIas = new Offset<int>(0x02BC);         // knots *128
        private readonly Offset<int> vsi = new Offset<int>(0x02C8);            // metres per second *256
        private readonly Offset<short> gforce = new Offset<short>(0x11BA);     // g *625
        private readonly Offset<ushort> windSpeed = new Offset<ushort>(0x0E90); // knots
        private readonly Offset<ushort> windDirection = new Offset<ushort>(0x0E92); // true, *360/65536
        private readonly Offset<short> onGround = new Offset<short>(0x0366);
        private readonly Offset<short> paused = new Offset<short>(0x0264);
        private readonly Offset<int> pushback = new Offset<int>(0x31F4);       // 0 straight, 1 left, 2 right, 3 none
        private readonly Offset<short> parkBrake = new Offset<short>(0x0BC8);  // 32767 on
        private readonly Offset<int> gear = new Offset<int>(0x0BE8);           // 0 up, 16383 down
        private readonly Offset<int> flaps = new Offset<int>(0x0BDC);          // 0 up, 16383 full
        private readonly Offset<short> flapsIncrement = new Offset<short>(0x3BFA); // 16383 / number of detents
        private readonly Offset<int> spoilers = new Offset<int>(0x0BD0);       // 4800 armed, above is deployed
        private readonly Offset<int> autopilot = new Offset<int>(0x07BC);
        private readonly Offset<byte> notReadyToFly = new Offset<byte>(0x3364);
        private readonly Offset<byte> inMenus = new Offset<byte>(0x3365);
        private readonly Offset<short> crashed = new Offset<short>(0x0840);
        private readonly Offset<string> title = new Offset<string>(0x3D00, 256);
        private readonly Offset<string> type = new Offset<string>(0x3500, 24);
        private readonly Offset<short> simVersion = new Offset<short>(0x3308);
        private readonly Offset<ushort> com1 = new Offset<ushort>(0x034E);     // BCD without the leading 1
        private readonly Offset<ushort> com2 = new Offset<ushort>(0x3118);
        private readonly Offset<ushort> nav1 = new Offset<ushort>(0x0350);
        private readonly Offset<ushort> nav2 = new Offset<ushort>(0x0352);
        private readonly Offset<ushort> xpnder = new Offset<ushort>(0x0354);   // BCD
        private readonly Offset<int> oew = new Offset<int>(0x1334);            // pounds *256
        private readonly Offset<int> zfw = new Offset<int>(0x3BFC);            // pounds *256
        private readonly Offset<int> fuel = new Offset<int>(0x126C);           // pounds

        private static readonly string[] SIM_VERSIONS = { "", "FS98", "FS2000", "CFS2", "CFS1", "Fly!", "FS2002", "FS2004",
            "FSX", "ESP", "Prepar3D", "FSX Steam Edition", "Prepar3D 64-bit", "Microsoft Flight Simulator" };

        /// <summary>
        /// Set by DataRecorder after the first answer, so states whose raw zero means something (pushback,
        /// ready to fly) read neutral until then.
        /// </summary>
        internal bool received = false;

        public string getAircraftName() { return title.Value ?? ""; }
        public string getAircraftType() { return type.Value ?? ""; }
        public bool getOnGround() { return onGround.Value != 0; }

        public double getSpdGs() { return Math.Round(spdGs.Value / 65536.0 * 3600 / 1852); }
        public double getSpdIas() { return Math.Round(spdIas.Value / 128.0); }
        public double getSpdTas() { return Math.Round(spdTas.Value / 128.0); }

        /// <summary>
        /// Feet per minute, negative when descending.
        /// </summary>
        public double getVsi() { return Math.Round(vsi.Value / 256.0 * 60 / 0.3048); }
        public double getGforce() { return Math.Round(gforce.Value / 625.0, 2); }
        public double getBank() { return Math.Round(bank.Value * 360.0 / TWO_POW_32, 1); }
        public double getPitch() { return Math.Round(pitch.Value * 360.0 / TWO_POW_32, 1); }
        public double getWindSpeed() { return windSpeed.Value; }
        public Heading getWindDirection() { return new Heading(windDirection.Value * 360.0 / 65536.0, variation()); }
        public Heading getHeading() { return new Heading(heading.Value * 360.0 / TWO_POW_32, variation()); }
        public Altitude getAltAgl() { return new Altitude(altitude.Value / TWO_POW_32 - groundAltitude.Value / 256.0); }
        public Altitude getAltAsl() { return new Altitude(altitude.Value / TWO_POW_32); }
        public Weight getOew() { return new Weight(oew.Value / 256.0); }
        public Weight getZfw() { return new Weight(zfw.Value / 256.0); }
        public Weight getFuel() { return new Weight(fuel.Value); }

        public string getLat() { return Math.Round(lat.Value * 90.0 / (10001750.0 * TWO_POW_32), 6).ToString(CultureInfo.InvariantCulture); }
        public string getLng() { return Math.Round(lng.Value * 360.0 / (TWO_POW_32 * TWO_POW_32), 6).ToString(CultureInfo.InvariantCulture); }

        public string getSimVersion()
        {
            return simVersion.Value >= 0 && simVersion.Value < SIM_VERSIONS.Length ? SIM_VERSIONS[simVersion.Value] : "FS version " + simVersion.Value;
        }

        public double getFreqCom1() { return frequency(com1.Value); }
        public double getFreqCom2() { return frequency(com2.Value); }
        public double getFreqNav1() { return frequency(nav1.Value); }
        public double getFreqNav2() { return frequency(nav2.Value); }

        /// <summary>
        /// The squawk as four digits, e.g. "7000".
        /// </summary>
        public string getXpnder() { return xpnder.Value.ToString("X4"); }

        public bool getHasFlaps() { return flapsIncrement.Value > 0; }
        public int getFlapsTotal() { return getHasFlaps() ? 16383 / flapsIncrement.Value : 0; }
        public int getFlapsState() { return getHasFlaps() ? (int)Math.Round(flaps.Value / (double)flapsIncrement.Value) : 0; }

        public bool getIsSpdBrk() { return spoilers.Value > 4800; }
        public bool getIsParkBrk() { return parkBrake.Value != 0; }
        public bool getIsGearUp() { return received && gear.Value == 0; }
        public int getPushbackState() { return received ? pushback.Value : 3; }
        public bool getIsPushback() { return getPushbackState() != 3; }
        public bool getIsPaused() { return paused.Value != 0; }
        public bool getIsAutoPilot() { return autopilot.Value != 0; }
        public bool getIsReadyToFly() { return received && notReadyToFly.Value == 0; }
        public bool getIsInMenus() { return inMenus.Value != 0; }
        public bool getIsCrashed() { return crashed.Value != 0; }

        private double variation() { return magVar.Value * 360.0 / 65536.0; }

        /// <summary>
        /// BCD without the leading 1: 0x1870 is 118.70. Zero (never read) stays 0.
        /// </summary>
        private static double frequency(ushort bcd)
        {
            return bcd == 0 ? 0 : 100 + int.Parse(bcd.ToString("X4")) / 100.0;
        }
    }

    /// <summary>
    /// A direction held true, with the magnetic variation to turn it magnetic (magnetic = true - variation).
    /// degrees() gives whole degrees 0-359, true unless usingMagnetic() was asked for.
    /// </summary>
    public class Heading
    {
        private readonly double trueDegrees;
        private readonly double variation;
        private readonly bool magnetic;

        public Heading(double trueDegrees, double variation, bool magnetic = false)
        {
            this.trueDegrees = trueDegrees;
            this.variation = variation;
            this.magnetic = magnetic;
        }

        public Heading usingTrue() { return new Heading(trueDegrees, variation, false); }
        public Heading usingMagnetic() { return new Heading(trueDegrees, variation, true); }

        public double degrees()
        {
            double d = Math.Round(magnetic ? trueDegrees - variation : trueDegrees);
            return (d % 360 + 360) % 360;
        }
    }

    /// <summary>
    /// Held in metres; toFeet() (and ToString, which the debug output shows) gives whole feet.
    /// </summary>
    public class Altitude
    {
        private readonly double metres;

        public Altitude(double metres) { this.metres = metres; }

        public double toFeet() { return Math.Round(metres / 0.3048); }
        public override string ToString() { return toFeet().ToString(); }
    }

    /// <summary>
    /// Held in pounds; toKgs() and toLbs() give whole units.
    /// </summary>
    public class Weight
    {
        private readonly double lbs;

        public Weight(double lbs) { this.lbs = lbs; }

        public double toKgs() { return Math.Round(lbs * 0.45359237); }
        public double toLbs() { return Math.Round(lbs); }
    }
}
