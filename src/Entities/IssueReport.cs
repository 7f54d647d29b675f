/*
 * Plain data holder pairing an email and description with debug text.
 */
namespace VELBELIX.Entities
{
    public class IssueReport
    {
        public string email { get; set; }
        public string description { get; set; }
        public string debug { get; set; }
    }

}
