/*
 * Pairs an airline token with its display name for a Windows Forms list: ToString supplies the
 * shown text and token gives back the key.
 */
using System.Windows.Forms;

namespace VELBELIX
{
    public class AirlineComboBoxItem
    {
        private string tkn;
        private string displayValue;

        public AirlineComboBoxItem(string token, string displayName)
        {
            tkn = token;
            displayValue = displayName;
        }

        public string token {
            get
            {
                return tkn;
            }
        }

        public override string ToString()
        {
            return displayValue;
        }
    }
}
