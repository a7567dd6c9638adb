using System.Windows.Forms;

namespace braroNix
{
    public class ActivateSoftware : Form
    {
        public Product pd;

        public Lisense lc;
    }
}
