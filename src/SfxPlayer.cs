namespace VELBELIX
{
    public static class SfxPlayer
    {
        public static void Play(string file, bool isDefault, string aircraftLabel) { }
    }
}
