// Stand-in for Aspose.Email (namespace Aspose.Email.Mapi): a contact with Aspose's property sets, saved as a vCard 3.0 or as an
// Outlook contact .msg (MsgKit), and filled from a contact .msg (MsgReader).
using System;
using System.IO;
using System.Linq;
using System.Text;
using OutlookStorage = global::MsgReader.Outlook.Storage;

namespace Aspose.Email.Mapi
{
    public class MapiContact
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();

        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();

        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();

        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();

        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();

        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();

        public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();

        public string Body { get; set; }

        public MapiAttachmentCollection Attachments { get; internal set; } = new MapiAttachmentCollection();

        public void Save(string fileName, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.Msg)
            {
                MsgFile.Write(ToMessage(), fileName);
            }
            else
            {
                File.WriteAllText(fileName, ToVCard(), new UTF8Encoding(false));
            }
        }

        internal MapiMessage ToMessage()
        {
            return MapiMessage.ForItem(this, "IPM.Contact", FullName(), Body, Attachments);
        }

        private string FullName()
        {
            if (!string.IsNullOrEmpty(NameInfo.DisplayName))
            {
                return NameInfo.DisplayName;
            }
            return string.Join(" ", new[] { NameInfo.GivenName, NameInfo.MiddleName, NameInfo.Surname }.Where(part => !string.IsNullOrEmpty(part)));
        }

        private string ToVCard()
        {
            var card = new CardText();
            card.Add("BEGIN", "VCARD");
            card.Add("VERSION", "3.0");
            card.Line("N", NameInfo.Surname, NameInfo.GivenName, NameInfo.MiddleName, "", "");
            card.Line("FN", FullName());
            card.Add("NICKNAME", NameInfo.Nickname);
            card.Add("ORG", ProfessionalInfo.CompanyName, ProfessionalInfo.DepartmentName);
            card.Add("TITLE", ProfessionalInfo.Title);
            card.Add("ROLE", ProfessionalInfo.Profession);
            card.Add("X-MS-MANAGER", ProfessionalInfo.ManagerName);
            card.Add("X-MS-ASSISTANT", ProfessionalInfo.Assistant);
            card.Add("X-MS-OFFICE-LOCATION", ProfessionalInfo.OfficeLocation);
            card.Add("X-MS-LOCATION", PersonalInfo.Location);
            card.Add("X-MS-SPOUSE", PersonalInfo.SpouseName);
            foreach (string child in PersonalInfo.Children ?? new string[0])
            {
                card.Add("X-MS-CHILD", child);
            }
            foreach (MapiContactElectronicAddress email in new[] { ElectronicAddresses.Email1, ElectronicAddresses.Email2, ElectronicAddresses.Email3 })
            {
                card.Add("EMAIL;TYPE=INTERNET", email?.EmailAddress);
            }
            MapiContactTelephonePropertySet t = Telephones;
            string[,] phones =
            {
                { "HOME,VOICE", t.HomeTelephoneNumber }, { "HOME,VOICE", t.Home2TelephoneNumber }, { "WORK,VOICE", t.BusinessTelephoneNumber },
                { "WORK,VOICE", t.Business2TelephoneNumber }, { "CELL,VOICE", t.MobileTelephoneNumber }, { "CAR,VOICE", t.CarTelephoneNumber },
                { "PAGER", t.PagerTelephoneNumber }, { "VOICE", t.OtherTelephoneNumber }, { "PREF,VOICE", t.PrimaryTelephoneNumber },
                { "X-ASSISTANT", t.AssistantTelephoneNumber }, { "X-CALLBACK", t.CallbackTelephoneNumber }, { "WORK,X-COMPANY", t.CompanyMainTelephoneNumber },
                { "ISDN", t.IsdnNumber }, { "X-RADIO", t.RadioTelephoneNumber }, { "X-TELEX", t.TelexNumber }, { "X-TTYTDD", t.TtyTddPhoneNumber },
                { "WORK,FAX", MapiContactElectronicAddress.Fax(ElectronicAddresses.BusinessFax) }, { "HOME,FAX", MapiContactElectronicAddress.Fax(ElectronicAddresses.HomeFax) },
                { "FAX", MapiContactElectronicAddress.Fax(ElectronicAddresses.PrimaryFax) }
            };
            for (int i = 0; i < phones.GetLength(0); i++)
            {
                card.Add("TEL;TYPE=" + phones[i, 0], phones[i, 1]);
            }
            AddAddress(card, "HOME", PhysicalAddresses.HomeAddress);
            AddAddress(card, "WORK", PhysicalAddresses.WorkAddress);
            AddAddress(card, "POSTAL", PhysicalAddresses.OtherAddress);
            card.Add("URL;TYPE=HOME", PersonalInfo.PersonalHomePage);
            card.Add("URL;TYPE=WORK", PersonalInfo.BusinessHomePage);
            card.Add("BDAY", Events.Birthday == DateTime.MinValue ? null : Events.Birthday.ToString("yyyy-MM-dd"));
            card.Add("X-MS-ANNIVERSARY", Events.WeddingAnniversary == DateTime.MinValue ? null : Events.WeddingAnniversary.ToString("yyyy-MM-dd"));
            card.Add("NOTE", Body);
            card.Add("END", "VCARD");
            return card.ToString();
        }

        private static void AddAddress(CardText card, string type, MapiContactPhysicalAddress address)
        {
            if (address != null)
            {
                card.Add("ADR;TYPE=" + type, address.PostOfficeBox, "", address.Street, address.City, address.StateOrProvince, address.PostalCode, address.Country);
                card.Add("LABEL;TYPE=" + type, address.Address);
            }
        }

        internal void WriteTo(MsgKit.Contact contact)
        {
            MapiContactTelephonePropertySet t = Telephones;
            MapiContactPhysicalAddress work = PhysicalAddresses.WorkAddress ?? new MapiContactPhysicalAddress();
            MapiContactPhysicalAddress home = PhysicalAddresses.HomeAddress ?? new MapiContactPhysicalAddress();
            MapiContactPhysicalAddress other = PhysicalAddresses.OtherAddress ?? new MapiContactPhysicalAddress();
            if (FullName() != "")
            {
                contact.AddProperty(MsgKit.PropertyTags.PR_DISPLAY_NAME_W, FullName());
            }
            contact.GivenName = NameInfo.GivenName;
            contact.SurName = NameInfo.Surname;
            contact.MiddleName = NameInfo.MiddleName;
            contact.Initials = NameInfo.Initials;
            contact.NickName = NameInfo.Nickname;
            contact.Title = ProfessionalInfo.Title;
            contact.DepartmentName = ProfessionalInfo.DepartmentName;
            contact.Profession = ProfessionalInfo.Profession;
            contact.ManagerName = ProfessionalInfo.ManagerName;
            contact.OfficeLocation = ProfessionalInfo.OfficeLocation;
            contact.CompanyMain = new MsgKit.ContactCompanyMain { Name = ProfessionalInfo.CompanyName, TelephoneNumber = t.CompanyMainTelephoneNumber };
            contact.Assistant = new MsgKit.ContactAssistant { Name = ProfessionalInfo.Assistant, TelephoneNumber = t.AssistantTelephoneNumber };
            contact.SpouseName = PersonalInfo.SpouseName;
            contact.PersonalHomePage = PersonalInfo.PersonalHomePage;
            contact.Location = PersonalInfo.Location;
            contact.ChildrensNames = PersonalInfo.Children?.ToList();
            contact.BirthDay = MsgFile.Date(Events.Birthday);
            contact.WeddingAnniversary = MsgFile.Date(Events.WeddingAnniversary);
            contact.Work = new MsgKit.ContactWork { Address = work.Address, Street = work.Street, City = work.City, PostalCode = work.PostalCode, Country = work.Country, CountryCode = work.CountryCode, PostOfficeBox = work.PostOfficeBox };
            contact.Business = new MsgKit.ContactBusiness
            {
                Street = work.Street, City = work.City, State = work.StateOrProvince, PostalCode = work.PostalCode, Country = work.Country,
                TelephoneNumber = t.BusinessTelephoneNumber, FaxNumber = MapiContactElectronicAddress.Fax(ElectronicAddresses.BusinessFax), HomePage = PersonalInfo.BusinessHomePage
            };
            contact.OfficeTelephoneNumber = t.Business2TelephoneNumber;
            contact.Home = new MsgKit.ContactHome
            {
                Address = home.Address, Street = home.Street, City = home.City, State = home.StateOrProvince, PostalCode = home.PostalCode, Country = home.Country,
                TelephoneNumber = t.HomeTelephoneNumber, TelephoneNumber2 = t.Home2TelephoneNumber, FaxNumber = MapiContactElectronicAddress.Fax(ElectronicAddresses.HomeFax)
            };
            contact.Other = new MsgKit.ContactOther
            {
                Address = other.Address, Street = other.Street, City = other.City, State = other.StateOrProvince, PostalCode = other.PostalCode, Country = other.Country,
                TelephoneNumber = t.OtherTelephoneNumber
            };
            contact.PrimaryTelephoneNumber = t.PrimaryTelephoneNumber;
            contact.PrimaryFaxNumber = MapiContactElectronicAddress.Fax(ElectronicAddresses.PrimaryFax);
            contact.MobileTelephoneNumber = t.MobileTelephoneNumber;
            contact.CarTelePhoneNumber = t.CarTelephoneNumber;
            contact.RadioTelephoneNumber = t.RadioTelephoneNumber;
            contact.PagerTelephoneNumber = t.PagerTelephoneNumber;
            contact.CallBackTelePhoneNumber = t.CallbackTelephoneNumber;
            contact.TelexNumber = t.TelexNumber;
            contact.TTYTDDPhoneNumber = t.TtyTddPhoneNumber;
            contact.ISDNNumber = t.IsdnNumber;
            contact.Email1 = Address(ElectronicAddresses.Email1);
            contact.Email2 = Address(ElectronicAddresses.Email2);
            contact.Email3 = Address(ElectronicAddresses.Email3);
        }

        private static MsgKit.Address Address(MapiContactElectronicAddress email)
        {
            return string.IsNullOrEmpty(email?.EmailAddress) ? null : new MsgKit.Address(email.EmailAddress, email.DisplayName ?? email.EmailAddress);
        }

        internal void ReadFrom(OutlookStorage.Message source)
        {
            OutlookStorage.Contact c = source.Contact;
            MapiContactTelephonePropertySet t = Telephones;
            NameInfo.DisplayName = c.DisplayName;
            NameInfo.GivenName = c.GivenName;
            NameInfo.Surname = c.SurName;
            NameInfo.MiddleName = c.MiddleName;
            NameInfo.Initials = c.Initials;
            NameInfo.Nickname = source.GetMapiProperty("3A4F") as string;
            ProfessionalInfo.Title = c.Function;
            ProfessionalInfo.CompanyName = c.Company;
            ProfessionalInfo.DepartmentName = c.Department;
            ProfessionalInfo.Profession = c.Profession;
            ProfessionalInfo.Assistant = c.AssistantName;
            ProfessionalInfo.ManagerName = source.GetMapiProperty("3A4E") as string;
            ProfessionalInfo.OfficeLocation = source.GetMapiProperty("3A19") as string;
            PersonalInfo.SpouseName = c.SpouseName;
            PersonalInfo.BusinessHomePage = c.BusinessHomePage;
            PersonalInfo.PersonalHomePage = source.GetMapiProperty("3A50") as string;
            PersonalInfo.Location = source.GetMapiProperty("3A0D") as string;
            Events.Birthday = MsgFile.Local(c.Birthday);
            Events.WeddingAnniversary = MsgFile.Local(c.WeddingAnniversary);
            SetAddress(PhysicalAddresses.WorkAddress, c.WorkAddress, c.BusinessAddressStreet, c.BusinessAddressCity, c.BusinessAddressState, c.BusinessAddressPostalCode, c.BusinessAddressCountry);
            SetAddress(PhysicalAddresses.HomeAddress, c.HomeAddress, c.HomeAddressStreet, c.HomeAddressCity, c.HomeAddressState, c.HomeAddressPostalCode, c.HomeAddressCountry);
            SetAddress(PhysicalAddresses.OtherAddress, c.OtherAddress, c.OtherAddressStreet, c.OtherAddressCity, c.OtherAddressState, c.OtherAddressPostalCode, c.OtherAddressCountry);
            t.BusinessTelephoneNumber = c.BusinessTelephoneNumber;
            t.Business2TelephoneNumber = c.BusinessTelephoneNumber2;
            t.HomeTelephoneNumber = c.HomeTelephoneNumber;
            t.Home2TelephoneNumber = c.HomeTelephoneNumber2;
            t.MobileTelephoneNumber = c.CellularTelephoneNumber;
            t.CarTelephoneNumber = c.CarTelephoneNumber;
            t.PagerTelephoneNumber = c.BeeperTelephoneNumber;
            t.OtherTelephoneNumber = c.OtherTelephoneNumber;
            t.PrimaryTelephoneNumber = c.PrimaryTelephoneNumber;
            t.AssistantTelephoneNumber = c.AssistantTelephoneNumber;
            t.CallbackTelephoneNumber = c.CallbackTelephoneNumber;
            t.CompanyMainTelephoneNumber = c.CompanyMainTelephoneNumber;
            t.IsdnNumber = c.ISDNNumber;
            t.RadioTelephoneNumber = c.RadioTelephoneNumber;
            t.TelexNumber = c.TelexNumber;
            t.TtyTddPhoneNumber = source.GetMapiProperty("3A4B") as string;
            ElectronicAddresses.BusinessFax.FaxNumber = c.BusinessFaxNumber;
            ElectronicAddresses.HomeFax.FaxNumber = c.HomeFaxNumber;
            ElectronicAddresses.PrimaryFax.FaxNumber = c.PrimaryFaxNumber;
            ElectronicAddresses.Email1.EmailAddress = c.Email1EmailAddress;
            ElectronicAddresses.Email1.DisplayName = c.Email1DisplayName;
            ElectronicAddresses.Email2.EmailAddress = c.Email2EmailAddress;
            ElectronicAddresses.Email2.DisplayName = c.Email2DisplayName;
            ElectronicAddresses.Email3.EmailAddress = c.Email3EmailAddress;
            ElectronicAddresses.Email3.DisplayName = c.Email3DisplayName;
        }

        private static void SetAddress(MapiContactPhysicalAddress address, string full, string street, string city, string state, string postalCode, string country)
        {
            address.Address = full;
            address.Street = street;
            address.City = city;
            address.StateOrProvince = state;
            address.PostalCode = postalCode;
            address.Country = country;
        }
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }

        public string GivenName { get; set; }

        public string MiddleName { get; set; }

        public string Surname { get; set; }

        public string Initials { get; set; }

        public string Nickname { get; set; }
    }

    public class MapiContactElectronicAddress
    {
        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        public string FaxNumber { get; set; }

        public static implicit operator MapiContactElectronicAddress(string address)
        {
            return new MapiContactElectronicAddress { EmailAddress = address };
        }

        // A fax entry made from a plain string carries the number as its address.
        internal static string Fax(MapiContactElectronicAddress fax)
        {
            return fax?.FaxNumber ?? fax?.EmailAddress;
        }
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; set; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress Email2 { get; set; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress Email3 { get; set; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress BusinessFax { get; set; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress HomeFax { get; set; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress PrimaryFax { get; set; } = new MapiContactElectronicAddress();
    }

    public class MapiContactPhysicalAddress
    {
        public string Address { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string StateOrProvince { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string PostOfficeBox { get; set; }
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress OtherAddress { get; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactTelephonePropertySet
    {
        public string HomeTelephoneNumber { get; set; }

        public string Home2TelephoneNumber { get; set; }

        public string BusinessTelephoneNumber { get; set; }

        public string Business2TelephoneNumber { get; set; }

        public string MobileTelephoneNumber { get; set; }

        public string CarTelephoneNumber { get; set; }

        public string PagerTelephoneNumber { get; set; }

        public string OtherTelephoneNumber { get; set; }

        public string PrimaryTelephoneNumber { get; set; }

        public string AssistantTelephoneNumber { get; set; }

        public string CallbackTelephoneNumber { get; set; }

        public string CompanyMainTelephoneNumber { get; set; }

        public string IsdnNumber { get; set; }

        public string RadioTelephoneNumber { get; set; }

        public string TelexNumber { get; set; }

        public string TtyTddPhoneNumber { get; set; }
    }

    public class MapiContactProfessionalPropertySet
    {
        public string Title { get; set; }

        public string CompanyName { get; set; }

        public string DepartmentName { get; set; }

        public string Profession { get; set; }

        public string ManagerName { get; set; }

        public string Assistant { get; set; }

        public string OfficeLocation { get; set; }
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string PersonalHomePage { get; set; }

        public string BusinessHomePage { get; set; }

        public string SpouseName { get; set; }

        public string Location { get; set; }

        public string[] Children { get; set; }
    }

    public class MapiContactEventPropertySet
    {
        public DateTime Birthday { get; set; }

        public DateTime WeddingAnniversary { get; set; }
    }

    // vCard and iCalendar content lines: values escaped, components joined by ';', long lines folded.
    internal class CardText
    {
        private readonly StringBuilder text = new StringBuilder();

        // Adds the line unless all its components are empty.
        internal void Add(string name, params string[] components)
        {
            if (components.Any(v => !string.IsNullOrEmpty(v)))
            {
                Line(name, components);
            }
        }

        internal void Line(string name, params string[] components)
        {
            string[] values = components.Select(v => (v ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n")).ToArray();
            string line = name + ":" + string.Join(";", values);
            for (int i = 0; i < line.Length; i += 74)
            {
                text.Append(i == 0 ? "" : "\r\n ").Append(line, i, Math.Min(74, line.Length - i));
            }
            text.Append("\r\n");
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }
}
