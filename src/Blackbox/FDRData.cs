namespace VELBELIX.Blackbox
{
    public class FDRData
    {
        public string getAircraftName() { return default; }
        public string getAircraftType() { return default; }
        public bool getOnGround() { return default; }
        public double getSpdGs() { return default; }
        public double getSpdIas() { return default; }
        public double getSpdTas() { return default; }
        public double getVsi() { return default; }
        public double getGforce() { return default; }
        public double getBank() { return default; }
        public double getPitch() { return default; }
        public double getWindSpeed() { return default; }
        public Heading getWindDirection() { return default; }
        public Heading getHeading() { return default; }
        public Altitude getAltAgl() { return default; }
        public Altitude getAltAsl() { return default; }
        public Weight getOew() { return default; }
        public Weight getZfw() { return default; }
        public Weight getFuel() { return default; }
        public string getLat() { return default; }
        public string getLng() { return default; }
        public string getSimVersion() { return default; }
        public double getFreqCom1() { return default; }
        public double getFreqCom2() { return default; }
        public double getFreqNav1() { return default; }
        public double getFreqNav2() { return default; }
        public string getXpnder() { return default; }
        public bool getHasFlaps() { return default; }
        public int getFlapsTotal() { return default; }
        public int getFlapsState() { return default; }
        public bool getIsSpdBrk() { return default; }
        public bool getIsParkBrk() { return default; }
        public bool getIsGearUp() { return default; }
        public int getPushbackState() { return default; }
        public bool getIsPushback() { return default; }
        public bool getIsPaused() { return default; }
        public bool getIsAutoPilot() { return default; }
        public bool getIsReadyToFly() { return default; }
        public bool getIsInMenus() { return default; }
        public bool getIsCrashed() { return default; }
    }
    public class Heading { public Heading usingTrue() { return this; } public Heading usingMagnetic() { return this; } public double degrees() { return 0; } }
    public class Altitude { public double toFeet() { return 0; } }
    public class Weight { public double toKgs() { return 0; } public double toLbs() { return 0; } }
}
