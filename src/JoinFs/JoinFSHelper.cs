namespace VELBELIX.JoinFs
{
    public static class JoinFSHelper
    {
        public static bool FeatureIsEnabled() { return false; }
        public static bool FeatureCanBeUsed() { return false; }
    }
}
