using System.Windows.Forms;

namespace braroNix
{
    public class EvaluationsDlg : Form
    {
        public Product ProductInfo { get; set; }
    }
}
