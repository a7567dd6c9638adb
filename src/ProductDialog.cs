using System.Windows.Forms;

namespace braroNix
{
    public class ProductDialog : Form
    {
        private Product product;

        private Lisense license;

        private string software;

        public void set_property(Product product)
        {
            this.product = product;
        }

        public void SetLicenseDeatils(Lisense license)
        {
            this.license = license;
        }

        public void SetSoftware(string software)
        {
            this.software = software;
        }
    }
}
