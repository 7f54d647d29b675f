using System.Windows.Forms;

namespace VELBELIX.WeatherReports
{
    public class WeatherReportForm : Form
    {
        public WeatherReportForm() { throw new System.NotImplementedException(); }
    }
}
