namespace braroNix
{
    public class Product
    {
        public string pd_title { get; set; }

        public string pd_version { get; set; }

        public string pd_buyurl { get; set; }

        public string pd_sales { get; set; }

        public string pd_support { get; set; }

        public string pd_helpurl { get; set; }

        public string pd_support_url { get; set; }

        public string pd_about_url { get; set; }

        public string pd_contact_url { get; set; }

        public string pd_demo_url { get; set; }
    }

    public class Lisense
    {
        public string Product { get; set; }

        public string Plan { get; set; }

        public string email_id { get; set; }

        public string machine_id { get; set; }

        public string serial_no { get; set; }

        public string start_date { get; set; }

        public string expire_date { get; set; }

        public string STATUS { get; set; }

        public string pd_type { get; set; }

        public string fileSupportEDB { get; set; }

        public string fileSupportOST { get; set; }

        public string fileSupportPST { get; set; }

        public string fileSupportNSF { get; set; }

        public string fileSupportMBOX { get; set; }

        public string fileSupportEML { get; set; }

        public string fileSupportMSG { get; set; }

        public string signature { get; set; }
    }
}
