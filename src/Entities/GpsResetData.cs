namespace VELBELIX.entities
{
    public class GpsResetData
    {
        public string guid;
    }
}
