using System.Windows.Forms;
using MATS.Classes;

namespace MATS.Forms
{
    /// <summary>A ticker window; SetFontSettings applies the saved ticker font.</summary>
    public class TickersForm : Form
    {
        public TickersForm(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public void SetFontSettings()
        {
            if (AppControlBox.userSavedSettings.FontWindowSettings != null && AppControlBox.userSavedSettings.FontWindowSettings.Count > 4)
                Font = AppControlBox.userSavedSettings.FontWindowSettings[4];
        }
    }

    public class FrmTickersUpperCapped : TickersForm
    {
        public FrmTickersUpperCapped() : base("FrmTickersUpperCapped", "Upper Cap") { }
    }

    public class FrmTickersLowerLocked : TickersForm
    {
        public FrmTickersLowerLocked() : base("FrmTickersLowerLocked", "Lower Lock") { }
    }

    public class FrmTickersTopMovers : TickersForm
    {
        public FrmTickersTopMovers() : base("FrmTickersTopMovers", "Top Movers") { }
    }
}
